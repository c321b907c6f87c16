using SimpleJSON;
using Firebase.Analytics;

/// <summary>
/// Clase estatica que nos valdrá para consumir el servicio de DailyRewards
/// </summary>
public static class ServicesDailyRewards {

	private static string service = "DailyRewards";

	/// <summary>
	/// Misión que se va a reemplazar, la guardamos como variable global para usar en la función de Callback
	/// </summary>
	private static DailyRewardMission replacingMission;

	/// <summary>
	/// Petición general para rellenar lo necesario para este menú, notificando de misiones repetidas tambien
	/// </summary>
	public static void GetData() {
		var method = "getData";
		Services.instance.GetService(service, method, new UnityEngine.WWWForm(), GeneralCB);
	}

	/// <summary>
	/// Lanza una petición para reemplazar una misión (con o sin video)
	/// </summary>
	/// <param name="mission"></param>
	public static void Replace(DailyRewardMission mission) {

		UnityEngine.Debug.Log("REpLACe Llamada");
		
		// Kept static until ReplaceCB runs, so only one replace can be in progress at a time.
		replacingMission = mission;

		var form = new UnityEngine.WWWForm();

		form.AddField("id", "" + mission.id);

		var method = "replace";
		
		Services.instance.GetService(service, method, form, ReplaceCB);
	}

	/// <summary>
	/// Lanza una peticion para recibir las recompensas cuando todas las misiones estan completadas
	/// </summary>
	public static void ReceiveReward() {
		
		UIOverlayManager.CreateTimedSpinner();
		var method = "getReward";
		Services.instance.GetService(service, method, new UnityEngine.WWWForm(), RewardCB);
	}

	/// <summary>
	/// Notifica al servidor para "recoger" una sola misión
	/// </summary>
	/// <param name="mission_id"></param>
	public static void CollectSingleReward(int mission_id){
		UIOverlayManager.CreateTimedSpinner();
		var method = "getMissionReward";
		UnityEngine.WWWForm wF = new UnityEngine.WWWForm();
		wF.AddField("id_mission",mission_id);
		Services.instance.GetService(service,method,wF,SingleRewardCB);
	}



	/// <summary>
	/// CallBack para reemplazar misión, destruye el spinner, completa el reemplazo niciado por la misión actual, y manda las metricas oportunas
	/// </summary>
	static void ReplaceCB(SimpleJSON.JSONNode response) {
		UnityEngine.Debug.Log("REpLACe CB");
		
		// GeneralCB replaces the data and reloads the overlay before the replaced mission is
		// logged from the kept reference.
		ServicesDailyRewards.GeneralCB(response);
		if (Services.IsCorrectStatus(response["status"].AsInt)) {
			
			UnityEngine.Debug.Log("REpLACe CB Correct");
			
			var player = replacingMission.GetPlayerId();
			var rarity = (player > 0) ? CardRepository.Instance.GetCardRarity(player) : 0;
			AnalyticsFTB.Event_Replace_Mission_Video(replacingMission.type, replacingMission.level, rarity);
		}else{
			UnityEngine.Debug.Log("REpLACe CB incorrect");
		}

		replacingMission = null;
	}

	/// <summary>
	/// Funcion general para las llamadas en general, se encarga de destruir los spinners que habiamos creado antes, y de pintar las cosillas
	/// </summary>
	/// <param name="response"></param>
	static void GeneralCB(SimpleJSON.JSONNode response) {
		
		if(Services.IsCorrectStatus(response["status"].AsInt)){
			// On failure the old data stays, but the overlay, header and spinner are still
			// refreshed.
			User.instance.dailyRewardsData = new DailyRewardsManager(response);
		}
		DailyRewardOverlayController.instance.Reload();
		UserHeaderInfo.instance.SetupDailyRewards();
		UIOverlayManager.DestroySpinner();
	}

	/// <summary>
	/// CallBack para cuando hemos solicitado "recibir" las recompensas de las misiones cuando hemos acabado todas, 
	/// esto nos hace que recibamos coins y player, y poder lanzar desde aqií las metricas oportunas
	/// </summary>
	/// <param name="response"></param>
	static void RewardCB(SimpleJSON.JSONNode response) {
		
		if(Services.IsCorrectStatus(response["status"].AsInt)){
			User user = User.instance;
			// Final coins are read from the old data before it is replaced below.
			int newCoins = user.dailyRewardsData.GetFinalReward();
			user.coins += newCoins;
			UserHeaderInfo.instance.UpdateCoins();

			var playerId = user.dailyRewardsData.GetPlayerRewardID();
			int rarity;
			if(playerId > 0){
				user.AddPlayer(playerId, false);
				rarity = CardRepository.Instance.GetCardRarity(playerId);
			}else{
				rarity = 0;
			}

			// Replacing the data sends the new-mission metrics for whatever the response brings.
			User.instance.dailyRewardsData = new DailyRewardsManager(response);

			RewardPRINOTRA reward_to_send = new RewardPRINOTRA(response["final_reward"]);
			
			if(reward_to_send.GetTypeReward() == RewardTypes.Coins){
				AnalyticsFTB.Event_Get_Prize_Missions(User.instance.league,reward_to_send.quantity, 0, 0);
			}else if(reward_to_send.GetTypeReward() == RewardTypes.Gems){
				AnalyticsFTB.Event_Get_Prize_Missions(User.instance.league, 0, 0, reward_to_send.quantity);
			}else if(reward_to_send.GetTypeReward() == RewardTypes.Player){
				AnalyticsFTB.Event_Get_Prize_Missions(User.instance.league,0, reward_to_send.quantity, 0);
			}
		}else{
			//No lo hemos recibido, y si no lo hemos recibido no estamos ya 'esperando' hay que salir por la puerta trasera
			User.instance.dailyRewardsData.ClearMisiones();
		}

		DailyRewardOverlayController.instance.Reload();
		UserHeaderInfo.instance.SetupDailyRewards();
		UIOverlayManager.DestroySpinner();
	}

	static void SingleRewardCB(SimpleJSON.JSONNode response) {
		
		// The spinner is removed before the status check so it goes away on both success and
		// failure.
		UIOverlayManager.DestroySpinner();
		if (Services.IsCorrectStatus(response["status"].AsInt)) {
			User.instance.dailyRewardsData = new DailyRewardsManager(response);
			DailyRewardOverlayController.instance.Reload();
			UserHeaderInfo.instance.SetupDailyRewards();
		}else{
			//No lo hemos recibido, y si no lo hemos recibido no estamos ya 'esperando' hay que salir por la puerta trasera
			User.instance.dailyRewardsData.ClearMisiones();
		}
	}
}
