/*
 * Wraps Google Play Games sign-in, achievements and the leaderboard behind Unity's Social API.
 * InicializaGPG configures the platform with an ID token request, activates it as the Social
 * implementation and then signs in, so it has to run before the other calls reach Play Games.
 * Achievements and the ranking are named by enums that GetAchievementID and GetRankingID turn into
 * platform IDs before anything is reported. AddTournamentPlayed keeps a tournament counter in
 * PlayerPrefs and unlocks achievements from it.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public static class GPGServices
{
	public enum GPGAchievement{
		Division15, 
        Coleccionista, 
        Jugon,
        Amistad,
        TodoONada, 
        MasPacks, 
        Division5, 
        SuperColeccionista, 
        Jugon2,
        MasPacks2,
        Amistad2,
        TodoONada2
    }
	public enum GPGHighScore{Ranking}

    public static void InicializaGPG(GooglePlayGames.BasicApi.InvitationReceivedDelegate InvitationMyDelegate = null, GooglePlayGames.BasicApi.Multiplayer.MatchDelegate myMatchDelegate = null, System.Action myDelegate = null)
    {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
		.RequestIdToken()
		.Build();
        // The configuration is installed before Activate, which makes Play Games the platform
        // behind every Social call below.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();		

		Login (myDelegate);
    }

    /// <summary>
    /// The delegate runs once the sign-in has answered, whether or not it succeeded.
    /// </summary>
    public static void Login(Action myDelegate = null)
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
                PlayGamesPlatform.Instance.SetGravityForPopups(Gravity.TOP);
            if (myDelegate != null)
                myDelegate();
        });
    }

    public static void Logout(Action myDelegate = null)
    {
    }

    public static void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public static void ShowRanking(GPGHighScore ranking)
    {
        Social.ShowLeaderboardUI();
    }

	//EN VEZ DE ESTO ACCEDO DIRECTAMENTE A LAS FUNCIONES DE SOCIAL


	private static void ShowLoggedRaking(GPGHighScore ranking){
		Social.ShowLeaderboardUI ();	
	}

	private static void ShowLoggedAchievements(){
		Social.ShowAchievementsUI ();	
	}


	//Prueba Reportes
	public static void ReportAchievement(GPGAchievement achievement){
		// Achievements are always reported as fully unlocked, at 100 percent, and the result of
		// the report is ignored.
		Social.ReportProgress (GetAchievementID (achievement), 100.0f, (bool success) => {
			}); 
	}

	private static string GetRankingID(GPGHighScore ranking){
		switch (ranking)
		{
			case GPGHighScore.Ranking:
				return "GPG_RANKING_ID";
		}

		// A value with no mapping logs an error and yields an empty ID.
		Debug.LogError ("GPGServices: ranking no encontrado");
		return string.Empty;
	}

	private static string GetAchievementID(GPGAchievement achievement){
		switch (achievement)
		{
			case GPGAchievement.Division15:
				return "GPG_ACHIEVEMENT_DIVISION15_ID";
			case GPGAchievement.Coleccionista:
				return "GPG_ACHIEVEMENT_COLECCIONISTA_ID";
			case GPGAchievement.Jugon:
				return "GPG_ACHIEVEMENT_JUGON_ID";
			case GPGAchievement.Amistad:
				return "GPG_ACHIEVEMENT_AMISTAD_ID";
			case GPGAchievement.TodoONada:
				return "GPG_ACHIEVEMENT_TODOONADA_ID";
			case GPGAchievement.MasPacks:
				return "GPG_ACHIEVEMENT_MASPACKS_ID";
			case GPGAchievement.Division5:
				return "GPG_ACHIEVEMENT_DIVISION5_ID";
			case GPGAchievement.SuperColeccionista:
				return "GPG_ACHIEVEMENT_SUPERCOLECCIONISTA_ID";
			case GPGAchievement.Jugon2:
				return "GPG_ACHIEVEMENT_JUGON2_ID";
			case GPGAchievement.MasPacks2:
				return "GPG_ACHIEVEMENT_MASPACKS2_ID";
			case GPGAchievement.Amistad2:
				return "GPG_ACHIEVEMENT_AMISTAD2_ID";
			case GPGAchievement.TodoONada2:
				return "GPG_ACHIEVEMENT_TODOONADA2_ID";
		}

		Debug.LogError ("GPGServices: logro no encontrado");
		return string.Empty;
	}

    public static void SendVictories(int number)
    {
        // The number is posted as the score on the single Ranking leaderboard, and the outcome is
        // ignored.
        Social.ReportScore(number, GetRankingID(GPGHighScore.Ranking), (bool success) => {});
	}

	public static void AddTournamentPlayed(){
		// GetInt yields 0 when the key was never stored, so the first tournament makes the count
		// 1.
		int actual = PlayerPrefs.GetInt("torneosJugados");
		actual++;

        PlayerPrefs.SetInt("torneosJugados", actual);

		//logro por campeon
		if (actual >= 1)
			ReportAchievement(GPGAchievement.TodoONada);
		//logro por master
		if (actual >= 10)
			ReportAchievement(GPGAchievement.TodoONada2);

	}

	public static bool GetLogged(){
		// Reflects the Social local user that Login authenticates.
		return Social.localUser.authenticated;
	}
}
