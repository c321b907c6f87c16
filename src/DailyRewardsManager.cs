using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class DailyRewardsManager {
    /// <summary>
    /// Lista de misiones que tenemos disponibles
    /// </summary>
    public List<DailyRewardMission> missions = new List<DailyRewardMission>();
    /// <summary>
    /// Cual es la hora de siguiente día
    /// </summary>
    public DateTime nextDay;
    /// <summary>
    /// Hora para el siguiente reemplazo
    /// </summary>
    public DateTime nextReplace;
    /// <summary>
    /// Para saber si hay alguna misión nueva
    /// </summary>
    public bool newMisions;
    /// <summary>
    /// Si se han completado todas, que premio nos llevaremos
    /// </summary>
    public RewardPRINOTRA finalReward;

    public const int EMPTY_PLAYER_ID = -1;

    /// <summary>
    /// Constructor por defecto, hay que pasarle un JSON
    /// </summary>
    /// <param name="data"></param>
    public DailyRewardsManager(JSONNode data) {

		//Salimos si no tenemos datos que rellenar
		if (data == null) {
			return;
		}
		
		//Si hay misiones, me rellena con los datos del JSON
		if (data["missions"] != null && data["missions"].Count > 0) {
			foreach (var miss in data["missions"].Childs) {
				this.missions.Add(new DailyRewardMission(miss));
			}
			// finalReward is only set when missions exist; otherwise it stays null.
			this.finalReward = new RewardPRINOTRA(data["final_reward"]);
		}
		// The server sends remaining seconds, converted here to absolute local times.
		this.nextDay = DateTime.Now.AddSeconds(data["next_day"].AsDouble);
		this.nextReplace = DateTime.Now.AddSeconds(data["next_replace"].AsDouble);
		

		int completas = 0;
		int recogidas = 0;

		foreach(var mis in this.missions){
			// Counts missions that are complete but not yet collected.
			if(mis.quantity >= mis.quantityRequired && !mis.recogida){
				completas++;
			}
			if(mis.recogida){
				recogidas++;
			}
		}

		Home.pendingQuests = completas;
		// If every mission is collected the badge shows the mission count instead, which also
		// covers the empty list, giving 0.
		if(recogidas == missions.Count){
			Home.pendingQuests = recogidas;
		}

		Home.UpdateBadges();

		// Must run last, after the missions are loaded, because it reads and clears their
		// first-time flags.
		this.SendNewMissionsMetrics();
	}

	/// <summary>
	/// Sumatorio de recompensas en monedas entre las misiones
	/// </summary>
	/// <returns></returns>
	public int GetFinalReward() {
		var sum = 0;
		foreach (var mis in missions) {
			if (mis.reward.GetTypeReward() == RewardTypes.Coins) {
				sum += mis.reward.GetQuantity();
			}
		}
		return sum;
	}

	/// <summary>
	/// Si tenemos alguna misión que de recompensa de jugador, devuelve su ID
	/// </summary>
	/// <returns></returns>
	public int GetPlayerRewardID() {
		foreach (var mis in missions) {
			var id = mis.GetPlayerId();
			// Returns the first player reward in list order; others are ignored.
			if (id != EMPTY_PLAYER_ID) return id;
		}
		return EMPTY_PLAYER_ID;
	}

	/// <summary>
	/// Lanza un true si alguna misión es especial
	/// </summary>
	/// <returns></returns>
	public bool IsSpecial() {
		foreach (var mis in missions) {
			if (mis.isSpecial) return true;
		}
		return false;
	}

	/// <summary>
	/// Lanza un true si todas las misiones están completadas
	/// </summary>
	/// <returns></returns>
	public bool AreAllCompleted() {
		// An empty list counts as all completed, since TrueForAll returns true on empty.
		return missions.TrueForAll(mis => mis.completa);
	}

	/// <summary>
	/// Lanza un true si alguna misión acaba de completarse
	/// </summary>
	/// <returns></returns>
	public bool AnyJustDone() {
		foreach (var mis in missions) {
			if (mis.recienCompleta)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Lanza un true si alguna de las misiones son nuevas, en cuyo caso aqui hay que lanzar la fachada de misiones nuevas
	/// </summary>
	/// <returns></returns>
	public bool AnyNewMission() {
		// Reading clears the flag, so it reports new missions only once.
		var devolver = newMisions;
		newMisions = false;
		return devolver;
	}

	/// <summary>
	/// Desmarca que alguna misión se ha completado, ya que aki se está lanzando algo para que las recoage el usuario
	/// </summary>
	public void ClearJustDone() {
		foreach (var mis in missions) {
			mis.recienCompleta = false;
		}
	}

	/// <summary>
	/// Lanza un true si estamos esperando misiones nuevas, en cuyo caso no tenemos que mostrar nada por que el cooldown
	/// esta que lo peta
	/// </summary>
	/// <returns></returns>
	public bool IsWaiting() {
		return missions == null || missions.Count == 0;
	}

	/// <summary>
	/// Clearimos las misiones por si hemos llegado aquí desde alguna parte no controlada que nos haya asustao.
	/// </summary>
	public void ClearMisiones() {
		missions.Clear();
	}

	/// <summary>
	/// Helper para usar en misiones y metricas, fast n furious XD
	/// </summary>
	public void SendMetricsOnCompletedMissions() {
		foreach (var mission in this.missions) {
			if (!mission.recienCompleta) continue;

			var playerId = mission.GetPlayerId();
			int rarity;
			if(playerId == DailyRewardsManager.EMPTY_PLAYER_ID){
				rarity = 0;
			}else{
				//En caso de tener jugador, sacamos su rareza para lanzar las metricas de esas misiones
				rarity = CardRepository.Instance.GetCardRarity(playerId);
			}
			AnalyticsFTB.Event_Mission_Finished(mission.type, mission.level, rarity);
		}
	}

	/// <summary>
	/// Helper que con los datos que recibe, actualiza las misiones que podamos tener pendientes
	/// </summary>
	/// <param name="stats"></param>
	public void ProgressMissions(MatchStatisticsForRewards stats) {
		if(Config.areDailyRewardsOpen == false){
			return;
		}
		foreach (var mission in this.missions) {
			// Only incomplete missions progress, so recienCompleta is set only on the call that
			// crosses the target.
			if (!mission.completa) {
				this.ProgressMission(mission, stats);
				if (mission.completa) {
					mission.recienCompleta = true;
				}
			}
		}
	}

	/// <summary>
	/// Funcion que recoge las misiones que le pasamos como parametro y las "progresa" con las stats del partido
	/// </summary>
	/// <param name="mision"></param>
	/// <param name="stats"></param>
	public void ProgressMission(DailyRewardMission mision, MatchStatisticsForRewards stats) {

		switch (mision.type) {
			case 1:
				if (stats.PartidoGanado) mision.quantity++;
				break;
			case 2:
				if (stats.PartidoGanado && stats.isFriend) mision.quantity++;
				break;
			case 3:
				if (stats.PartidoGanado && stats.isTorneo) mision.quantity++;
				break;
			case 4:
				if (stats.PartidoGanado) mision.quantity++;
				else mision.quantity = 0;
				break;
			case 5:
				if (stats.PartidoEmpatado) mision.quantity++;
				break;
			case 6:
				if (stats.PartidoEmpatado) mision.quantity++;
				else mision.quantity = 0;
				break;
			case 7:
				if (stats.isTorneo) mision.quantity++;
				break;
			case 8:
				if (stats.PartidoGanado && stats.isUltimaRondaTorneo) mision.quantity++;
				break;
			case 9:
				mision.quantity += stats.localScore;
				break;
			case 10:
				if (stats.isFriend) mision.quantity += stats.localScore;
				break;
			case 11:
				if (stats.isTorneo) mision.quantity += stats.localScore;
				break;
			case 12:
				// Types 12 and 15 keep the best single match only in the sense of the last match:
				// they overwrite quantity instead of adding.
				mision.quantity = stats.localScore;
				break;
			case 13:
				mision.quantity += stats.doubleFlips;
				break;
			case 14:
				mision.quantity += stats.tripleFlips;
				break;
			case 15:
				mision.quantity = stats.doubleFlips;
				break;
		}
	}

	/// <summary>
	/// Helper para enviar las metricas de las noevas misiones
	/// </summary>
	public void SendNewMissionsMetrics() { //Enviamos las metricas de las misiones nuevas
		// New missions are flagged when any mission is first time; an empty list has none.
		this.newMisions = this.missions.Exists(m => m.primeraVez);
		foreach (var mis in this.missions) {
			if (mis.primeraVez) {
				var player = mis.GetPlayerId();
				// Only positive ids are looked up, so -1 gives rarity 0.
				var rarity = player > 0 ? CardRepository.Instance.GetCardRarity(player) : 0;
				AnalyticsFTB.Event_Mission_Appear(mis.type, mis.level, rarity);
				mis.primeraVez = false;
			}
		}
    }

    public class MatchStatisticsForRewards {
        public int localScore;
        public int awayScore;
        public int doubleFlips;
        public int tripleFlips;
        public bool isTorneo;
        public bool isUltimaRondaTorneo;
        public bool isFriend;
        public List<int> cards_played;

        /// <summary>
        /// Win and draw look only at the two scores, from the local side.
        /// </summary>
        public bool PartidoGanado { get { return localScore > awayScore; } }
        public bool PartidoEmpatado { get { return localScore == awayScore; } }

        public void SetFormVariables(WWWForm form) {
            form.AddField("double_flips", this.doubleFlips);
            form.AddField("triple_flips", this.tripleFlips);
        }

        public string ToJSON() {
            return JsonUtility.ToJson(this);
        }
    }
}
