/*
 * Shows the end screen of a match against a friend. SetData picks the draw, victory or defeat
 * panel from the result code, shows the flip coin reward and adds it to the user's coins. The
 * buttons then lead home, to Facebook sharing or to friend invites. Awake runs first and shows one
 * of the two Facebook buttons at random, and SetData then sets the share button again from the
 * result.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Clase FinalScreenFriends: Pantalla de post-partida de una partida amistosa
/// </summary>
public class FinalScreenFriends : AbstractShareMatch {

	public TMP_Text victoryText;

	public Text rewardCoinsFlips;
	public Text rewardCoinsTotal;

	public FriendScreenCtrl winMatch, drawMatch, loseMatch;

	public GameObject FbShareButton;
	public GameObject FbInviteFriendsButton;

    private void Awake()
    {
        // Random.Range with ints excludes the upper bound, so this gives 0 or 1 and each button
        // has an even chance.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            FbShareButton.SetActive(true);
        }
        else
        {
            FbInviteFriendsButton.SetActive(true);
        }
    }

	/// <summary>
	/// SetData: Función que se encarga de mostrar al jugador los datos de la partida recién finalizada
	/// </summary>
	public void SetData(int result, int flips, int userDivision, int friendDivision, bool disconnection)
	{
        if (User.instance.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        int rewardCoins = 0;
        // Once the coin limit is reached no coins are given; otherwise, if Config.coinsFlip were
        // 10, six flips would give 60.
        if (!User.instance.coinsLimitReached)
        {
            rewardCoins = flips * Config.coinsFlip;
        }

        // A result of 0 is a draw, 1 is a victory and any other value is a defeat; only a victory
        // leaves the share button visible.
        if (result == 0) {
            victoryText.text = I18NDictionary.Get("friends", "game_draw", "DRAW");
            DrawMatch(userDivision, friendDivision);

            FbShareButton.SetActive(false);
        }
        else if (result == 1){
            victoryText.text = I18NDictionary.Get("friends", "game_victory", "VICTORY!");
            WinMatch(userDivision, friendDivision);

            FbShareButton.SetActive(true);
        }
        else{
            victoryText.text = I18NDictionary.Get("friends", "game_defeat", "YOU LOSE");
            LoseMatch(userDivision, friendDivision, disconnection);

            FbShareButton.SetActive(false);
        }

        victoryText.gameObject.SetActive(true);

        // Friendly matches add no win bonus, so the flip reward and the total show the same
        // number.
        rewardCoinsFlips.text = rewardCoins.ToString();
        rewardCoinsTotal.text = rewardCoins.ToString();
        User.instance.coins += rewardCoins;
    }

	public void WinMatch(int userDiv, int friendDiv){

		winMatch.gameObject.SetActive(true);
		winMatch.Init(userDiv, friendDiv);
	}

	public void LoseMatch(int userDiv, int friendDiv, bool abandoned){

		loseMatch.gameObject.SetActive(true);
		loseMatch.Init(userDiv, friendDiv);
	}

	public void DrawMatch(int userDiv, int friendDiv){

		drawMatch.gameObject.SetActive(true);
		drawMatch.Init(userDiv, friendDiv);
	}

	public void BackHome(){

		NetworkManager.instance.LeaveRoom();
		FriendRequestManager.GetInstance().FinishRequest();
		// Photon's message queue is paused before the home scene loads, so no network messages are
		// handled while the scene changes.
		PhotonNetwork.isMessageQueueRunning = false;
		GameManager.instance.canvasOverlay.gameObject.SetActive(false);
		SceneLoadingManager.instance.LoadHomeAsync();
	}

    public void FacebookSharing()
    {
		FbShareButton.SetActive(false);
        ShareScreenshotOnFB();
    }

	protected override void FinishedSharing(VoxelBusters.NativePlugins.eShareResult _result)
	{
        canDestroy = false;
		base.FinishedSharing(_result);
		// The screen goes home once sharing ends, whatever the share result.
		BackHome();
	}

	public void InviteFriends()
	{
		FacebookFacade.InviteFriends();
	}
}
