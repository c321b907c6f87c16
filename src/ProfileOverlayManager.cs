/*
 * Runs the profile overlay: user name, league and division stars, Facebook picture and buttons,
 * sound toggle, language buttons, version text and a friend-code form. The panel swaps between
 * userBlock, LanguageBlock and codeBlock, and CloseOverlay resets it to the user block. While
 * enabled it tells BackControlManager that a popup is open, and that manager also decides whether
 * Escape may close it. Language choice works in two steps: ChangeLanguageTo saves the code under
 * "Language" and flips the buttons, and CambiarBtn applies it through Services. A code typed in
 * the code block goes to FriendCodeServices.RedeemCode.
 */
using Facebook.Unity;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileOverlayManager : MonoBehaviour
{
    /// <summary>
    /// Becomes true once a language different from the saved one is picked, and is never cleared.
    /// </summary>
    bool reiniciaHome = false;

    [Header("Bloques")]
    public GameObject userBlock;
    public GameObject LanguageBlock;
    public GameObject codeBlock;

    [Header("Profile")]
    public TMP_Text username;
    public TMP_Text division;
    
    [Header("Language Buttons")]
    public GameObject English;
    public GameObject EnglishOff;
    public GameObject Spanish;
    public GameObject SpanishOff;
    public GameObject French;
    public GameObject FrenchOff;
    public GameObject German;
    public GameObject GermanOff;
    public GameObject Italian;
    public GameObject ItalianOff;
    public GameObject Korean;
    public GameObject KoreanOff;
    public GameObject Greek;
    public GameObject GreekOff;
    public GameObject Portuguese;
    public GameObject PortugueseOff;

    [Header("Sound")]
    public GameObject soundOnButton;
    public GameObject soundOffButton;
    /// <summary>
    /// Mirrors SoundManager's master state; StartSoundButton sets it in Start, before any
    /// SoundButton press flips it.
    /// </summary>
    private bool soundOn = false;

    [Header("Google Play")]
    public UnityEngine.UI.Button GoogleRankingButton;
    public UnityEngine.UI.Button GoogleLogrosButton;

    [Header("Facebook")]
    public UnityEngine.UI.Button facebookConnectButton;
    public UnityEngine.UI.Button facebookLogoutButton;

	[Header("Estrellas")]
	public GameObject divStars;

	public GameObject starPrefab;
	public GameObject starVoidPrefab;
	
	[Header("Facebook")]
	public Image facebookFace;

	public TMP_Text userid;
    public TMP_Text gameVersion;

    [Header("Code section")]
    public TMP_InputField codeInput;


    void Update(){
       if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape resets the blocks and then deactivates the overlay, which in turn runs
            // OnDisable.
            if (BackControlManager.CanProcessEscapeButton())
            {
                CloseOverlay();
                gameObject.SetActive(false);
            }

        }
    }

    private void OnEnable()
    {
        // Paired with OnDisable, so the back control sees a popup as open exactly while this
        // overlay is enabled.
        BackControlManager.SetPopupActive(true);

        SetupFacebookImage();
        // The Facebook buttons are refreshed here only for a logged-in session; otherwise they
        // keep their last state.
        if (FB.IsLoggedIn)
        {
            UpdateFacebookButtons();
        }

        AnalyticsFTB.Log_Profile();
    }

    private void OnDisable()
    {
        BackControlManager.SetPopupActive(false);
    }

    private void Start()
    {
        // Start runs once, after the first OnEnable, so the Facebook picture is set up twice on
        // the first showing.
        username.text = User.instance.name;
        division.text = User.instance.league.ToString();
        OnLanguageButton(PlayerPrefs.GetString("Language"));
        StartSoundButton();
        BotonesGoogle();
        SetupStars();
        SetupFacebookImage();
        SetupVersionGame();
    }

    private void SetupVersionGame(){
        userid.text = "USER ID: " + User.instance.id.ToString();
        gameVersion.text = "VERSION: " + TrackedBundleVersion.Current.version;
    }

    public void ChangeLanguageTo(string newLanguage)
    {

        // The previous button is switched off before SetString replaces the saved code it is read
        // from.
        if (PlayerPrefs.GetString("Language") != newLanguage)
        {
            reiniciaHome = true; //si hay cambio no cerramos y reiniciamos la home
            OnLanguageButton(newLanguage);
            OffLanguageButton(PlayerPrefs.GetString("Language"));
        }
        PlayerPrefs.SetString("Language", newLanguage);
    }

    public void CambiarBtn()
    {
        if (reiniciaHome)
        {
            // Photon stops dispatching incoming messages before Services changes the language.
            PhotonNetwork.isMessageQueueRunning = false;
            Services.instance.ChangeLanguage(PlayerPrefs.GetString("Language"));
        }
    }


    private void OnLanguageButton(string language)
    {
        
        // Covers en, es, fr, de, it, el, ko and pt; other codes leave every button as it is.
        switch(language)
        {
            case "en":
                English.SetActive(true);
                EnglishOff.SetActive(false);
                break;
            case "es":
                Spanish.SetActive(true);
                SpanishOff.SetActive(false);
                break;
            case "fr":
                French.SetActive(true);
                FrenchOff.SetActive(false);
                break;
            case "de":
                German.SetActive(true);
                GermanOff.SetActive(false);
                break;
            case "it":
                Italian.SetActive(true);
                ItalianOff.SetActive(false);
                break;
            case "el":
                Greek.SetActive(true);
                GreekOff.SetActive(false);
                break;
            case "ko":
                Korean.SetActive(true);
                KoreanOff.SetActive(false);
                break;
            case "pt":
                Portuguese.SetActive(true);
                PortugueseOff.SetActive(false);
                break;
        }
    }

    private void OffLanguageButton(string language)
    {
        
        // Mirror of OnLanguageButton for the same eight codes, showing the off object instead.
        switch(language){
            case "en":
                English.SetActive(false);
                EnglishOff.SetActive(true);
                break;
            case "es":
                Spanish.SetActive(false);
                SpanishOff.SetActive(true);
                break;
            case "fr":
                French.SetActive(false);
                FrenchOff.SetActive(true);
                break;
            case "de":
                German.SetActive(false);
                GermanOff.SetActive(true);
                break;
            case "it":
                Italian.SetActive(false);
                ItalianOff.SetActive(true);
                break;
            case "el":
                Greek.SetActive(false);
                GreekOff.SetActive(true);
                break;
            case "ko":
                Korean.SetActive(false);
                KoreanOff.SetActive(true);
                break;
            case "pt":
                Portuguese.SetActive(false);
                PortugueseOff.SetActive(true);
                break;
        }
    }




    //boton para cambiar el sonido del juego
    public void SoundButton(){
         // Flips the state, applies it to the master sound, swaps the two buttons and mutes the
         // SoundMenu to match. A SoundMenu must be in the scene, because FindObjectOfType
         // otherwise returns null.
         soundOn = !soundOn;
         SoundManager.SetMasterSoundActive(soundOn);
         soundOnButton.SetActive(soundOn);
         soundOffButton.SetActive(!soundOn);
         FindObjectOfType<SoundMenu>().Mute(!soundOn);
    }


    //funcion para iniciar si estar el boton en un estado o en el otro
    private void StartSoundButton()
    {

         // Matches the buttons and soundOn to the current master state, so the first SoundButton
         // press turns the sound the other way.
         if(SoundManager.IsMasterSoundActive()){
             soundOnButton.SetActive(true);
             soundOffButton.SetActive(false);
             soundOn = true;
         }
         else
         {
              soundOnButton.SetActive(false);
             soundOffButton.SetActive(true);
             soundOn = false;
         }
    }



    //FUNCIN PARA CONTROLAR LOS BOTONES DE GOOGLE
    private void BotonesGoogle()
    {
            // Both Google buttons are shown whatever the sign-in state.
            GoogleRankingButton.gameObject.SetActive(true);
            GoogleLogrosButton.gameObject.SetActive(true);
    }

    public void GoToPRINOTRAWeb(){
        // Opens the external web page in the device browser.
        Application.OpenURL("http://www.jalnoviagames.com");
    }
    
    public void GoSupport(){
        // Opens the support request page in the device browser.
        Application.OpenURL("https://jalnovia.zendesk.com/hc/en-us/requests/new");
    }

	public void SetupStars()
	{
		// At the top division no stars are shown, so the star row is hidden.
		if (DivisionManager.instance.IsMaxDivision(User.instance.league))
		{
			divStars.gameObject.SetActive(false);
			return;
		}

		int actualStars = User.instance.stars;
        // Empty slots make up the rest of the league's star total. With 5 stars in the league and
        // 3 earned, 3 filled and 2 empty stars are created; a negative remainder creates no empty
        // stars.
        int voidStars = DivisionData.GetNumStarsInLeague(User.instance.league) - actualStars;

        // Create the earned stars
        for (int i = 0; i < actualStars; i++) {
            // Each call instantiates a fresh set of stars under divStars.
            GameObject go = Instantiate(starPrefab, divStars.transform.position, divStars.transform.rotation);
            go.transform.SetParent(divStars.transform, false);
            var newPos = go.transform.position;
            newPos = new Vector3(newPos.x, newPos.y, 0);
            // The local position takes the new star's world x and y with z set to 0, and the scale
            // is fixed at 3.
            go.transform.localPosition = newPos;
            go.transform.localScale = new Vector3(3, 3, 3);
        }

        for (int i = 0; i < voidStars; i++)
        {
			GameObject go = Instantiate(starVoidPrefab, divStars.transform.position, divStars.transform.rotation);
            go.transform.SetParent(divStars.transform, false);
            var newPos = go.transform.position;
            newPos = new Vector3(newPos.x, newPos.y, 0);
            go.transform.localPosition = newPos;
            go.transform.localScale = new Vector3(3, 3, 3);
        }
	}

	private void SetupFacebookImage()
	{
		// Without a matching Facebook user or a loaded picture, the current sprite is left
		// unchanged.
		if (!FacebookFacade.IsCorrectFacebookUser())
			return;

		Sprite face = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);
		if (face == null)
			return;

		facebookFace.sprite = face;
	}

    public void UpdateFacebookButtons(){
        // Exactly one of connect or logout is shown, chosen by whether the user has Facebook
        // linked, and the picture is refreshed afterwards.
        if (User.instance.HasFacebook()){
            facebookConnectButton.gameObject.SetActive(false);
            facebookLogoutButton.gameObject.SetActive(true);
        }else{
            facebookConnectButton.gameObject.SetActive(true);
            facebookLogoutButton.gameObject.SetActive(false);
        }

        SetupFacebookImage();
    }

    public void FacebookButton()
    	{
		// The Facebook connection itself is handled by Home.
		Home.instance.FacebookButton();
    }

    public void CloseOverlay()
    {
        // Only resets which block is visible; hiding the overlay is left to the caller, as in
        // Update.
        userBlock.SetActive(true);
        LanguageBlock.SetActive(false);
        codeBlock.SetActive(false);
    }

    public void ShowCodeBlock(bool show)
    {
        // Swaps the user and code blocks, and hiding the code block clears what was typed.
        userBlock.SetActive(!show);
        codeBlock.SetActive(show);

        if (!show)
        {
            codeInput.text = string.Empty;
        }
    }

    public void ButtonSendCode()
    {
        // Empty input sends nothing; otherwise RedeemCode shows a spinner and posts the code.
        if (codeInput.text != null && codeInput.text != string.Empty)
        {
            FriendCodeServices.RedeemCode(codeInput.text);
        }
    }

}
