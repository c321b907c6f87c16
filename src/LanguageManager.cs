/*
 * Drives a language selection panel. It shows the user's name and league and keeps one on/off pair
 * of button objects per language in step with the code saved under the "Language" PlayerPrefs key.
 * ChangeLanguageTo records a choice and flips the buttons at once. CambiarBtn applies the choice
 * by pausing the Photon message queue and asking Services to switch language, and it does this
 * only after a choice that differed from the saved one.
 */
using TMPro;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Set once a language different from the saved one is chosen and never cleared, so after any
    /// change every CambiarBtn call applies the saved language.
    /// </summary>
    bool reiniciaHome = false;

    [Header("Profile")]
    public TMP_Text username;
    public TMP_Text division;

    [Header("Buttons")]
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

    private void Start()
    {
        username.text = User.instance.name;
        division.text = User.instance.league.ToString();
        // Only the saved language's button is turned on; the others keep the state set in the
        // scene.
        OnLanguageButton(PlayerPrefs.GetString("Language"));
    }

    public void ChangeLanguageTo(string newLanguage)
    {

        // The old button is switched off before SetString overwrites the saved code it is read
        // from. Choosing the saved language again toggles nothing but still rewrites the key.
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
            // Photon stops dispatching incoming messages before Services is asked to change the
            // language.
            PhotonNetwork.isMessageQueueRunning = false;
            Services.instance.ChangeLanguage(PlayerPrefs.GetString("Language"));
        }
    }


    private void OnLanguageButton(string language)
    {
        
        // Handles the codes en, es, fr, de, it, el, ko and pt; any other code changes no button.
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

    public void CloseOverlay(){
        // Only hides the panel; reiniciaHome keeps its value.
        gameObject.SetActive(false);
    }
}
