/*
 * Builds the end-of-tournament screen from a status code passed to Init. Code 0 shows the losing
 * panel with titles only. Codes 1 to 3 pick a medal sprite from the tournament controller, fill
 * localized texts and the pack count, and show the win panel. Button handlers then play the medal
 * animation, swap the texts for the reward view, or leave for the home scene. Both exit handlers
 * first offer a one-time review prompt when the tournament was won.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OverlayFinalTorneo : MonoBehaviour
{
    public Image medalla;
    public Text titulo;
    public Text subtitulo;
    public Text descripcion;
    public Text numPacks;

    public GameObject win, noWin;

    public GameObject rewardObject;

    public void Init(int finalStatusTournament, RewardPRINOTRA reward)
    {
        // Codes map 0 to a first-round loss, 1 to a semifinal loss, 2 to a final loss and 3 to the
        // title; any other value leaves the overlay as laid out in the scene.
        switch (finalStatusTournament)
        {
            case 0:
                ConfigureLoseAtFirstRound();
                break;
            case 3:
                ConfigureWinnerAtFinal(reward);
                break;
            case 2:
                ConfigureLoseAtFinal(reward);
                break;
            case 1:
                ConfigureLoseAtSemifinal(reward);
                break;
            default:
                break;
        }
    }

    void ConfigureLoseAtFirstRound()
    {
        // Only the losing panel is shown; the medal sprite and pack count are left as they were.
        win.SetActive(false);
        noWin.SetActive(true);
        titulo.text = I18NDictionary.Get("tournament", "fin_tor_def_title");
        subtitulo.text = I18NDictionary.Get("tournament", "fin_tor_def_subtitle");
        descripcion.text = string.Empty;
    }

    void ConfigureWinnerAtFinal(RewardPRINOTRA reward)
    {

        ImagenesTorneo container = TournamentController.instance.imagesContainer;
        // The anillos order is 0 for the champion, 1 for the finalist and 2 for the semifinalist,
        // so the container needs at least three sprites.
        medalla.sprite = container.anillos[0];

        titulo.text = I18NDictionary.Get("tournament", "fin_tor_title_1");
        subtitulo.text = I18NDictionary.Get("tournament", "fin_tor_subtitle_1");
        descripcion.text = I18NDictionary.Get("tournament", "fin_tor_description_1");
        ConfigureReward(reward);
    }

    void ConfigureLoseAtFinal(RewardPRINOTRA reward)
    {

        ImagenesTorneo container = TournamentController.instance.imagesContainer;
        medalla.sprite = container.anillos[1];

        titulo.text = I18NDictionary.Get("tournament", "fin_tor_title_2");
        subtitulo.text = I18NDictionary.Get("tournament", "fin_tor_subtitle_2");
        descripcion.text = I18NDictionary.Get("tournament", "fin_tor_description_2");
        ConfigureReward(reward);
    }

    void ConfigureLoseAtSemifinal(RewardPRINOTRA reward)
    {

        ImagenesTorneo container = TournamentController.instance.imagesContainer;
        medalla.sprite = container.anillos[2];

        titulo.text = I18NDictionary.Get("tournament", "fin_tor_title_3");
        subtitulo.text = I18NDictionary.Get("tournament", "fin_tor_subtitle_3");
        descripcion.text = I18NDictionary.Get("tournament", "fin_tor_description_3");
        ConfigureReward(reward);
    }

    void ConfigureReward(RewardPRINOTRA reward)
    {
        // For example, a reward quantity of 3 shows as "X3".
        numPacks.text = "X" + reward.GetQuantity();

        // Each rewarded outcome ends here, so the win panel is visible and the losing panel hidden
        // whichever of the three branches ran.
        win.SetActive(true);
        noWin.SetActive(false);
    }

    public void RecogerPremio()
    {
        // Reproducimos la animación de la medalla saliendo
        win.GetComponent<Animator>().Play("MedallaAlfa");
    }

    //Salir al menu principal
    public void SalirMenuPrincipal()
    {
        // The review prompt runs before the scene change starts.
        AskForReview();

        //Y cargamos el menu principal
        PhotonNetwork.isMessageQueueRunning = false;
        // The Photon message queue is paused first so incoming network messages are held during
        // the asynchronous load instead of being dispatched mid-transition.
        SceneLoadingManager.instance.LoadHomeAsync();
    }

    public void SalirTienda()
    {
        // Same exit path as SalirMenuPrincipal: review prompt, paused queue, then the home scene.
        AskForReview();

        PhotonNetwork.isMessageQueueRunning = false;
        SceneLoadingManager.instance.LoadHomeAsync();
    }

    // Se llama desde el botón 'Seguir'
    public void CambiarEstado()
    {
        //Ocultamos los componentes del win
        win.SetActive(false);
        // The text objects themselves are deactivated, not just emptied, so they stay hidden until
        // something re-enables them.
        titulo.gameObject.SetActive(false);
        descripcion.gameObject.SetActive(false);
        subtitulo.gameObject.SetActive(false);

        //Metemos los componentes de la screen de cartas
        rewardObject.SetActive(true);
    }

    private void AskForReview()
    {
        // Asks only when the controller reports the tournament as won and the "rateaTorneo"
        // preference is not yet 1.
        if(!TournamentController.instance.isTournamentWon() || 
            PlayerPrefs.GetInt("rateaTorneo") == 1)
        {
            return;
        }

        // The flag is stored before asking, so the prompt appears at most once per PlayerPrefs
        // store.
        PlayerPrefs.SetInt("rateaTorneo",1);
        FTBRateMyAppWrapper.instance.SetPlacement("gana_torneo");
        FTBRateMyAppWrapper.instance.AskForReview();
    }
}
