/*
 * Drives the account settings panel. Start places the buttons on fixed slots and syncs the sound
 * buttons with the master sound state. OnEnable refreshes the Facebook buttons, the language
 * highlight and the user name each time the panel is shown. The language is stored in PlayerPrefs
 * under "Language", and changing it sets a flag that ShouldResetHome reports.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.Unity;

public class AccountManager : MonoBehaviour {
    [SerializeField] public RectTransform[] btnPositions;
    [SerializeField] public GameObject languageHolder;
    [SerializeField] public GameObject facebookConnectButton;
    [SerializeField] public GameObject facebookLogoutButton;
    [SerializeField] public GameObject languageMore;
    [SerializeField] public GameObject soundOnButton;
    [SerializeField] public GameObject soundOffButton;
    [SerializeField] public Button GoogleRankingButton;
    [SerializeField] public Button GoogleLogrosButton;
    [SerializeField] public Button GooglePSLogout;
    [SerializeField] public Button btnMoreApps;

    [SerializeField] public List<Image> buttonLanguages;
    [SerializeField] public Color ButtonLanguageOn;
    [SerializeField] public Color ButtonLanguageOff;
    [SerializeField] public Color LanguageTextColorOn;
    [SerializeField] public Color LanguageTextColorOff;

    [SerializeField] public Text nameAccount;

    /// <summary>
    /// Once set true by a different language choice, this class never resets it.
    /// </summary>
    private bool reiniciaHome;
    /// <summary>
    /// Cached master sound state, set in Start and flipped by SoundButton.
    /// </summary>
    private bool soundOn;

    private void Start()
    {
        FillButtonPositions();

        if(SoundManager.IsMasterSoundActive())
        {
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

    private void FillButtonPositions()
    {
        // Counting starts at 1, so btnPositions[0] is never used, and the seven groups need at
        // least eight entries.
        int currentPosition = 1;
      
        // Each pair shares one slot because the code keeps only one of the two active at a time.
        SetButtonPosition(new[] { facebookLogoutButton, facebookConnectButton }, ref currentPosition);      
        SetButtonPosition(new[] { GoogleLogrosButton.gameObject }, ref currentPosition);      
        SetButtonPosition(new[] { soundOnButton, soundOffButton }, ref currentPosition);      
        SetButtonPosition(new[] { languageMore }, ref currentPosition);     
        SetButtonPosition(new[] { GoogleRankingButton.gameObject }, ref currentPosition);        
        SetButtonPosition(new[] { btnMoreApps.gameObject }, ref currentPosition);  
        SetButtonPosition(new[] { GooglePSLogout.gameObject }, ref currentPosition);  
    }

    private void SetButtonPosition(GameObject[] buttons, ref int position)
    {
        foreach (GameObject button in buttons)
        {
            // Assigns the world position, so the button lands on its slot whatever its parent is.
            button.transform.position = btnPositions[position].position;
        }

        // Advances once per group rather than per button, which keeps paired buttons in the same
        // slot.
        position++;
    }


    private void OnEnable()
    {
        UpdateFacebookButtons();
        // The highlight is re-applied from the stored language every time the panel is enabled.
        ActiveButtonLanguage(PlayerPrefs.GetString("Language"));
        nameAccount.text = User.instance.name;
    }

    public void UpdateFacebookButtons()
    {
        if (User.instance.HasFacebook())
        {
            facebookConnectButton.SetActive(false);
            facebookLogoutButton.SetActive(true);
        }
        else
        {
            facebookConnectButton.SetActive(true);
            facebookLogoutButton.SetActive(false);
        }
    }



    public void OpenLanguageSelector()
    {
        ActiveButtonLanguage(PlayerPrefs.GetString("Language"));
        languageHolder.SetActive(true);
    }

    public void CloseLanguageSelector()
    {
        languageHolder.SetActive(false);
    }

    public void SoundButton()
    {
        // Flips the cached state and pushes it to SoundManager, both button visuals and SoundMenu.
        soundOn = !soundOn;
        SoundManager.SetMasterSoundActive(soundOn);

        soundOnButton.SetActive(soundOn);
        soundOffButton.SetActive(!soundOn);

        // FindObjectOfType returns null when no active SoundMenu exists, so the scene needs one.
        FindObjectOfType<SoundMenu>().Mute(!soundOn);
    }

    public void MoreGamesButton()
    {
        ChartboostFTB.ShowMoreGames();
    }

    public void ChangeLanguageTo(string newLanguage)
    {
        // Compared before saving, so picking the current language leaves the reset flag untouched.
        if (PlayerPrefs.GetString("Language") != newLanguage)
        {
            reiniciaHome = true;
        }

        PlayerPrefs.SetString("Language",newLanguage);
        
        ActiveButtonLanguage(newLanguage);
        
        CloseLanguageSelector();
    }

    public bool ShouldResetHome()
    {
        return reiniciaHome;
    }

    private void ActiveButtonLanguage(string language)
    {
        foreach (Image buttonLanguage in buttonLanguages)
        {
            // Matching is by GameObject name, so each button must be named exactly as the language
            // string that ChangeLanguageTo receives.
            if (buttonLanguage.name == language)
            {
                ChangeLanguageButton(buttonLanguage, true);
            }
            else
            {
                ChangeLanguageButton(buttonLanguage, false);
            }
        }
    }

    public void ChangeLanguageButton(Image button, bool active)
    {
        // GetComponentInChildren searches the button's own object first and then its children, so
        // a Text must exist somewhere in that hierarchy.
        Text text = button.GetComponentInChildren<Text>();
        if (active)
        {
            text.color = LanguageTextColorOn;
            button.color = ButtonLanguageOn;
        }
        else
        {
            text.color = LanguageTextColorOff;
            button.color = ButtonLanguageOff;
        }
    }
}
