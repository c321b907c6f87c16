/*
 * Runs the daily missions overlay. Each time it is enabled, it reads the user's daily rewards data
 * and picks one section: waiting countdown, just-finished notice, collect, or mission list. Setup
 * resets the title and blocks before filling that section. Update closes the overlay on Escape and
 * keeps the countdown fresh while waiting. Replace and collect actions send requests through
 * ServicesDailyRewards and show a spinner. Those service callbacks call Reload, which runs
 * selection again on the new data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyRewardOverlayController : MonoBehaviour {
	#region Sections structure

	private enum Sections {
		None,
		Waiting,
		Finished,
		Recoger,
		Missions,
	}

	#endregion

	/// <summary>
	/// Set in OnEnable so service callbacks can reach the open overlay and reload it.
	/// </summary>
	public static DailyRewardOverlayController instance;

	[Header("Bloques")]
	public GameObject WaitingBlock;
	public GameObject Finished1Block;
	public GameObject RecogerBlock;
	public GameObject MisionesBlock;
	public GameObject ReemplazarBlock;

	[Header("Generales")]

	public GameObject goHeader;
	public TMP_Text txHeaderTitle;
	public GameObject btnClose;

	[Header("Bloque Esperando")]
	public TMP_Text txTiempoRestanteEspera;

	[Header("Bloque Misiones")]
	public GameObject goReemplazar;
	public GameObject goReemplazarWaiting;
	public TMP_Text txReemplazarTime;
	public GameObject goRewardsFull;
	public GameObject goRewardsHalf;
	public TMP_Text txRewardText;
	public Image extraRewardImage;
	public CardUI cartaRecompensa;
	public ItemListadoMisiones mision1;
	public ItemListadoMisiones mision2;
	public ItemListadoMisiones mision3;

	[Header("Bloque Reemplazar")]
	public ItemListadoMisiones mision1Reemplazar;
	public ItemListadoMisiones mision2Reemplazar;
	public ItemListadoMisiones mision3Reemplazar;

	[Header("Bloque Esperando")]
	public GameObject goRewardsFullRecoger;
	public GameObject goRewardsHalfRecoger;
	public Text txRewardTextRecoger;
	public CardUI cartaRecompensaRecoger;

	// ==================================================
	// Variables privadas
	// ==================================================

	bool autoOpen;
	/// <summary>
	/// Chooses the per-frame work in Update; None means nothing is refreshed.
	/// </summary>
	Sections currentSection;

	public Button recogerBtn;

	private bool isAdsEnabled = true;

	// ==================================================
	// Logica
	// ==================================================
	
	void Update(){
		// Escape closes the overlay only when BackControlManager allows it.
		if(Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton()){
			Hide();
		}
		
		switch (currentSection)
		{
			// While waiting, the countdown text is rebuilt every frame.
			case Sections.Waiting:
				UpdateWaitingTime();
				break;
			case Sections.Finished:
				break;
			case Sections.Recoger:
				break;
			case Sections.Missions:
				UpdateReemplazarButton();
				break;
			
		}
	}

	/// <summary>
	/// Calling OnEnable directly runs section selection again without toggling the object.
	/// </summary>
	public void Reload(){
		this.OnEnable();
	}

	void OnEnable() {
		var dailyMan = User.instance.dailyRewardsData;
		instance = this;

		// Starting from None lets the check at the end hide the overlay when no branch picks a
		// section.
		this.currentSection = Sections.None;


		/** AUTO OPEN **/

		//Tenemos el sistema abierto y estamos abriendolo por el botón de arriba
		if (this.autoOpen && !dailyMan.IsWaiting()) {

			//Tenemos todas las misiones
			if (dailyMan.AreAllCompleted()) {
				Setup(Sections.Recoger);
			}
			//Tenemos una misión recien acabada
			else if (dailyMan.AnyJustDone()) {
				Setup(Sections.Finished);
			}
			//Tenemos misiones
			else if (dailyMan.AnyNewMission()) {
				Setup(Sections.Missions);
			}
		}

		else if(!this.autoOpen){
			// The priority is all completed, then any just finished, then the plain list. Example:
			// one mission flagged recienCompleta with the others unfinished gives Finished.
			if(dailyMan.missions.Count>0){
				if (dailyMan.AreAllCompleted()) {
					Setup(Sections.Recoger);
				} else if (dailyMan.AnyJustDone()) {
					Setup(Sections.Finished);
				}else{
					Setup(Sections.Missions);
				}
			}else{

				//Por si el tiempo de espera es malo, ya lo haremos de nuevo
				if(dailyMan.nextDay<DateTime.Now){
					ServicesDailyRewards.GetData();
					HideBlocks();
					return;
				}else{
					Setup(Sections.Waiting);
				}
			}
		}

		//Sin seccion seleccionada, cerramos
		if (this.currentSection == Sections.None) {
			// This is also reached when autoOpen is set but waiting, or when none of its three
			// conditions hold.
			this.Hide();
		}
		
		// Resetting the flag means the next enable takes the manual path unless it is set again
		// first.
		autoOpen = false;
		AnalyticsFTB.Log_Missions();
	}

	/// <summary>
	/// Order matters: the title and hidden blocks are reset first, then the section setup turns on
	/// exactly one block.
	/// </summary>
	void Setup(Sections section){
		SetupGeneralItems();
		ApplyColores();
		HideBlocks();

		switch (section){
			case Sections.Waiting:
				SetupWaiting();
				break;
			case Sections.Finished:
				SetupCompletada();
				break;
			case Sections.Recoger:
				SetupRecoger();
				break;
			case Sections.Missions:
				SetupMisiones();
				break;
			
		}
	}

	/// <summary>
	/// Funcion del boton "CERRAR" y el de android
	/// </summary>
	public void Hide() {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Oculta todos los bloques, pa limpiar el canvas
	/// </summary>
	void HideBlocks(){
		// Besides hiding every block, this turns the close button and header back on, undoing
		// ShowReemplazar.
		this.WaitingBlock.SetActive(false);
		this.Finished1Block.SetActive(false);
		
		this.RecogerBlock.SetActive(false);
		this.MisionesBlock.SetActive(false);
		this.ReemplazarBlock.SetActive(false);

		this.btnClose.SetActive(true);

		this.goHeader.SetActive(true);
	}


	/// <summary>
	/// Setea los textos globales
	/// </summary>
	void SetupGeneralItems(){
		// text Titulo especiales o normales
		var dailyMan = User.instance.dailyRewardsData;
		// The special title is used when any mission is special.
		if (dailyMan.IsSpecial()) {
			this.txHeaderTitle.text = I18NDictionary.Get("daily_rewards", "daily_rewards_special_title", "MISION ESPECIAL");
		}else{
			this.txHeaderTitle.text = I18NDictionary.Get("daily_rewards", "misiones_header", "MISIONES");
		}
	}
	
	void SetupWaiting() {
		this.currentSection = Sections.Waiting;
		WaitingBlock.SetActive(true);
		this.btnClose.SetActive(true);
		// The collect button stays disabled and greyed while waiting.
		recogerBtn.interactable = false;
		recogerBtn.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.grey;
		this.UpdateWaitingTime();
	}

	void SetupMisiones(){
		this.currentSection = Sections.Missions;
		MisionesBlock.SetActive(true);

		var dailyData = User.instance.dailyRewardsData;

		// Indexes 0, 1 and 2 are read directly, so the list needs at least three missions.
		this.mision1.Init(dailyData.missions[0],1);
		this.mision2.Init(dailyData.missions[1],2);
		this.mision3.Init(dailyData.missions[2],3);

		// For example, a final reward quantity of 500 gives "  X 500"; a player reward then
		// appends " + " and the card name.
		this.txRewardText.text = "  X " + dailyData.finalReward.quantity;
		this.extraRewardImage.sprite = RewardHelper.GetRewardIcon(dailyData.finalReward.type);

		// GetPlayerRewardID returns the first mission whose reward is a player, otherwise
		// EMPTY_PLAYER_ID. That choice selects the full layout with the card or the half layout.
		var playerId = dailyData.GetPlayerRewardID();
		var hayJugador = (playerId != DailyRewardsManager.EMPTY_PLAYER_ID);
		
		this.goRewardsFull.SetActive(hayJugador);
		this.goRewardsHalf.SetActive(!hayJugador);

		if (hayJugador) {
			var card = CardRepository.Instance.GetCardData(playerId);
			cartaRecompensa.Init(card, false, true);
			this.txRewardText.text += " + " + card.Name;
		}
		// Left disabled here; SetupRecoger enables it only when every mission is collected.
		recogerBtn.interactable = false;
		recogerBtn.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.grey;
	}

	void UpdateReemplazarButton(){
	}

	/// <summary>
	/// Actualiza los textos, lo llama el update
	/// </summary>
	void UpdateWaitingTime() {
		var dailyMan = User.instance.dailyRewardsData;

		// The countdown is taken from nextDay, which the manager sets from the server's seconds
		// offset.
		this.txTiempoRestanteEspera.text = dailyMan.nextDay.RemainingToCompactString();

		//Por si el tiempo de espera es malo, ya lo haremos de nuevo
		if(dailyMan.nextDay<DateTime.Now){
			ServicesDailyRewards.GetData();
			UIOverlayManager.CreateTimedSpinner();
			HideBlocks();
			// Asked once: the reply's Reload picks the section again.
			this.currentSection = Sections.None;
		}
	}
	
	void SetupCompletada() {
		this.currentSection = Sections.Finished;

		// Clearing recienCompleta on every mission stops the next OnEnable from choosing Finished
		// again for the same completion.
		User.instance.dailyRewardsData.ClearJustDone();

		Finished1Block.SetActive(true);
		goHeader.SetActive(true);
		btnClose.SetActive(true);
		recogerBtn.interactable = false;

		recogerBtn.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.grey;
	}

	void SetupRecoger() {
		//Para pintar lo que tenga que pintar, y dejamos la frase en plan "recoje misiones"
		SetupMisiones();

		// isCollected comes from each mission's recogida at Init. If any of the three is
		// uncollected, the button keeps the disabled state from SetupMisiones.
		if(mision1.IsCollected() == true && mision2.IsCollected() == true && mision3.IsCollected() == true){
			recogerBtn.gameObject.SetActive(true);
			recogerBtn.interactable = true;
			recogerBtn.gameObject.GetComponentInChildren<TextMeshProUGUI>().color = Color.white;
		}
	}

	/// <summary>
	/// This swaps the list for the replace block and hides the header; HideReemplazar restores
	/// both.
	/// </summary>
	public void ShowReemplazar() {
		MisionesBlock.SetActive(false);
		ReemplazarBlock.SetActive(true);
		
		goHeader.SetActive(false);
		SetupMisionesReemplazar();
	}

	public void HideReemplazar() {
		MisionesBlock.SetActive(true);
		ReemplazarBlock.SetActive(false);
		goHeader.SetActive(true);
	}

	/// <summary>
	/// Incomplete missions fill the items from the front, and each complete mission hides an item
	/// from the back. Example: with [done, open, open], item 0 shows mission 2, item 1 shows
	/// mission 3, and item 2 is hidden.
	/// </summary>
	void SetupMisionesReemplazar() {
		ItemListadoMisiones[] itemsReemplazo = {mision1Reemplazar, mision2Reemplazar, mision3Reemplazar};
		int itemIdx = 0;
		int misionIdx = 0;
		int lastIndex = 2;

		var dailyMan = User.instance.dailyRewardsData;

		foreach (var mission in dailyMan.missions) {
			if (!mission.completa) {
				// misionIdx+1 keeps the mission's original position as its title number.
				itemsReemplazo[itemIdx++].Init(mission, misionIdx+1,true);
			}else{
				itemsReemplazo[lastIndex--].gameObject.SetActive(false);
			}

			misionIdx++;
		}
	}

	void ApplyColores() {
	}

	/// <summary>
	/// Music is lowered around the replace call. The spinner is removed by the service callback,
	/// not here.
	/// </summary>
	public void ReplaceSlot(int slot) {

		SoundMenu.instance.ReduceMusicVolume(-1);
		
		UIOverlayManager.CreateTimedSpinner();
		DoReplaceSlot(slot);

		SoundMenu.instance.RestoreMusicVolume();
	}

	void ReplaceSlot0() {
		DoReplaceSlot(0);
	}

	void ReplaceSlot1() {
		DoReplaceSlot(1);
	}

	void ReplaceSlot2() {
		DoReplaceSlot(2);
	}

	/// <summary>
	/// The slot counts only incomplete missions, matching the item order in
	/// SetupMisionesReemplazar. Example: with [done, open, open], slot 0 replaces the second
	/// mission. A slot past the last open mission sends no request.
	/// </summary>
	void DoReplaceSlot(int slot) {
		var dailyMan = User.instance.dailyRewardsData;

		int index = 0;
		foreach (var mission in dailyMan.missions) {
			if(!mission.completa){
				if(index == slot){
					ServicesDailyRewards.Replace(mission);
					break;
				}
				index++;
			}
		}

		// Blocks are cleared until the callback's Reload draws the new state.
		this.HideBlocks();
	}


	public void DisableAds(bool state){
		this.isAdsEnabled = state;
	}

	public void GetReward(){
		// When mission videos are active, a rewarded ad is shown instead of collecting straight
		// away.
		if(AdsConfig.isMissionVidsActive){
			UnityAdsFTB.instance.ShowAd("rewardedVideo", UnityAdsType.MISSIONS);
		}else{
			recogerRecompensa();
		}
	}

	public void recogerRecompensa() {
		// RewardCB replaces the data on success, or clears the missions on failure, then calls
		// Reload.
		ServicesDailyRewards.ReceiveReward();
		
		UIOverlayManager.CreateTimedSpinner();
	}
}
