/*
 * Runs the card-pack screen and switches between a basic page and a premium page through
 * estoyEnPremium, which every buy, open and door method checks. Buying with coins or opening a
 * pack goes through Services and locks the screen's buttons and the static coin-buy flag until
 * ActivarBotones runs. Real-money purchases go through Payments and add the bought packs to User.
 * Door animations, pending-pack labels and lock icons follow User's pack counts, and opening the
 * doors updates stored counters, analytics and achievements.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJSON;

using VoxelBusters.NativePlugins;

using VoxelBusters.Utility;

public class Packs : MonoBehaviour
{
	public static Packs instance;
	/// <summary>
	/// Static, so it outlives this screen. It is set false while a coin purchase or pack opening is
	/// in progress, and only ActivarBotones sets it back to true.
	/// </summary>
	public static bool buttonBuyPackWithCoinsAvailable = true;

	public Button backButton;

	[Header ("Control Paginas")]
	public GameObject basicPacksPage;
	public GameObject premiumPacksPage;
	Payments paymentsManager;
	public Button flechaNext;
	public Button flechaPrev;
	
	/// <summary>
	/// False for the basic page and true for the premium page; only ToBasicPacks and ToPremiumPacks
	/// set it.
	/// </summary>
	bool estoyEnPremium = false;

	[Header ("Elementos normales")]
	public List<Text> textPacks;
	public Text pendingPacks;
	public Button botonSobresDisponibles;

	[Header ("Control Puerta Normal")]
	public DoorAnimationController LeftDoor;
	public DoorAnimationController rightDoor;
	public Animator animatorLogo;
	public Animator animatorDoor;
	
	public  static  bool openDoorState;
	public GameObject locked;
	public GameObject unlocked;
	
	
	[Header ("Elementos premium")]
	public List<Text> textPacksPremium;
	public Text pendingPacksPremium;
	
	[Header ("Control Puerta Premium")]
	public Animator puertasPremium;

	/// <summary>
	/// Set in OnDestroy so that late calls to UpdatePendingPacks return before touching UI objects
	/// that are being destroyed.
	/// </summary>
	bool destroying = false;
	
	int sobreAbiertos;
	bool previousMultiTouchStatus;
	
	void Awake()
	{
		instance = this;
		// Multi-touch stays off while this screen exists, and OnDestroy restores the earlier
		// setting.
		previousMultiTouchStatus = Input.multiTouchEnabled;
		Input.multiTouchEnabled = false;
	}

	public void OnDestroy(){
		destroying = true;

		Input.multiTouchEnabled = previousMultiTouchStatus;
	}

	// Use this for initialization
	void Start ()
	{
		paymentsManager = Payments.instance;
		AnalyticsFTB.Log_Packs();
		SetupBasica();
	}

	void SetPackPrizesLabels()
	{
		if (!paymentsManager.HasProducts())
		{
			return;
		}
	}
	
	void SetPackPrizesLabelsPremium()
	{
		if (!paymentsManager.HasProducts())
		{
			return;
		}
		
		foreach (Text item_Text in textPacksPremium)
		{
			// The pack quantity comes from the name of the label's parent object: a parent named
			// Button5 gives 5. int.Parse throws on any other name shape, which ends the loop.
			int cantidadPacks = int.Parse(item_Text.transform.parent.name.Replace("Button", string.Empty));
			PRINOTRAProduct product = paymentsManager.GetProductByType(Payments.TypeProduct.PackPremium, cantidadPacks);
			item_Text.text = product.GetLocalizedPrice();
		}	
	}
	
	void DidFinishProductsRequestEvent (BillingProduct[] _regProductsList, string _error)
	{
		FabricReporting.ReportarError("DidFinishProductsRequestEvent", "Error: ");
		Debug.Log(string.Format("Billing products request finished. Error = {0}.", _error.GetPrintableString()));
	}
	
	public void BuyPackWithCoins()
	{
		// Ignores taps while an earlier coin purchase or pack opening has not finished.
		if(!buttonBuyPackWithCoinsAvailable){
			return;
		}

		// Does not have sufficient coins
		if(estoyEnPremium && User.instance.coins < Config.premiumPackPrice){
			UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes"), null);
			return;
		}

		if(!estoyEnPremium && User.instance.coins < Config.packPrice){
			UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes"), null);
			return;
		}

		buttonBuyPackWithCoinsAvailable = false;

		Services services = Services.instance;
		// A lost session re-enables the buttons, so the screen does not stay locked.
		services.AddObserver(Services.Events.SessionLost, OnSessionLost);
		
		if(estoyEnPremium)
		{
			services.BuyPremiumPack();
		}
		else
		{
			services.BuyPack();
		}
	}

	void OnSessionLost()
	{
		ActivarBotones();
	}
	
	/// <summary>
	/// Picks the product of the current page's kind with the given pack count and pays for it;
	/// BuyPackRealMoneyCB receives the result.
	/// </summary>
	public void BuyProduct(int packs)
	{
		PRINOTRAProduct product = paymentsManager.GetProductByType(estoyEnPremium ? Payments.TypeProduct.PackPremium : Payments.TypeProduct.Pack, packs);
		paymentsManager.BuyProduct(product, BuyPackRealMoneyCB, false);
	}
	
	void BuyPackRealMoneyCB(PRINOTRAProduct temporalProduct, JSONNode response)
	{
		// The packs go to the bought product's kind, whichever page is shown when the payment
		// completes. Example: 3 pending basic packs plus a 5-pack product leaves 8.
		if(temporalProduct.GetTypeProduct() == Payments.TypeProduct.PackPremium)
		{
			User.instance.pendingPacksPremium += temporalProduct.GetPacks();	
		}
		else
		{
			User.instance.pendingPacks += temporalProduct.GetPacks();
		}
		
		UpdatePendingPacks();
        botonSobresDisponibles.gameObject.SetActive(true);
        botonSobresDisponibles.interactable = true;
		
		AnalyticsFTB.EventClickProductButtonToBuy(temporalProduct.GetPacks(), User.instance.league);
	}

	
	public void OpenPack()
	{
		buttonBuyPackWithCoinsAvailable = false;

		Services services = Services.instance;
		services.AddObserver(Services.Events.SessionLost, OnSessionLost);
		
		if(estoyEnPremium)
		{
			services.OpenPackPremium();
		}
		else
		{
			services.OpenPack();
		}
		
		// Locks every navigation button until ActivarBotones restores them.
		botonSobresDisponibles.interactable = false;
		backButton.interactable = false;
		flechaNext.interactable = false;
		flechaPrev.interactable = false;
	}
	
	public void OpenDoors()
	{
		if(estoyEnPremium)
		{
			puertasPremium.SetTrigger("OpenPack");
			AnalyticsFTB.EventPremiumPackOpened(User.instance.league, 5);
		}
		else
		{
			animatorDoor.Play("DoorOpen");
			AnalyticsFTB.Event_Pack_Opened(User.instance.league, 5);
		}

		PlayerPrefs.SetInt ("openPackRecently", 1);
		
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs once and then stays
		// off until the stored preferences are cleared.
		if (PlayerPrefs.GetInt ("primerSobre") == 0) {
			AnalyticsFTB.Open_First_Pack(User.instance.league, 5);
			AppsFlyerFTB.first_pack_opened();
			PlayerPrefs.SetInt ("primerSobre", 1);
			PlayerPrefs.SetInt ("SelectionTutorial", 1);
		}

		// Counts pack openings across sessions. Achievements are reported on every opening at or
		// above 5 and at or above 50, so the 50th opening reports both.
		sobreAbiertos = PlayerPrefs.GetInt ("sobreAbiertos");
		sobreAbiertos ++;
		PlayerPrefs.SetInt ("sobreAbiertos", sobreAbiertos);
		if (sobreAbiertos >= 5) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.MasPacks);
		}
		if (sobreAbiertos >= 50) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.MasPacks2);
		}
	}
	
	public void UpdatePendingPacks()
	{
		if(destroying){
			return;
		}

		pendingPacksPremium.text = User.instance.pendingPacksPremium.ToString();
		pendingPacks.text = User.instance.pendingPacks.ToString();
		// The available-packs button depends only on the basic pendingPacks count, on either page.
		BotonSobresComprobacionDisponibilidad ();
		if(estoyEnPremium)
		{
			puertasPremium.SetBool("HasPacks", User.instance.pendingPacksPremium > 0);
		}
		else
		{
			if (User.instance.pendingPacks > 0) {
				unlocked.SetActive (true);
				locked.SetActive (false);
				if (animatorLogo.isActiveAndEnabled) {
					animatorLogo.SetBool ("HasPacks", true);
				}

			} else {
				unlocked.SetActive (false);
				locked.SetActive (true);

				if (animatorLogo.isActiveAndEnabled) {
					animatorLogo.SetBool ("HasPacks", false);
				}
			}

			LeftDoor.Setup();
			rightDoor.Setup();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Back does nothing while a payment is in progress. Otherwise it closes the doors if
			// the token overlay is showing, or goes to the home screen.
			if(Payments.instance.IsPaying()){
				return;
			}

			if (VisionFichas.instance.IsTokenOverlayActive()) {
				CerrarPuertas ();
			} else {
				
				VisionFichas.instance.LoadHome();
			}
		}
	}
	
	public void CerrarPuertas()
	{	
		VisionFichas.instance.FondoNegroOnDisable();
		
		
		if(estoyEnPremium)
		{
			puertasPremium.SetTrigger("OpenDone");
		}
		else
		{
			animatorDoor.Play("DoorClose");
			animatorDoor.SetBool ("HasPressButton", false);
			if (User.instance.pendingPacks < 0) {
				unlocked.SetActive (false);
				locked.SetActive (true);
			}
		}
		
		

	}


	/// <summary>
	/// Called by name through Invoke half a second after a page with packs is set up; it then makes
	/// the button clickable.
	/// </summary>
	void EsperaparaActivar()
	{
		

		BotonSobresComprobacionDisponibilidad ();
		botonSobresDisponibles.interactable = true;
	}
	public void BotonSobresComprobacionDisponibilidad()
	{
		
		if (User.instance.pendingPacks > 0)
		{
			BotonSobresOnEnable ();
		}
		else
		{
			BotonSobresOnDisable ();
		}
	}
	
	public void BotonSobresOnEnable()
	{
		botonSobresDisponibles.gameObject.SetActive (true);
	}
	
	public void BotonSobresOnDisable()
	{
		botonSobresDisponibles.gameObject.SetActive (false);
	}
	
	public void ToPremiumPacks()
	{
		AnalyticsFTB.LogPremiumPacks();
		
		basicPacksPage.SetActive(false);
		premiumPacksPage.SetActive(true);
		flechaNext.gameObject.SetActive(false);
		flechaPrev.gameObject.SetActive(true);
		estoyEnPremium = true;
		
		SetupPremium();
	}
	
	public void ToBasicPacks()
	{
		AnalyticsFTB.Log_Packs();
		
		basicPacksPage.SetActive(true);
		premiumPacksPage.SetActive(false);
		flechaNext.gameObject.SetActive(true);
		flechaPrev.gameObject.SetActive(false);
		estoyEnPremium = false;
		
		SetupBasica();
	}
	
	void SetupBasica()
	{
		// With no basic packs, the unlocked icon and the logo flag are cleared. Otherwise the
		// count is shown and the button is enabled after a 0.5 second delay.
		if(User.instance.pendingPacks <= 0)
		{
			unlocked.SetActive (false);
			animatorLogo.SetBool("HasPacks", false);
		}else{
			animatorLogo.SetBool("HasPacks", true);
			locked.SetActive (false);
			unlocked.SetActive (true);
			pendingPacks.text = User.instance.pendingPacks.ToString();
			Invoke("EsperaparaActivar",0.5f);
		}

		LeftDoor.Setup();
		rightDoor.Setup();
		SetPackPrizesLabels ();
	}
	
	void SetupPremium()
	{
		// Any nonzero premium count, even a negative one, counts as having packs here.
		puertasPremium.SetBool("HasPacks", User.instance.pendingPacksPremium != 0);
		if(User.instance.pendingPacksPremium != 0)
		{
			pendingPacksPremium.text = User.instance.pendingPacksPremium.ToString();
			Invoke("EsperaparaActivar",0.5f);
		}
		
		SetPackPrizesLabelsPremium();
	}
	
	/// <summary>
	/// Reverses the locks that OpenPack and BuyPackWithCoins set.
	/// </summary>
	public void ActivarBotones()
	{
		botonSobresDisponibles.interactable = true;
		backButton.interactable = true;
		flechaNext.interactable = true;
		flechaPrev.interactable = true;
		buttonBuyPackWithCoinsAvailable = true;
	}
}
