/*
 * Talks to the game's server: each call posts its form, with the session, to
 * <serverUrl>/<service>/<method> and hands the JSON reply to its callback. The login fills User
 * and every part that reads the server's data at start. A reply saying the session is lost raises
 * SessionLost, logs in again and raises RestoreSession; observers are called once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A single Services component owns the session text, the logged flag and the observer lists, and
/// every request in the game goes through its Post coroutine. The tournament calls reach it through
/// Services.instance, so this object must exist before any of them is made.
/// </summary>
public class Services : MonoBehaviour
{
    /// <summary>
    /// SessionLost is raised for every reply that reports a lost session, while a relogin is
    /// pending too. RestoreSession is raised only after a relogin succeeds and the new session is
    /// stored.
    /// </summary>
    public enum Events
    {
        SessionLost,
        RestoreSession
    }

    public enum GameEnvironment
    {
        DEV,
        PRE,
        PRO
    }

    /// <summary>
    /// These are the values of the reply's "status" field. Only STATUS_OK counts as success in
    /// IsCorrectStatus, so every other code, including STATUS_NOT_ENOUGH, is a failure to callers
    /// unless they test for it first.
    /// </summary>
    public const int STATUS_OK = 0;
    public const int STATUS_SESSION_LOST = 1;
    public const int STATUS_NOT_ENOUGH = 2;
    /// <summary>
    /// Post puts this value in when the request fails or the reply has no status. Callbacks can
    /// then always read response["status"].AsInt.
    /// </summary>
    private const int STATUS_NO_CONNECTION = -1;

    /// <summary>
    /// Awake sets this reference, so it is null until the component has woken. If several are
    /// created, the last one to wake is the one used.
    /// </summary>
    public static Services instance;

    /// <summary>
    /// The server's address, from the GAME_SERVER_URL setting.
    /// </summary>
    public static string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080";

    public GameEnvironment entorno = GameEnvironment.PRO;
    public string gameVersion = "1.0";

    /// <summary>
    /// The session stays empty until a login reply fills it. GetService sends it with every call,
    /// and LoadGameData and RestoreSessionCB replace it.
    /// </summary>
    private string session = string.Empty;
    /// <summary>
    /// This flag is set only at the end of LoadGameData, so CanPlayButtons stays false while the
    /// login reply is still being applied.
    /// </summary>
    private bool logged;
    /// <summary>
    /// This flag makes sure only one relogin runs at a time. If several replies report a lost
    /// session at once, each raises SessionLost, but only the first starts a login.
    /// </summary>
    private bool restoringSession;
    /// <summary>
    /// Raise replaces an event's list each time, so a registration lasts for a single raise.
    /// Observers must call AddObserver again to hear the next one.
    /// </summary>
    private Dictionary<Events, List<Action>> observers = new Dictionary<Events, List<Action>>();

    void Awake()
    {
        instance = this;
        // Unity stops a coroutine when its GameObject is destroyed. Keeping this object across
        // scene loads lets pending replies still reach their callbacks after a scene change.
        DontDestroyOnLoad(gameObject);
    }

    public static bool IsCorrectStatus(int status)
    {
        return status == STATUS_OK;
    }

    // TRANSPORT ----------------------------------------------------------
    public void GetService(string service, string method, WWWForm form, Action<JSONNode> callback)
    {
        // The caller's form is changed in place. User.instance must already exist. Login and
        // relogin call Post directly because they have no valid session to add.
        form.AddField("session", session);
        form.AddField("userId", User.instance.id);
        StartCoroutine(Post(service, method, form, callback));
    }

    private IEnumerator Post(string service, string method, WWWForm form, Action<JSONNode> callback)
    {
        WWW www = new WWW(serverUrl + "/" + service + "/" + method, form);
        yield return www;

        JSONNode response = null;
        if (string.IsNullOrEmpty(www.error))
        {
            response = JSON.Parse(www.text);
        }
        else
        {
            Debug.LogError("Services " + service + "/" + method + ": " + www.error);
        }
        // In SimpleJSON a missing key returns a placeholder node that compares equal to null. This
        // test therefore catches a transport error, a body that gave no node, and a reply without
        // a status.
        if (response == null || response["status"] == null)
        {
            // The failure is rewritten as {"status":-1}, so callers handle a lost connection like
            // any other failed status.
            response = JSON.Parse("{\"status\":" + STATUS_NO_CONNECTION + "}");
        }

        // Login replies are left out so that a relogin which reports a lost session cannot start
        // another relogin. This step runs before the callback, so SessionLost observers run before
        // the caller sees the reply.
        if (response["status"].AsInt == STATUS_SESSION_LOST && method != "login")
        {
            OnSessionLost();
        }
        if (callback != null)
        {
            callback(response);
        }
    }

    /// <summary>
    /// Contains compares delegates by target and method. Registering the same method of the same
    /// object twice still gives one call.
    /// </summary>
    public void AddObserver(Events evt, Action observer)
    {
        if (!observers.ContainsKey(evt))
        {
            observers[evt] = new List<Action>();
        }
        if (!observers[evt].Contains(observer))
        {
            observers[evt].Add(observer);
        }
    }

    /// <summary>
    /// Each observer is called once; those of a destroyed component are skipped.
    /// </summary>
    private void Raise(Events evt)
    {
        if (!observers.ContainsKey(evt))
        {
            return;
        }
        List<Action> list = observers[evt];
        // The list is swapped out before anything is called. An observer that registers again
        // during its own call goes into the fresh list and waits for the next raise instead of
        // running again now.
        observers[evt] = new List<Action>();
        foreach (Action observer in list)
        {
            UnityEngine.Object target = observer.Target as UnityEngine.Object;
            // Unity's == makes a destroyed component compare equal to null even though the
            // reference is still set. The `is` test keeps static methods and non-Unity targets,
            // whose cast gives a real null, from being skipped.
            if (observer.Target is UnityEngine.Object && target == null)
            {
                continue;
            }
            observer();
        }
    }

    private void OnSessionLost()
    {
        Raise(Events.SessionLost);
        if (restoringSession)
        {
            return;
        }
        restoringSession = true;
        // The relogin goes through Post rather than GetService. It sends the device form instead
        // of the lost session, and its "login" method is exempt from the check above.
        StartCoroutine(Post("Users", "login", LoginForm(), RestoreSessionCB));
    }

    /// <summary>
    /// The flag is cleared whether or not the login worked, so a later lost session can try again.
    /// On failure RestoreSession is not raised and its observers stay registered. Only the session
    /// is refreshed; the game data is not loaded again the way Login does.
    /// </summary>
    private void RestoreSessionCB(JSONNode response)
    {
        restoringSession = false;
        if (!IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }
        session = response["Users"]["session"].Value;
        Raise(Events.RestoreSession);
    }

    // LOGIN --------------------------------------------------------------
    private WWWForm LoginForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
        form.AddField("gameVersion", gameVersion);
        // The language comes from the "Language" player preference and falls back to "en" when it
        // is not set.
        form.AddField("language", PlayerPrefs.GetString("Language", "en"));
        return form;
    }

    /// <summary>
    /// Logs in with the device id (and a Facebook id to link, if given) and, once the reply has
    /// filled the game's data, calls onDone. A failed login is only logged and onDone is not called.
    /// </summary>
    public void Login(Action onDone, string idFB = "")
    {
        WWWForm form = LoginForm();
        form.AddField("idFB", idFB);
        StartCoroutine(Post("Users", "login", form, response =>
        {
            if (!IsCorrectStatus(response["status"].AsInt))
            {
                Debug.LogError("Services: login failed, status " + response["status"].Value);
                return;
            }
            LoadGameData(response["Users"]);
            if (onDone != null)
            {
                onDone();
            }
        }));
    }

    /// <summary>
    /// Order matters: Config before the catalogue (prices), the catalogue before the collection,
    /// Config before the tournament (reward tiers).
    /// </summary>
    private void LoadGameData(JSONNode data)
    {
        session = data["session"].Value;
        User.instance.Load(data);
        I18NDictionary.InitXML();
        I18NDictionary.InitServer(data["texts"]);
        Tournament.GetRewardList().Clear(); // Config.Init adds the tournament rewards again
        Config.Init(data["config"]);
        CardRepository.Instance.Init(data["cards"]);
        User.instance.LoadCards(data);
        Payments.instance.InitPayments(data["products"]);
        ServicesTournament.GetInstance().LoadTournament(data["tournament"]);

        ShopManager.coinsDataRaw = data["coins_shop"];
        if (User.instance.offersData != null)
        {
            // The offer's deadline is the local time plus the reply's timer in seconds. For
            // example, a timer of 3600 puts the end an hour after the reply.
            // TabBarManager.ComprobarOferta hides the offer button after that moment.
            ShopManager.offerTimeRight = DateTime.Now.AddSeconds(User.instance.offersData["timer"].AsDouble);
        }
        // When the key is missing, a real null is stored rather than SimpleJSON's placeholder
        // node.
        DailyBonusViewCoins.dataRaw = data["daily_bonus_coins"] == null ? null : data["daily_bonus_coins"];
        DailyBonusView.dataRaw = data["daily_bonus_gems"] == null ? null : data["daily_bonus_gems"];
        AchievementsController.lastResponseData = data["achievements"];
        SeasonRewardOverlayController.lastResponseData = data["season_rewards"];
        RecruitController.lastResponseData = data["gachas"];
        // This turns a remaining time into a deadline on the realtimeSinceStartup clock. For
        // example, 600 seconds left at 50 seconds since start stores 650, and the time left later
        // is 650 minus the current realtimeSinceStartup.
        SeasonRewardOverlayController.timeLeft = data["season_time_left"].AsInt + (int)Time.realtimeSinceStartup;
        Home.pendingAchievements = data["pending_achievements"].AsInt;
        Home.pendingMessages = data["pending_messages"].AsInt;
        if (data["season_prize"] != null)
        {
            Home.OpenSeasonRewardWhenAtHome(data["season_prize"].AsInt);
        }
        // This is set last, so buttons stay disabled if any loader above throws.
        logged = true;
    }

    public bool CanPlayButtons()
    {
        return logged;
    }

    /// <summary>
    /// Reloads the player and the collection, telling the server whether the tutorial is done.
    /// </summary>
    public void ReloadRepository()
    {
        WWWForm form = new WWWForm();
        form.AddField("tutorialDone", User.instance.tutorialFinished ? 1 : 0);
        GetService("Users", "reload", form, ReloadRepositoryCB);
    }

    private void ReloadRepositoryCB(JSONNode response)
    {
        if (!IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }
        bool tutorialFinished = User.instance.tutorialFinished;
        User.instance.Load(response["Users"]);
        // Load replaces tutorialFinished with the server's value. OR-ing it with the saved local
        // value keeps a tutorial finished on the device as finished: local true with server false
        // gives true.
        User.instance.tutorialFinished |= tutorialFinished;
        User.instance.LoadCards(response["Users"]);
        User.instance.ChangeValuesIfBotCard(); // the cards were copied from the catalogue the tutorial's bot rerolled
    }

    public void logout()
    {
        GetService("Users", "logout", new WWWForm(), response =>
        {
            if (IsCorrectStatus(response["status"].AsInt))
            {
                // Only the Facebook id is cleared on success. The session and the loaded data are
                // kept.
                User.instance.idFB = string.Empty;
            }
        });
    }

    /// <summary>
    /// The server answers the texts of the new language; Home is loaded again to show them.
    /// </summary>
    public void ChangeLanguage(string language)
    {
        WWWForm form = new WWWForm();
        form.AddField("language", language);
        UIOverlayManager.CreateTimedSpinner(0);
        GetService("Users", "changeLanguage", form, response =>
        {
            // The spinner is removed, and Home is reloaded, whatever the status. On failure the
            // old texts stay.
            UIOverlayManager.DestroySpinner();
            if (IsCorrectStatus(response["status"].AsInt))
            {
                I18NDictionary.InitXML();
                I18NDictionary.InitServer(response["Users"]["texts"]);
            }
            SceneLoadingManager.instance.LoadHomeAsync();
        });
    }

    public void SendTutorialDone(int tutorial)
    {
        WWWForm form = new WWWForm();
        form.AddField("tutorial", tutorial);
        GetService("Users", "tutorialDone", form, null);
    }

    public void StoreDeviceToken(string token)
    {
        User.instance.deviceToken = token;
        WWWForm form = new WWWForm();
        form.AddField("token", token);
        GetService("Users", "storeDeviceToken", form, null);
    }

    /// <summary>
    /// Has the server push a friend-match notice to the friend's devices: type 1 a challenge (the
    /// server adds this player's idFB), type 2 its cancel.
    /// </summary>
    public void SendMatchPush(string friendId, int type)
    {
        WWWForm form = new WWWForm();
        form.AddField("idFB", friendId);
        form.AddField("type", type);
        GetService("Users", "sendPush", form, null);
    }

    public void SendDeepLinks(string link)
    {
        WWWForm form = new WWWForm();
        form.AddField("link", link);
        GetService("Users", "deepLinks", form, null);
    }

    // MATCHES ------------------------------------------------------------
    public void GetRivalData(int league, Action<JSONNode> callback, int cardsComun)
    {
        WWWForm form = new WWWForm();
        form.AddField("league", league);
        form.AddField("cardsComun", cardsComun);
        GetService("Matches", "getRival", form, callback);
    }

    public void InitializeMatch(string matchId, string rivalId, Action<JSONNode> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("matchId", matchId);
        form.AddField("rivalId", rivalId);
        GetService("Matches", "initialize", form, callback);
    }

    public static void SetMatchFormVariables(WWWForm form, DailyRewardsManager.MatchStatisticsForRewards stats, string key, int abandonado)
    {
        form.AddField("key", key);
        form.AddField("abandonado", abandonado);
        form.AddField("local_score", stats.localScore);
        form.AddField("away_score", stats.awayScore);
        stats.SetFormVariables(form);
        // The ids are joined with commas, so [3,17,42] gives "3,17,42". A null list sends an empty
        // field.
        form.AddField("cards_played", stats.cards_played == null ? string.Empty : string.Join(",", stats.cards_played));
        form.AddField("stats", stats.ToJSON());
    }

    /// <summary>
    /// The reply's gems and card experience go to the final screen; a lost session leaves it to
    /// the match's RestoreSession observer, which sends the result again.
    /// </summary>
    public void storeMatchResult(DailyRewardsManager.MatchStatisticsForRewards stats, string rivalId, string key, int abandonado)
    {
        WWWForm form = new WWWForm();
        SetMatchFormVariables(form, stats, key, abandonado);
        form.AddField("rivalId", rivalId);
        form.AddField("is_friend", stats.isFriend ? 1 : 0);
        GetService("Matches", "storeResult", form, StoreMatchResultCB);
    }

    private void StoreMatchResultCB(JSONNode response)
    {
        int status = response["status"].AsInt;
        if (status == STATUS_SESSION_LOST)
        {
            return;
        }
        int gems = 0;
        int cardExp = 0;
        // Any other failure still reaches the final screen, with 0 gems and 0 card experience.
        if (IsCorrectStatus(status))
        {
            JSONNode data = response["Matches"];
            gems = data["gems"].AsInt;
            cardExp = data["card_exp"].AsInt;
            User user = User.instance;
            // Gems are added, not replaced, because the reply holds what this match earned rather
            // than the balance.
            user.gems += gems;
            user.coinsLimitReached = data["coins_limit_reached"].AsInt == 1;
            user.coinsLimitJustReached = data["coins_limit_just_reached"].AsInt == 1;
            // The rank is updated only for league 0 when the reply has it, and the old rank is
            // kept in previousLegendRank first.
            if (user.league == 0 && data["legendRank"] != null)
            {
                user.previousLegendRank = user.legendRank;
                user.legendRank = data["legendRank"].AsInt;
            }
        }
        if (GameManager.instance != null)
        {
            GameManager.instance.ShowFinalScreenUI(gems, cardExp);
        }
    }

    // SHOP AND PACKS -----------------------------------------------------
    public static void UpdateHeader()
    {
        if (UserHeaderInfo.instance != null)
        {
            UserHeaderInfo.instance.UpdateCoins();
        }
    }

    /// <summary>
    /// Balances present in a reply replace the local ones.
    /// </summary>
    public static void SetBalances(JSONNode data)
    {
        User user = User.instance;
        if (data["coins"] != null)
        {
            user.coins = data["coins"].AsInt;
        }
        if (data["gems"] != null)
        {
            user.gems = data["gems"].AsInt;
        }
        if (data["runes"] != null)
        {
            user.runes = data["runes"].AsInt;
        }
        // The header is refreshed even when the reply held none of the three balances.
        UpdateHeader();
    }

    public void BuyCoins(int id)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", id);
        GetService("Shop", "buyCoins", form, response =>
        {
            if (IsCorrectStatus(response["status"].AsInt))
            {
                SetBalances(response["Shop"]);
            }
            else if (response["status"].AsInt == STATUS_NOT_ENOUGH)
            {
                NotEnoughResourcesView.instance.Init(true, true, false);
            }
        });
    }

    public void BuyPack()
    {
        GetService("Packs", "buyPack", new WWWForm(), PackBoughtCB);
    }

    public void BuyPremiumPack()
    {
        GetService("Packs", "buyPremiumPack", new WWWForm(), PackBoughtCB);
    }

    private static void SetPendingPacks(JSONNode data)
    {
        User.instance.pendingPacks = data["pendingPacks"].AsInt;
        User.instance.pendingPacksPremium = data["pendingPacksPremium"].AsInt;
    }

    private void PackBoughtCB(JSONNode response)
    {
        if (IsCorrectStatus(response["status"].AsInt))
        {
            SetBalances(response["Packs"]);
            SetPendingPacks(response["Packs"]);
        }
        else if (response["status"].AsInt == STATUS_NOT_ENOUGH)
        {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes"), null);
        }
        // The pack buttons come back whether the purchase worked or failed.
        if (Packs.instance != null)
        {
            Packs.instance.UpdatePendingPacks();
            Packs.instance.ActivarBotones();
        }
    }

    public void OpenPack()
    {
        GetService("Packs", "openPack", new WWWForm(), PackOpenedCB);
    }

    public void OpenPackPremium()
    {
        GetService("Packs", "openPackPremium", new WWWForm(), PackOpenedCB);
    }

    /// <summary>
    /// The pack's cards join the collection and the reveal screen, then the doors open; the
    /// buttons come back when the door animation ends.
    /// </summary>
    private void PackOpenedCB(JSONNode response)
    {
        if (!IsCorrectStatus(response["status"].AsInt))
        {
            // On failure only the buttons come back; the doors stay closed.
            if (Packs.instance != null)
            {
                Packs.instance.ActivarBotones();
            }
            return;
        }
        JSONNode data = response["Packs"];
        SetPendingPacks(data);
        foreach (JSONNode cardId in data["players"].Childs)
        {
            User.instance.AddPlayer(cardId.AsInt, false);
            if (VisionFichas.instance != null)
            {
                VisionFichas.instance.SetPlayerData(User.instance.GetCard(cardId.AsInt));
            }
        }
        if (Packs.instance != null)
        {
            Packs.instance.OpenDoors();
            Packs.instance.UpdatePendingPacks();
        }
    }

    public void BuySkillCooldown(int skillId)
    {
        WWWForm form = new WWWForm();
        form.AddField("idSkill", skillId);
        GetService("Skills", "buyCooldown", form, response =>
        {
            if (IsCorrectStatus(response["status"].AsInt))
            {
                SetBalances(response["Skills"]);
                SkillData skill = User.instance.GetSkillData(skillId);
                if (skill != null)
                {
                    skill.status = SkillStatus.Available;
                    // The cooldown end is set to now, so GetTimer shows no time left and the skill
                    // stays Available.
                    skill.cooldownEnd = DateTime.Now;
                }
                if (LineupController.instance != null)
                {
                    LineupController.instance.skillOverlay.Cerrar();
                }
            }
            else if (response["status"].AsInt == STATUS_NOT_ENOUGH)
            {
                NotEnoughResourcesView.instance.Init(true, true, false);
            }
        });
    }

    /// <summary>
    /// Saves the active line-up: its card ids and each card's skill as id:skill, plus unequipped:0
    /// for a card whose skill came off, wherever that card is.
    /// </summary>
    public void StoreSelection(Dictionary<int, CardData> lineUp, CardData unequipped = null)
    {
        List<string> players = new List<string>();
        List<string> skills = new List<string>();
        // For example, cards 5 (skill 2) and 9 (skill 0) with card 12 unequipped send players
        // "5,9" and skills "5:2,9:0,12:0", in the dictionary's order.
        foreach (CardData card in lineUp.Values)
        {
            players.Add(card.Id.ToString());
            skills.Add(card.Id + ":" + card.skill);
        }
        if (unequipped != null)
        {
            skills.Add(unequipped.Id + ":0");
        }
        WWWForm form = new WWWForm();
        form.AddField("lineup", User.instance.GetLineUpActive());
        form.AddField("players", string.Join(",", players));
        form.AddField("skills", string.Join(",", skills));
        GetService("Coleccion", "storeSelection", form, null);
    }

    // REAL MONEY ---------------------------------------------------------
    public void insertTemporalPayment(string data, Action<JSONNode> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", data);
        GetService("InAPPPurchases", "insertTemporalPayment", form, callback);
    }

    /// <summary>
    /// The new balances of a paid product are applied before the caller's callback.
    /// </summary>
    public void buyProductRealMoney(PRINOTRATransaction transaction, Action<JSONNode> callback)
    {
        WWWForm form = new WWWForm();
        transaction.SetFormVariables(form);
        GetService("InAPPPurchases", "buyProduct", form, response =>
        {
            // The balances change only on success. The callback is called for every reply, so it
            // must not be null.
            if (IsCorrectStatus(response["status"].AsInt))
            {
                SetBalances(response["InAPPPurchases"]);
            }
            callback(response);
        });
    }
}
