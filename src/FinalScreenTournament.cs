/*
 * Fills the end-of-match screen for a tournament match. SetData picks the title and message by
 * result and round, credits flip coins, marks one cross per tournament loss and shows the win
 * count, then PaintReward lays out the rewards for the current number of wins. Draws offer a
 * replay through PlayMatch, and losses that earned flip coins show the double-coin button.
 * BackTorneo leaves the room and loads home with the arena flagged to open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenTournament : MonoBehaviour
{
    public Text victoryText;
    public Text rewardCoinsFlips;
    public Text rewardCoinsTotal;
    public Text rewardGemsTotal;
    public Text message;
    public GameObject winMatch;
    public GameObject drawMatch;
    public GameObject loseMatch;
    public GameObject btnContinue;
    public GameObject btnVolveraJugar;
    public GameObject btn2xCoins;

    private GameManager gm;

    public GameObject[] crossesLose;
    public Text numWins;

    public GameObject grid;
    public GameObject[] rewardIcons;

    public void SetData(int result, int flips, TournamentRound round, bool disconnection)
    {
        gm = GameManager.instance;
        if (User.instance.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        // Only flip coins are earned here, with no win bonus, so the flips and total labels show
        // the same number.
        int iFlipsCoins = 0;

        if (!User.instance.coinsLimitReached)
        {
            iFlipsCoins = flips * Config.coinsFlip;
        }
        if (result == 0)
        {
            victoryText.text = I18NDictionary.Get("tournament", "game_draw", "Draw");
            message.text = I18NDictionary.Get("tournament", "end_match_mns_torneo_draw", null);
            DrawMatch();
        }
        else if (result == 1)
        {
            victoryText.text = I18NDictionary.Get("tournament", "game_victory", "Victory!");
            // Winning the final uses its own message key.
            if (round == TournamentRound.final)
            {
                message.text = I18NDictionary.Get("tournament", "end_match_mns_torneo_win_2", null);
            }
            else
            {
                message.text = I18NDictionary.Get("tournament", "end_match_mns_torneo_win", null);
            }
            WinMatch();
        }
        else
        {
            victoryText.text = I18NDictionary.Get("tournament", "game_defeat", "You Lose");
            message.text = I18NDictionary.Get("tournament", "end_match_mns_torneo_defeat", null);
            LoseMatch(flips);
        }
        victoryText.gameObject.SetActive(true);

        rewardCoinsFlips.text = iFlipsCoins.ToString();
        rewardCoinsTotal.text = iFlipsCoins.ToString();

        User.instance.coins += (iFlipsCoins);

        // Lose crosses
        for (int i = 0; i < Tournament.numLosses; ++i)
        {
            crossesLose[i].SetActive(true);
        }

        numWins.text = Tournament.numWins.ToString();

        PaintReward();
    }

    public void addRewardToContainer(GameObject parent, RewardPRINOTRA reward)
    {
        if (reward.type == RewardTypes.FreeTournamentAccess)
        {
            // This reward is never shown
            return;
        }

        // The icon prefab is picked by the reward type's enum value, so rewardIcons must follow
        // the order of RewardTypes.
        GameObject rewardIcon = Instantiate(rewardIcons[(int)reward.type], parent.GetComponent<RewardUI>().iconHolder.transform);
        // For card rewards, quantity holds the card id rather than an amount.
        if (reward.type == RewardTypes.Player || reward.type == RewardTypes.RandomCard)
        {
            rewardIcon.SetActive(true); //  A card is supposed to be inactive with all its childrens set to inactive.
            rewardIcon.GetComponent<CollectionCardController>().Init(CardRepository.Instance.GetCardData(reward.quantity));
            rewardIcon.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else
        {
            ((TMPro.TextMeshProUGUI)rewardIcon.GetComponentInChildren(typeof(TMPro.TextMeshProUGUI)))
                .text = reward.quantity.ToString();
        }

        // Hide quantiy text
        if (reward.hideQuantity == 1)
            parent.GetComponent<RewardUI>().quantityText.SetActive(false);
    }

    public void PaintReward()
    {
        // Rewards depend only on the win count so far, not on this match's result.
        List<RewardPRINOTRA> listReward = Tournament.GetRewards(Tournament.numWins);
        foreach (RewardPRINOTRA reward in listReward)
        {
            addRewardToContainer(grid, reward);
        }
    }

    public void WinMatch()
    {
        winMatch.SetActive(true);
    }
    public void LoseMatch(int flips)
    {
        loseMatch.SetActive(true);

        // The double-coin offer needs a nonzero flip reward and the coin limit not yet reached.
        if (flips * Config.coinsFlip > 0 && !User.instance.coinsLimitReached)
        {
            ShowButton2xCoins();
        }
    }
    public void DrawMatch()
    {
        drawMatch.SetActive(true);
        btnVolveraJugar.SetActive(true);
    }

    public void BackTorneo()
    {
        NetworkManager.instance.LeaveRoom();

        Home.LoadArenaWhenAtHome();

        GameManager.instance.canvasOverlay.gameObject.SetActive(false);
        SceneLoadingManager.instance.LoadHomeAsync();
    }

    public void PlayMatch()
    {
        PhotonManager photonManager = PhotonManager.instance;
        photonManager.StartTournamentMatch();
    }

    private void ShowButton2xCoins()
    {
        btn2xCoins.SetActive(true);

        // Both the I18N key and the current text change, so the label switches at once.
        Text text = btnContinue.GetComponentInChildren<Text>();
        I18N i = btnContinue.GetComponentInChildren<I18N>();
        i.key = "game_lost_reward";
        text.text = I18NDictionary.Get("game", "game_lost_reward", "Derrota");
    }

    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }
}
