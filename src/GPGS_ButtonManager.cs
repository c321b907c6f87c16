/*
 * Connects scene buttons to GPGServices sign-in, sign-out, achievements and ranking calls, and
 * shows a sign-in or a sign-out button depending on whether a user is logged in. Start initialises
 * the service only when nobody is logged in yet. Login, logout and that initialisation each
 * receive UpdateButtons as their completion callback, so button visibility follows the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGS_ButtonManager : MonoBehaviour
{

    public Button mainButton;
    public Button achievementsButton;
    public Button rankingButton;
    public Button exitButton;



    void Start()
    {
        // Returning early also skips the first-run PlayerPrefs flag below, so the flag is only set
        // on a start where the user was not already logged in.
        if (GPGServices.GetLogged() == true) { return; }
        GPGServices.InicializaGPG(null, null, UpdateButtons);
        if (PlayerPrefs.GetInt("FirstTimeGPGServices") == 0)
        {
            PlayerPrefs.SetInt("FirstTimeGPGServices", 1);
        }
    }

    void UpdateButtons()
    {
        bool userIsAuthenticated = GPGServices.GetLogged();

        if (mainButton != null) { mainButton.gameObject.SetActive(!userIsAuthenticated); }

        if (exitButton != null) { exitButton.gameObject.SetActive(userIsAuthenticated); }
    }

    public void LoginButton()
    {
        GPGServices.Login(UpdateButtons);
    }

    public void LogOutButton()
    {
        GPGServices.Logout(UpdateButtons);
    }

    public void ShowAchievements()
    {
        GPGServices.ShowAchievements();
    }

    public void ShowRankingVictories()
    {
        GPGServices.ShowRanking(GPGServices.GPGHighScore.Ranking);
    }

    public void LoginGPG()
    {
        GPGServices.Login(null);
    }
}
