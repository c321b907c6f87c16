/*
 * Runs the in-match quick chat: a toggle menu of emoji and phrase buttons, a bubble for what the
 * player sent, and a bubble for what the rival sent. SendEmoji reads the Emojis value from the
 * clicked button, shows it locally, sends it through NetworkManager, and logs analytics on the
 * first send only. Incoming messages arrive through ShowReceivedEmoji. Icon values index the
 * sprite arrays as value minus one. Phrase values pick a random localisation key from the matching
 * options array. While the rival is silenced, their messages are dropped before display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmojiMenuController : MonoBehaviour {

    public static EmojiMenuController instance;

    public GameObject EmojiMenu;
    public GameObject EmojiWindow;

    public GameObject SentEmojisParent;
    public GameObject[] SentEmojis;
    public GameObject SentText;
    public TMP_Text sentText;

    public GameObject ReceivedEmojisParent;
    public GameObject[] ReceivedEmojis;
    public GameObject ReceivedText;
    public TMP_Text receivedText;

    public GameObject MyHeaderPivotPoint;
    public GameObject RivalHeaderPivotPoint;
    public Camera HeaderCamera;

    public Image[] MisElementosColoreables;
    public Image[] RivalElementosColoreables;

    /// <summary>
    /// Tracks whether the menu is visible. ShowMenu toggles it and HideMenu forces it false.
    /// </summary>
    private bool showingMenu;

    public string[] TextHolaOptions;
    public string[] TextBienJugadoOptions;
    public string[] TextGraciasOptions;
    public string[] TextAmenazaOptions;
    public string[] TextUpsOptions;
    public string[] TextAdiosOptions;

    public Image iconSilencioRival;
    public Sprite spriteRivalOn;
    public Sprite spriteRivalOff;

    /// <summary>
    /// Toggled by SilenceRival and checked first in ShowReceivedEmoji.
    /// </summary>
    private bool rivalSilenced=false;

    public enum Emojis
    {
        NONE = 0,
        EMOJI_ANGRY = 1,
        EMOJI_SLEEPY = 2,
        EMOJI_EXCITED = 3,
        EMOJI_CRYING = 4,
        EMOJI_JOKER = 5,
        TEXT_HOLA = 6,
        TEXT_BIEN_JUGADO = 7,
        TEXT_GRACIAS = 8,
        TEXT_AMENAZA = 9,
        TEXT_UPS = 10,
        TEXT_ADIOS = 11
    }

    /// <summary>
    /// Cleared after the first send, so the analytics event fires once per instance.
    /// </summary>
    public bool unaVezPorPartido = true;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        SetMyColors();	
	}

    private void SetMyColors()
    {
    }

    private void SetRivalColors()
    {
    }

    private Vector2 GetPivotPosition()
    {
        return MyHeaderPivotPoint.transform.position;
    }

    private Vector2 GetRivalPivotPosition()
    {
        return RivalHeaderPivotPoint.transform.position;
    }

    public void SendEmoji()
    {
        HideMenu();
        // Reads the EventSystem's current selection, so this must be called from a button click
        // where that button carries an EmojiButton.
        Emojis selectedEmoji = EventSystem.current.currentSelectedGameObject.GetComponent<EmojiButton>().emoji;

        if (selectedEmoji == Emojis.NONE) return;
        
        // Values 1 to 5 are icons and 6 to 11 are phrases.
        if (selectedEmoji < Emojis.TEXT_HOLA)
        {
            ShowSentEmoji(selectedEmoji);
        } else
        {
            ShowSentText(selectedEmoji);
        }

        NetworkManager.instance.SendMessageEv(selectedEmoji);
        if (unaVezPorPartido)
        {
            AnalyticsFTB.Match_With_Chat(User.instance.league, selectedEmoji.ToString());
            unaVezPorPartido = false;
        }
        
    }

    private void ShowSentText(Emojis em)
    {
        SentText.SetActive(true);
        sentText.text = ChooseRandomText(em);
    }

    private void ShowSentEmoji(Emojis em)
    {
        SentEmojisParent.SetActive(true);
        foreach (GameObject emoji in SentEmojis)
        {
            emoji.SetActive(false);
        }

        // Enum values start at 1 for icons, so EMOJI_ANGRY (1) shows SentEmojis[0].
        SentEmojis[(int)em - 1].SetActive(true);
    }

    private void ShowReceivedText(Emojis em)
    {
        ReceivedText.SetActive(true);
        receivedText.text = ChooseRandomText(em);
    }

    public void ShowReceivedEmoji(Emojis em)
    {
        if (rivalSilenced)
        {
            return;
        }

        SetRivalColors();

        // Phrases show in the text bubble and return before the icon bubble is touched.
        if (em >= Emojis.TEXT_HOLA)
        {
            ShowReceivedText(em);
            return;
        }

        ReceivedEmojisParent.SetActive(true);
        foreach (GameObject emoji in ReceivedEmojis)
        {
            emoji.SetActive(false);
        }

        ReceivedEmojis[(int)em - 1].SetActive(true);
    }


    public void ShowMenu()
    {
        // The menu cannot open while a sent icon or sent text is still active.
        if (IsShowingSentMessage()) return;

        EmojiMenu.SetActive(!showingMenu);
        showingMenu = !showingMenu;
    }

    public void SilenceRival()
    {
        rivalSilenced = !rivalSilenced;
        // The icon shows the off sprite while the rival is silenced.
        iconSilencioRival.sprite = rivalSilenced ? spriteRivalOff : spriteRivalOn;        
    }

    private bool IsShowingSentMessage()
    {
        return SentEmojisParent.GetActive() || SentText.GetActive() ;
    }

    private void HideMenu()
    {
        EmojiMenu.SetActive(false);
        showingMenu = false;
    }

    private string ChooseRandomText(Emojis textType)
    {
        switch (textType)
        {
            case Emojis.TEXT_HOLA:
                // Random.Range with ints excludes the upper bound, so any index into the options
                // array can be picked. The third argument is the fallback text.
                return I18NDictionary.Get("emojis", TextHolaOptions[Random.Range(0, TextHolaOptions.Length)], "HOLA");
            case Emojis.TEXT_BIEN_JUGADO:
                return I18NDictionary.Get("emojis", TextBienJugadoOptions[Random.Range(0, TextBienJugadoOptions.Length)], "BIEN JUGADO");
            case Emojis.TEXT_GRACIAS:
                return I18NDictionary.Get("emojis", TextGraciasOptions[Random.Range(0, TextGraciasOptions.Length)], "GRACIAS");
            case Emojis.TEXT_AMENAZA:
                return I18NDictionary.Get("emojis", TextAmenazaOptions[Random.Range(0, TextAmenazaOptions.Length)], "TE MACHACARÉ");
            case Emojis.TEXT_UPS:
                return I18NDictionary.Get("emojis", TextUpsOptions[Random.Range(0, TextUpsOptions.Length)], "UPS!");
            case Emojis.TEXT_ADIOS:
                return I18NDictionary.Get("emojis", TextAdiosOptions[Random.Range(0, TextAdiosOptions.Length)], "ADIÓS");
            default:
                // Icons and NONE have no phrase, so they get an empty string.
                return string.Empty;
        }
    }
}
