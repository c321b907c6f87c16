/*
 * Handles the continue button after a won match: if the share toggle is on, it logs an analytics
 * event and requests a screenshot. It then either shows tournament access or restarts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnComp : AbstractShareMatch
{

    public Toggle ActivateFacebook;
    public void Continuar()
    {
        if (ActivateFacebook.isOn)
        {
            Debug.LogWarning("Se ha activado un mensaje de facebook");
            AnalyticsFTB.Event_Shared_game_won();           
            UIOverlayManager.CreateGameFaccebookScreenshoot();
        }

        // This runs whether or not sharing happened, and exactly one of the two branches executes.
        if (User.instance.JustAllowAccessTournaments())
        {
            GameManager.instance.DisplayScreenAllowAccessTournament();
        }
        else
        {
            GameManager.instance.RestartGame();
        }
    }

    public void CompartirAmigos()
    {
          ShareScreenshotOnFB();
    }
}
