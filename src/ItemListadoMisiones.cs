using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemListadoMisiones : MonoBehaviour {

	/// <summary>
	/// Titulo de la misión, lo que hay que hacer
	/// </summary>
	public TMP_Text txTitulo;
	/// <summary>
	/// Texto auxiliar de progreso, por si quieres poner algo como X de Y
	/// </summary>
	public TMP_Text txProgreso;
	/// <summary>
	/// Texto, tipo "X 2" del premio a recibir.
	/// </summary>
	public TMP_Text txReward;
	/// <summary>
	/// Fondo de la misión
	/// </summary>
	public Image background;
	/// <summary>
	/// imagen del premio
	/// </summary>
	public Image rewardImage;
	/// <summary>
	/// Estrellitas a pintar en el background
	/// </summary>
	public GameObject[] stars;
	/// <summary>
	/// Color para las misiones especiales
	/// </summary>
	public Color backColorEspecial;

	/// <summary>
	/// Tick de misión completada y flecha de selección
	/// </summary>
	public GameObject tickCompletado;
	public GameObject flechaSeleccion;
	
    public GameObject botonRecoger;
	public Image bar;
    public Color reclamado;

	private DailyRewardMission mission;
    private bool isCollected;

    /// <summary>
    /// Inicialización de la mision, recibe la mision que tiene que pintar, el index de la misión 1,2,3 (porque el titulo es numerico) y
    /// si esta seleccionada en caso de cambiara misiones
    /// </summary>
    public void Init(DailyRewardMission mision, int indexMision, bool isForSelection = false) {
		this.mission = mision;
		
		var tituloMision = I18NDictionary.Get("daily_rewards", "daily_rewards_mission_title_" + mision.type, "daily_rewards_mission_title_" + mision.type);
		tituloMision = tituloMision.Replace("$$$", "" + mision.quantityRequired);
		var tituloMainMission = (mision.isSpecial)?I18NDictionary.Get("daily_rewards", "mision_especial", "mision_especial"):I18NDictionary.Get("daily_rewards", "mision", "Misión ")+" "+indexMision;
		
		this.txTitulo.text = tituloMainMission + ": " + tituloMision + " ";

		for (int x = 0; x < stars.Length;x++){
			// Shows one star per mission level, up to the number of star objects.
			stars[x].SetActive(x < mision.level);
		}
		
		// The current amount is drawn semi-transparent before the required amount.
		this.txProgreso.text = "<#ffffffaa>" + mision.quantity + "</color>/" + mision.quantityRequired;
		
		this.txReward.text = "X "+mision.GetRecompensaString();
		Color mainColor = TeamsUtil.GetColorPrincipalTeam(false);


		botonRecoger.SetActive(true);
		// The three branches cover every case: complete and uncollected can be claimed, incomplete
		// is disabled, and collected shows the claimed label and color.
		if(mision.completa && !mision.recogida){
			botonRecoger.GetComponent<Button>().interactable = true;
			botonRecoger.GetComponentInChildren<TextMeshProUGUI>().SetText(I18NDictionary.Get("misiones","recoger","RECOGER"));
		} else if(!mision.completa){
			botonRecoger.GetComponent<Button>().interactable = false;
			botonRecoger.GetComponentInChildren<TextMeshProUGUI>().SetText(I18NDictionary.Get("misiones","recoger","RECOGER"));
		}else if(mision.completa && mision.recogida){
			botonRecoger.GetComponent<Button>().interactable = false;
			botonRecoger.GetComponentInChildren<TextMeshProUGUI>().SetText(I18NDictionary.Get("misiones","reclamado","RECLAMADO"));
			botonRecoger.GetComponentInChildren<TextMeshProUGUI>().color = reclamado;
		}
		
		
		this.flechaSeleccion.SetActive(isForSelection);
		
		// The reward text is hidden when the completed tick is visible or the row is used for
		// selection.
		this.txReward.gameObject.SetActive(!tickCompletado.activeInHierarchy && !isForSelection);
		
		
		this.rewardImage.sprite = RewardHelper.GetRewardIcon(mision.reward.type);


		var finalValueBar = (float)mision.quantityRequired;
		// Example: 3 of 5 gives a fill of 0.6; above the target the value goes past 1.
		finalValueBar = mision.quantity / finalValueBar;

		bar.fillAmount = finalValueBar;

		// Read by DailyRewardOverlayController.SetupRecoger to decide whether the final reward
		// button is enabled.
		this.isCollected = mision.recogida;
	}

	/// <summary>
	/// llamada al servidor
	/// </summary>
	public void CollectReward(){
		ServicesDailyRewards.CollectSingleReward(this.mission.id);
		AnalyticsFTB.Event_Mission_Finished(this.mission.type, this.mission.level, 0);
		if(this.mission.reward.type == RewardTypes.Coins){
			AnalyticsFTB.Event_Get_Prize_Missions(User.instance.league,this.mission.reward.quantity, 0, 0);
		}else if(this.mission.reward.type == RewardTypes.Gems){
			AnalyticsFTB.Event_Get_Prize_Missions(User.instance.league, 0, 0, this.mission.reward.quantity);
		}else if(this.mission.reward.type == RewardTypes.Player){
			AnalyticsFTB.Event_Get_Prize_Missions(User.instance.league,0, this.mission.reward.quantity, 0);
		}
	}

    public bool IsCollected() {
        return this.isCollected;
    }
}
