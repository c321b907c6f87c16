using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardMission {

	public int id;
	public int level;
	public int type;
	public int quantityRequired;
	public int quantity;
	public RewardPRINOTRA reward;
	public bool isSpecial;
	public bool primeraVez;
	public bool recogida;
	public bool recienCompleta;

	/// <summary>
	/// Constructor por defecto, recibe un JSON con los datos de esta misión porque es el estandar, ya sabes
	/// </summary>
	/// <param name="data"></param>
	public DailyRewardMission(JSONNode data) {
		this.id = data["id"].AsInt;
		this.level = data["level"].AsInt;
		this.type = data["type"].AsInt;
		this.quantityRequired = data["quantity_required"].AsInt;
		this.quantity = data["quantity"].AsInt;
		this.reward = new RewardPRINOTRA(data["reward"]);
		this.isSpecial = data["is_special"].AsBool;
		this.primeraVez = data["first_time"].AsBool;
		// The server sends "collected" as an integer, so only the value 1 counts as collected.
		this.recogida = data["collected"].AsInt == 1;
	}

	/// <summary>
	/// Getter para saber si la misión está completa
	/// </summary>
	public bool completa { get { return quantity >= quantityRequired; } }

	/// <summary>
	/// Funcion que construye un string con el tipo de recompensa y lo que nos han dao
	/// </summary>
	/// <returns></returns>
	public string GetRecompensaString() {

		switch (this.reward.GetTypeReward()) {
			case RewardTypes.Coins:
				return this.reward.GetQuantity().ToString();
			case RewardTypes.Gems:
				return this.reward.GetQuantity().ToString();
			case RewardTypes.Player:
				// For player rewards the reward quantity carries the card id, not an amount.
				var card = CardRepository.Instance.GetCardData(this.reward.GetQuantity());
				return card.Name;
			default:
				return "no reward";
		}
	}

	/// <summary>
	/// Saca el ID del jugador si la recompensa es de ese tipo
	/// </summary>
	/// <returns></returns>
	public int GetPlayerId() {
		if (this.reward.GetTypeReward() == RewardTypes.Player)
			return this.reward.GetQuantity();
		// EMPTY_PLAYER_ID means the reward is not a player.
		return DailyRewardsManager.EMPTY_PLAYER_ID;
	}
}
