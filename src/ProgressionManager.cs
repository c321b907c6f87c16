/*
 * Shows the end-of-match result screen. On Start it compares the two players' scores and runs
 * exactly one of WinMatch, LoseMatch or DrawMatch. Each of these updates the singleton User's
 * stars, league and coins, fills the star row under starParent with prefabs, sets the coin labels
 * and sends a finish event. Ranked (non-private) matches change stars and division and draw the
 * star row, while private matches only pay coins per flip point. After the outcome is handled,
 * Start sets the division badge and the stars-needed line for ranked matches, then scales the star
 * row to the screen width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressionManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened copy.
	/// </summary>
	public static ProgressionManager instance;
	public GameObject fullStarPrefab;
	public GameObject emptyStarPrefab;
	public GameObject winStarPrefab;
	public GameObject loseStarPrefab;
	public GameObject starParent;
	public GameObject leagueIcon;
	public Text starsNeededText;
	public Text flipCoins;
	public Text resultCoins;
	public Text totalCoins;

	public Image divisionImage;
	public Text divisionText;
	public Image topDivisionImage;

	/// <summary>
	/// Set to true only by WinMatch, when the league value changed after gaining a star.
	/// </summary>
	public bool ligaUp;

	/// <summary>
	/// Read from GameManager.instance in Start, so GameManager must already be set up when this
	/// component starts.
	/// </summary>
	private GameManager gm;


    void Awake(){
		instance = this;
	}

	public void Start () {
		gm = GameManager.instance;

		// Equal scores fall through both comparisons and count as a draw.
		if (gm.userPlayer.getScore() > gm.remotePlayer.getScore ())
        {
			WinMatch ();
        }
        else if (gm.userPlayer.getScore () < gm.remotePlayer.getScore()){
			LoseMatch ();
		}else{
			DrawMatch ();
		}

        // This runs after the outcome handler, so the badge and the text show the league and stars
        // as already updated by this match.
        if (!PhotonManager.isPrivateMatch)
        {
            ConfigurateDivision();

			if (User.instance.league > 1) {
				// The shown count is the league's star capacity minus current stars plus one. For
				// example, a capacity of 5 with 3 stars gives (5 - 3) + 1 = 3.
				starsNeededText.text = I18NDictionary.Get ("progress", "you_need", "Necesitas ") + " " + ((DivisionData.GetNumStarsInLeague (User.instance.league) - User.instance.stars) + 1) + " " + I18NDictionary.Get ("progress", "more_stars_promoted", " estrellas más para subir de división");
			} else {
				starsNeededText.text = string.Empty;
			}
        }

		// calculo para dimendionar bien el rating en base al tamaño de la app
		float scale = 0f;
		// The scale grows linearly with screen width. For example, a 700-pixel-wide screen gives
		// 700 * 1.5 / 350 = 3.
		scale = (Screen.width * 1.5f) / 350f;
		starParent.transform.localScale = new Vector3 (scale, scale, scale);
	}

	private void ConfigurateDivision() {
		DivisionManager dm = DivisionManager.instance;
		// At the maximum division the numbered, tinted badge is hidden and the top-division image
		// is shown instead. Otherwise the badge is tinted with the league colour and labelled with
		// the league number.
		if (dm.IsMaxDivision(User.instance.league))
        {
			this.divisionImage.gameObject.SetActive(false);
			this.divisionText.gameObject.SetActive(false);
			this.topDivisionImage.gameObject.SetActive(true);
        }
        else
        {
			Color c = dm.GetColor(User.instance.league);
			divisionImage.color = c;
			divisionText.text = User.instance.league.ToString();
		} 
	}



    public void WinMatch ()
	{
        User user = User.instance;

        if (!PhotonManager.isPrivateMatch)
        {
            AnalyticsFTB.Log_Win_Star();
            // The league is captured before IncreaseStars so a promotion can be detected by
            // comparing the league afterwards.
            int previousLeague = user.league;
			user.IncreaseStars();
            if (user.league != previousLeague && user.league > 0)
            {
                AnalyticsFTB.Event_Division_up(user.league, user.stars);
                ligaUp = true;
				if (user.league == 15) GPGServices.ReportAchievement (GPGServices.GPGAchievement.Division15);
				if (user.league == 5) GPGServices.ReportAchievement (GPGServices.GPGAchievement.Division5);
            }

			gm.sound.PlayFx ("FinalVictoria", 1f);

			// Every earned star is drawn full except the last, which uses the win prefab. For
			// example, 3 stars gives full, full, win, and 0 stars draws nothing here.
			for (int i = 0; i < User.instance.stars; i++)
			{
				if(i < User.instance.stars-1)
				{
					GameObject star = Instantiate (fullStarPrefab);
					star.transform.SetParent (starParent.transform);
				}
				else
				{
					GameObject star = Instantiate (winStarPrefab);
					star.transform.SetParent (starParent.transform);
				}
			}

            // Empty stars fill the remaining slots up to the league's capacity, which is read
            // after any promotion.
            for (int i = user.stars; i < DivisionData.GetNumStarsInLeague(user.league); i++)
			{
				GameObject star = Instantiate (emptyStarPrefab);
				star.transform.SetParent (starParent.transform);
			}
        }
        if (PhotonManager.isPrivateMatch) {
			// A private match pays only flip points times coinsFlip. A ranked win adds coinsWin on
			// top and also shows it in resultCoins.
			flipCoins.text = ((gm.userPlayer.score * Config.coinsFlip)).ToString();
			totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString ();
			User.instance.coins += (gm.userPlayer.score * Config.coinsFlip);
		}else{
			resultCoins.text = Config.coinsWin.ToString ();
			flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString ();
			totalCoins.text = (Config.coinsWin + (gm.userPlayer.score * Config.coinsFlip)).ToString ();
			user.coins += Config.coinsWin + (gm.userPlayer.score*Config.coinsFlip);
		}
        AnalyticsFTB.Event_Finish_Game_Won(User.instance.league, User.instance.stars);
    }

	public void LoseMatch ()
	{
		bool downgradeDivision = false;

        User user = User.instance;

        if (!PhotonManager.isPrivateMatch)
        {
            int previousLeague = user.league;
			// The league comparison runs only when ReduceStars returns true.
			if(user.ReduceStars())
            {
				downgradeDivision = (user.league != previousLeague);
				
            }
            // The row is laid out as stars full slots, then one lose star, then empties from stars
            // + 1. For example, 2 stars in a 5-star league gives 2 full, 1 lose and 2 empty.
            for (int i = 0; i < user.stars; i++)
            {
                GameObject star = Instantiate(fullStarPrefab);
                star.transform.SetParent(starParent.transform);
            }

            GameObject lStar = Instantiate(loseStarPrefab);
            lStar.transform.SetParent(starParent.transform);

            for (int i = user.stars+1; i < DivisionData.GetNumStarsInLeague(user.league); i++)
            {
                GameObject star = Instantiate(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }

		if (PhotonManager.isPrivateMatch) {
			flipCoins.text = ((gm.userPlayer.score * Config.coinsFlip)).ToString();
			totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString ();
			user.coins += (gm.userPlayer.score * Config.coinsFlip);
		}else{
			// A loss pays flip coins the same way in both modes, and resultCoins is left
			// untouched.
			flipCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString ()  ;
			totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString ();
			user.coins += (gm.userPlayer.score*Config.coinsFlip);
		}

        // The loss event is labelled by whether GameManager reports that a player has left.
        if (gm.playerHasLeft ())
        {
            AnalyticsFTB.Event_Finish_Game_Lost(user.league, user.stars, "Abandoned");
        }
        else
        {
            AnalyticsFTB.Event_Finish_Game_Lost(user.league, user.stars, "NotAbandoned");
        }

        // The division-down event is sent after the loss event, only when the league changed
        // during this call.
        if (downgradeDivision == true)
        {
            AnalyticsFTB.Event_Division_down(user.league, user.stars);
        }
    }

	public void DrawMatch()
	{
        User user = User.instance;
        if (!PhotonManager.isPrivateMatch)
        {
			// A draw leaves the stars unchanged: the current stars are drawn full and the rest of
			// the league's capacity is drawn empty.
			for (int i = 0; i < user.stars; i++)
			{
				GameObject star = Instantiate (fullStarPrefab);
				star.transform.SetParent (starParent.transform);
			}

            for (int i = User.instance.stars; i < DivisionData.GetNumStarsInLeague(user.league); i++)
			{
				GameObject star = Instantiate (emptyStarPrefab);
				star.transform.SetParent (starParent.transform);
			}
        }

		if (PhotonManager.isPrivateMatch) {
			flipCoins.text = ((gm.userPlayer.score * Config.coinsFlip)).ToString();
			totalCoins.text = (gm.userPlayer.score * Config.coinsFlip).ToString ();
			User.instance.coins += (gm.userPlayer.score * Config.coinsFlip);
		}else{
			// resultCoins is null-checked only in this method; WinMatch writes to it directly.
			if (resultCoins != null) {
				resultCoins.text = Config.coinsDraw.ToString ();
			}
			flipCoins.text = ((gm.userPlayer.score * Config.coinsFlip)).ToString();
			totalCoins.text = (Config.coinsDraw + ((gm.userPlayer.score*Config.coinsFlip)) ).ToString ();
			User.instance.coins += (Config.coinsDraw + (gm.userPlayer.score*Config.coinsFlip));
		}


        AnalyticsFTB.Event_Finish_Game_Draw(User.instance.league, User.instance.stars);
	}
    /// <summary>
    /// Returns false for division 15 and above, and true for every lower value, including zero and
    /// negatives.
    /// </summary>
    public bool CanDowngradeDivision(int division) {
        if (division >= 15)
            return false;

        return true;
    }
}
