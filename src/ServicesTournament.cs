/*
 * Calls of the tournament service. Every reply that carries the Tournament node reloads the
 * Tournament state, its round and the player's tournament line-up from it.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// This is a plain class, not a component, created on first use. Every call goes through
/// Services.instance, so it shares that object's session and lost-session handling.
/// </summary>
public class ServicesTournament
{
    private static ServicesTournament instance;

    /// <summary>
    /// This name is both the URL segment of every call and the key of the reply node that holds the
    /// tournament data.
    /// </summary>
    private string service = "Tournament";

    public static ServicesTournament GetInstance()
    {
        if (instance == null)
        {
            instance = new ServicesTournament();
        }
        return instance;
    }

    /// <summary>
    /// Tournament.Init adds to the line-up, so it is emptied first.
    /// </summary>
    public void LoadTournament(JSONNode data)
    {
        Tournament.lineup.Clear();
        Tournament.Init(data);
        Tournament.round = (TournamentRound)data["round"].AsInt;
        Tournament.roundStatus = (TournamentRoundStatus)data["round_status"].AsInt;

        // The line-up is copied into a new dictionary so that User's copy is not the object
        // Tournament.lineup refers to. The Clear at the start of the next load then leaves the
        // player's line-up intact.
        Dictionary<int, CardData> lineUp = new Dictionary<int, CardData>();
        foreach (KeyValuePair<int, CardData> card in Tournament.lineup)
        {
            lineUp[card.Key] = card.Value;
        }
        User.instance.tournamentLineUpCards = lineUp;
    }

    /// <summary>
    /// Refreshes the tournament, then shows the arena section of Home (at once when Home is
    /// active, otherwise when it next loads).
    /// </summary>
    public void GetTournamentData()
    {
        Services.instance.GetService(service, "getData", new WWWForm(), GetTournamentDataCB);
    }

    private void GetTournamentDataCB(JSONNode response)
    {
        // The spinner goes away before the status check, so it also disappears when the call
        // fails.
        UIOverlayManager.DestroySpinner();
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }
        LoadTournament(response[service]);
        if (Home.instance != null)
        {
            Home.instance.LoadTorneo();
        }
        else
        {
            Home.LoadArenaWhenAtHome();
        }
    }

    public void Register()
    {
        WWWForm form = new WWWForm();
        form.AddField("free", User.instance.FreeTournament ? 1 : 0);
        Services.instance.GetService(service, "register", form, RegisterCB);
    }

    private void RegisterCB(JSONNode response)
    {
        UIOverlayManager.DestroySpinner();
        int status = response["status"].AsInt;
        // Not-enough is tested before the general failure, since IsCorrectStatus would also reject
        // it and show the plain error instead.
        if (status == Services.STATUS_NOT_ENOUGH)
        {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes"), null);
            return;
        }
        if (!Services.IsCorrectStatus(status))
        {
            UIOverlayManager.CreateErrorOverlay("Error", null);
            return;
        }
        // The coin balance comes at the top level of the reply, outside the Tournament node. When
        // it is missing, the local value is kept.
        if (response["coins"] != null)
        {
            User.instance.coins = response["coins"].AsInt;
        }
        Registered(response[service]);
    }

    /// <summary>
    /// The reply of a paid registration (InAPPPurchases/buyProduct) carries the Tournament node.
    /// </summary>
    public void RegisterWithPaymentCB(JSONNode response)
    {
        Registered(response["InAPPPurchases"][service]);
    }

    private void Registered(JSONNode data)
    {
        // A registration uses up free access, so the next Register sends free as 0 unless a reward
        // sets it again.
        User.instance.FreeTournament = false;
        LoadTournament(data);
        if (UserHeaderInfo.instance != null)
        {
            UserHeaderInfo.instance.UpdateCoins();
        }
        if (PopupOverlay.instance != null)
        {
            PopupOverlay.instance.CerrarOverlay();
        }
        if (Home.instance != null)
        {
            Home.instance.LoadTorneoScene();
        }
    }

    public void StartMatch(string matchId, string rivalId, System.Action<JSONNode> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("matchId", matchId);
        form.AddField("rivalId", rivalId);
        Services.instance.GetService(service, "startMatch", form, callback);
    }

    public void EndMatch(DailyRewardsManager.MatchStatisticsForRewards stats, string matchId, string key, int abandonado)
    {
        WWWForm form = new WWWForm();
        Services.SetMatchFormVariables(form, stats, key, abandonado);
        form.AddField("matchId", matchId);
        form.AddField("is_last_round", stats.isUltimaRondaTorneo ? 1 : 0);
        Services.instance.GetService(service, "endMatch", form, EndMatchCB);
    }

    private void EndMatchCB(JSONNode response)
    {
        int status = response["status"].AsInt;
        // A lost session returns without the final screen.
        if (status == Services.STATUS_SESSION_LOST)
        {
            return;
        }
        int gems = 0;
        int cardExp = 0;
        if (Services.IsCorrectStatus(status))
        {
            LoadTournament(response[service]);
            // Unlike storeMatchResult, gems and card_exp are read from the top level of the reply
            // rather than a service node. Gems are added as this match's gain.
            gems = response["gems"].AsInt;
            cardExp = response["card_exp"].AsInt;
            User.instance.gems += gems;
        }
        if (GameManager.instance != null)
        {
            GameManager.instance.ShowFinalScreenUI(gems, cardExp);
        }
    }

    /// <summary>
    /// Collects the prize of the finished tournament and shows it on the tournament screen.
    /// </summary>
    public void ReceiveReward()
    {
        UIOverlayManager.CreateTimedSpinner(0);
        Services.instance.GetService(service, "getReward", new WWWForm(), ReceiveRewardCB);
    }

    private void ReceiveRewardCB(JSONNode response)
    {
        UIOverlayManager.DestroySpinner();
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            UIOverlayManager.CreateErrorOverlay("Error", null);
            return;
        }
        User user = User.instance;
        // Each balance found at the top level of the reply replaces the local one. Missing
        // balances are left unchanged.
        if (response["coins"] != null)
        {
            user.coins = response["coins"].AsInt;
        }
        if (response["gems"] != null)
        {
            user.gems = response["gems"].AsInt;
        }
        if (response["runes"] != null)
        {
            user.runes = response["runes"].AsInt;
        }
        RewardPRINOTRA reward = new RewardPRINOTRA(response[service]["reward"]);
        // For a Player reward, the quantity field holds the card id passed to AddPlayer. A
        // quantity of 0 adds nothing.
        if (reward.type == RewardTypes.Player && reward.quantity > 0)
        {
            user.AddPlayer(reward.quantity, false);
        }
        else if (reward.type == RewardTypes.FreeTournamentAccess)
        {
            user.FreeTournament = true;
        }
        // The reward is marked collected only after the balances and the prize have been applied.
        Tournament.CollectReward();
        if (TournamentController.instance != null)
        {
            TournamentController.instance.RewardOverlay(reward);
        }
    }
}
