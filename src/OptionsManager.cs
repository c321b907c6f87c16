/*
 * Runs the in-match options panel and the music and effects toggles. Start closes the panel and
 * syncs the flags, button sprites and background sound with the state stored in SoundManager. Each
 * switch flips its flag, swaps the button sprite and writes the new value back to SoundManager.
 * The panel opens only once GameManager reports that the game has started, and BotonBack toggles
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour {
    public static OptionsManager instance;
    public bool musicON = true;
    public bool effectsON = true;

    public GameObject musicBtn;
    public GameObject effectsBtn;

    public GameObject optionsPanel;
    public GameObject backgroundSound;
    public GameObject radar;  

    public Sprite btnON;
    public Sprite btnOFF;
    public SoundGameManager SM;

    private void Awake() {
        instance = this;
    }

    void Start () {
        ContinueGame();
        // Both flags are reset to true and then cleared only where SoundManager reports them off,
        // so a saved off state wins.
        musicON = true;
        effectsON = true;

        if(!SoundManager.IsMusicActive()) {
            musicON = false;
            musicBtn.GetComponent<Image>().sprite = btnOFF;
            backgroundSound.SetActive(false);
             // The radar is hidden together with the background sound, but only in this start-up
             // check.
             radar.SetActive(false);
        }
        if(!SoundManager.IsEffectsActive()) {
            effectsON = false;
            effectsBtn.GetComponent<Image>().sprite = btnOFF;
        }
    }

    public void SwitchMusic() {
        if (musicON) {
            musicBtn.GetComponent<Image>().sprite = btnOFF;
            musicON = false;
            backgroundSound.SetActive(false);
        } else {
            musicBtn.GetComponent<Image>().sprite = btnON;
            musicON = true;
            backgroundSound.SetActive(true);
        }

        SoundManager.SetMusicActive(musicON);
    }

    public void SwitchEffects() {
        if (effectsON) {
            effectsBtn.GetComponent<Image>().sprite = btnOFF;
            effectsON = false;
        } else {
            effectsBtn.GetComponent<Image>().sprite = btnON;
            effectsON = true;
        }

        SoundManager.SetEffectActive(effectsON);
    }

    public void QuitGame() {
        GameManager gm = GameManager.instance;

        // The match is quit through GameManager first, then the panel is closed.
        gm.QuitMatch();
        optionsPanel.SetActive(false);
    }

    public void ContinueGame() {
        optionsPanel.SetActive(false);
    }

    public void OpenOptionsPanel() {
        if (!GameManager.instance.gameStarted) return;
        optionsPanel.SetActive(true);
    }

    public void BotonBack() {
        // An open panel is closed; otherwise the panel opens under the same game-started check as
        // OpenOptionsPanel.
        if (optionsPanel.gameObject.activeInHierarchy) {
            ContinueGame();
        } else {
            OpenOptionsPanel();
        }
    }
}
