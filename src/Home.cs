/*
 * Drives the main menu scene. It switches between menu sections by toggling their GameObjects,
 * shows badges, reminder popups, daily bonuses and season or legend overlays, and keeps the
 * friends-online state refreshed while Facebook is logged in. Static fields carry requests and
 * counters across scene loads: LoadArenaWhenAtHome, OpenSeasonRewardWhenAtHome,
 * OpenLegendReachedWhenAtHome, AddRewards and the pending counts are set from outside, and Awake,
 * OnEnable, OnSceneLoaded and UpdateBadges act on them once Home exists. Awake publishes instance,
 * so the static handlers reach the live scene object through it, and Start then does the
 * per-instance setup, analytics and first-run PlayerPrefs flags. Opening and closing the account
 * panel is timed by coroutines that start together and stagger themselves with waits.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class Home : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. The static methods reach the scene's fields only through it, so they depend on
    /// Awake having run.
    /// </summary>
    public static Home instance;
    /// <summary>
    /// Friends button state, set by CheckFriendsStatus and CompruebaAmigos. It is 0 when there is
    /// no logged-in, correct Facebook user, and 1 when at least one registered friend has a status
    /// above 0. It is 2 when logged in but none are connected, or when the friends list has not
    /// loaded yet. Being static, it keeps its value across scene reloads.
    /// </summary>
    public static int estadoBotonAmigos;

    public Transform tabbarCanvas;
    public GameObject plusImg, accButton, accountParent, homeParent;
    public GameObject popupObject;
    public Text popupText;
    public GameObject popupFacebook;
    public GameObject backButton;
    public Image facebookFace;
    public AccountManager AccountManager;
    public GameObject LogoFlip;
    public Image background;

    [Header("Buttons")]
    public Button btCollection;
    public Button btShop;
    public Button btLineup;
    public Button btPlay;
    public Button btTorneo;
    public Button btMissions;
    public Button btAchievements;
    public Button btFriends;
    public Button btSeason;
    public Button btMessages;
    public Button btProfile;

    /// <summary>
    /// These flags are static, so a request made while another scene is active survives until the
    /// next Home Awake. The arena flag also holds back the season-reward and legend overlays, which
    /// wait for an Awake with it cleared.
    /// </summary>
    static bool shouldLoadArenaSection = false;
    static bool shouldOpenSeasonRewardOverlay = false;
    public static int lastSeasonLeague;
    static bool hasJustReachedLegend = false;

    [Header("Legend")]
    public Image warriorPortrait;
    public Image messageImage;
    public Image shieldBorder;
    public GameObject achievementsImage;
    public GameObject missionsImage;
    public HomeLegendReferences homeLegendReferences;
    public HomeButtonTextRefs homeButtonTextRefs;
    /// <summary>
    /// Checked by CloseAccount before it shows the banner again.
    /// </summary>
    bool mostrarBanner = true;

    [Header("Friends")]
    public Image amigosImage;
    public GameObject sinFacebook;
    public Text totalAmigos;
    public Animator BotonesHomeAnimator;
    public Animator animacionAmigos;
    public GameObject grupoAnimacionAmigos;
    /// <summary>
    /// Guards NotifyTotalFriends so the friend-count analytics go out once per Home instance. As an
    /// instance field it starts false again with each new Home.
    /// </summary>
    bool notifiedTotalFriends = false;

    [Header("Offer")]
    public Button offerButton;
    public GameObject offerCofre;
    public GameObject buttonOfferCofre;

    int numeroAmigosConectados;
    int ligaAntes;
    AsyncOperation async;
    bool isAccountOpen = false;
    PhotonManager photonManager;
    bool refreshFriendsStarted = false;

    /// <summary>
    /// Static, so the Photon setup in CheckPhoton runs once per app run rather than on every Home
    /// load.
    /// </summary>
    static bool photonLoaded = false;

    [Header("Sections")]
    public GameObject homeSection;
    public GameObject lineupSection;
    public GameObject collectionSection;
    public GameObject shopSection;
    public GameObject arenaSection;
    public GameObject recruitSection;
    public GameObject collectionAlbumsSection;
    public GameObject FriendsSection;
    public GameObject arenaOverlay;
    public GameObject canvasOverlay;
    public GameObject popupTorneo;
    public GameObject gachaSection;

    [Header("DailyBonus")]
    public DailyBonusView dailyBonusPrefab;
    public DailyBonusViewCoins dailyBonusCoinsPrefab;

    [Header("PopUp notifications")]
    public PopUpNotification achievementsPopUp;
    public PopUpNotification questsPopUp;
    public PopUpNotification messagesPopUp;
    /// <summary>
    /// Badge counts set from outside. OnSceneLoaded and UpdateBadges turn them into the
    /// notification popups, and a count of 0 hides its popup.
    /// </summary>
    public static int pendingAchievements = 0;
    public static int pendingQuests = 0;
    public static int pendingMessages = 0;

    /// <summary>
    /// Reward totals queued by AddRewards. They keep adding up until TriggerRewards can hand them
    /// to the fliers, which then sets them back to zero.
    /// </summary>
    public static bool rewardsCollected = false;
    public static int coinsToCollect = 0;
    public static int gemsToCollect = 0;
    public static int runesToCollect = 0;

    public static bool runesEnabled = true;

    /// <summary>
    /// Read by Update: when false, Escape on the plain home screen does not open the exit overlay.
    /// OnEnable sets it back to true.
    /// </summary>
    public bool canExit = true;

    /// <summary>
    /// Handles the back key, which Unity reports as KeyCode.Escape. If the tournament popup, the
    /// arena or friends section, or a popup tracked by BackControlManager is showing, the tab bar
    /// is asked for screen 1. Only when none of these is open, and canExit is true, does the exit
    /// overlay appear.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (BackControlManager.CanProcessEscapeButton())
            {
                if (popupTorneo.GetActive() || arenaSection.GetActive() || FriendsSection.GetActive() || BackControlManager.GetPopupActive())
                {
                    TabBarManager.instance.ChangeScreen(1);
                }
                else if (canExit)
                {
                    ExitGameOverlay.instance.Show();
                }
            }
        }
    }

    /// <summary>
    /// Order matters here. instance is set before anything that may call back into Home, the tab
    /// bar is switched before the deferred overlays open, and the loading manager is told Home is
    /// ready last.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // OnSceneLoaded is static and reads instance, so it acts on whichever Home woke most
        // recently.
        SceneManager.sceneLoaded += OnSceneLoaded;

        // Cerrar cualquier petición pendiente de amigos de Facebook
        FriendRequestManager.GetInstance().FinishRequest();

        Payments.instance.RestorePurchase();
        photonManager = PhotonManager.instance;
        CheckPhoton();
        CheckDeepLinks();
        TabBarManager.Instance.ChangeScreen(1);
        CheckOpenGachas();

        // shouldLoadArenaSection is not cleared here; LoadTorneo clears it when it actually opens
        // the arena.
        if (shouldLoadArenaSection)
        {
            ServicesTournament.GetInstance().GetTournamentData();
        }

        // Each overlay flag is cleared right after its overlay opens, so one request shows one
        // overlay.
        if (shouldOpenSeasonRewardOverlay && !shouldLoadArenaSection)
        {
            UIOverlayManager.OpenSeasonRewardOverlay();
            shouldOpenSeasonRewardOverlay = false;
        }

        if (hasJustReachedLegend && !shouldLoadArenaSection)
        {
            UIOverlayManager.OpenLegendReachedOverlay();
            hasJustReachedLegend = false;
        }

        SceneLoadingManager sceneLoadingManager = SceneLoadingManager.instance;
        if (sceneLoadingManager != null) { sceneLoadingManager.HomeLoaded(); }
    }

    /// <summary>
    /// Runs for every scene load but acts only on the scene named Home. A count of 0 hides its
    /// popup. For quests, exactly 3 shows the all-completed image and any other nonzero count the
    /// single completed image; for example, pendingQuests 2 calls EnableCompletedImage.
    /// </summary>
    public static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Home")
        {
            if (pendingAchievements == 0)
            {
                instance.achievementsPopUp.gameObject.SetActive(false);
            }
            else
            {
                instance.achievementsPopUp.SetNumber(pendingAchievements);
            }

            if (pendingMessages == 0)
            {
                instance.messagesPopUp.gameObject.SetActive(false);
            }
            else
            {
                instance.messagesPopUp.SetNumber(pendingMessages);
            }

            if (pendingQuests == 0)
            {
                instance.questsPopUp.gameObject.SetActive(false);
            }
            else if (pendingQuests == 3)
            {
                instance.questsPopUp.EnableAllCompletedImage();
            }
            else
            {
                instance.questsPopUp.EnableCompletedImage();
            }

            ArenaController.alreadyLoaded = false;
            ArenaController.initializedUI = false;
        }
    }

    /// <summary>
    /// Uses the same badge logic as OnSceneLoaded, for refreshing while Home is already on screen.
    /// It does nothing unless the Home scene is active and instance is set. It also calls
    /// DisableAll on the quests popup before choosing an image, a step OnSceneLoaded does not take.
    /// </summary>
    public static void UpdateBadges()
    {
        if (SceneLoadingManager.IsSceneActive("Home") && instance != null)
        {
            Debug.Log("Refreshing missions");
            if (pendingAchievements == 0)
            {
                instance.achievementsPopUp.gameObject.SetActive(false);
            }
            else
            {
                instance.achievementsPopUp.SetNumber(pendingAchievements);
            }

            if (pendingMessages == 0)
            {
                instance.messagesPopUp.gameObject.SetActive(false);
            }
            else
            {
                instance.messagesPopUp.SetNumber(pendingMessages);
            }

            instance.questsPopUp.DisableAll();
            if (pendingQuests == 0)
            {
                instance.questsPopUp.gameObject.SetActive(false);
            }
            else if (pendingQuests == 3)
            {
                instance.questsPopUp.EnableAllCompletedImage();
            }
            else
            {
                instance.questsPopUp.EnableCompletedImage();
            }

            ArenaController.alreadyLoaded = false;
            ArenaController.initializedUI = false;
        }
    }

    /// <summary>
    /// Runs every time the Home object is enabled, not only once. It flies any queued rewards and
    /// restores canExit. It freezes the home buttons' animator when Services says buttons can't be
    /// played, removes a loading spinner, and reactivates home ads when that manager exists.
    /// </summary>
    void OnEnable()
    {
        TriggerRewards();
        canExit = true;

        if (!Services.instance.CanPlayButtons())
            BotonesHomeAnimator.enabled = false;

        UIOverlayManager.DestroySpinner();

        if (HomeAdsPlacementManager.instance != null)
        {
            HomeAdsPlacementManager.instance.AdsActive();
        }

        User.instance.ChangeValuesIfBotCard();
    }

    public static void LoadArenaWhenAtHome()
    {
        shouldLoadArenaSection = true;
    }

    /// <summary>
    /// Stores the league for the overlay and defers the overlay to Home's Awake. For example,
    /// OpenSeasonRewardWhenAtHome(4) leaves lastSeasonLeague at 4 and the flag set until the
    /// overlay opens.
    /// </summary>
    public static void OpenSeasonRewardWhenAtHome(int maxLeague)
    {
        lastSeasonLeague = maxLeague;
        shouldOpenSeasonRewardOverlay = true;
    }

    public static void OpenLegendReachedWhenAtHome()
    {
        hasJustReachedLegend = true;
    }

    /// <summary>
    /// The static photonLoaded limits this to one run per app. The flag is set only after Init
    /// returns, so an exception in Init leaves it false and the next Home load tries again. Start
    /// still calls Init once more on every Home.
    /// </summary>
    void CheckPhoton()
    {
        if (photonLoaded)
            return;


        photonManager.isInitialized = false;
        photonManager.Init();

        photonLoaded = true;

    }

    /// <summary>
    /// Consumes a deep link captured by FacebookFacade. It is sent to the server once and then set
    /// to null, so the next Home load does not send it again.
    /// </summary>
    void CheckDeepLinks()
    {
        string deepLink = FacebookFacade.instance.deepLink;
        if (!string.IsNullOrEmpty(deepLink))
        {
            Services.instance.SendDeepLinks(deepLink);
            FacebookFacade.instance.deepLink = null;
        }
    }

    /// <summary>
    /// Runs after Awake, once per Home instance. EventosIniciales makes the initial coins, players
    /// and crystals analytics fire only on the first Start ever. DailyPrimeraVez is only set on the
    /// first Start, so the daily bonus views can appear from the second Start onward.
    /// </summary>
    private void Start()
    {
        ChartboostFTB.ShowIntersitial();

        FTBRateMyAppWrapper.instance.SetPlacement("Iniciar");
        FTBRateMyAppWrapper.instance.AskForReview();

        EstadoAnteriorBotonAmigos();
        PhotonManager.instance.Init();

        TabBarManager.instance.ComprobarOferta();

        // The observer is registered before DoLogin is called, so InitFacebook is in place
        // whenever the login event fires.
        if (User.instance.HasFacebook())
        {
            FacebookFacade facebookInstance = FacebookFacade.instance;
            facebookInstance.AddObserver(FacebookFacade.Events.DoLogin, InitFacebook);
            facebookInstance.DoLogin(true);
        }

        isAccountOpen = false;

        AnalyticsFTB.Log_Home();

        if (PlayerPrefs.GetInt("EventosIniciales") == 0)
        {
            AnalyticsFTB.Event_Initial_Coins(User.instance.coins, User.instance.coins);
            AnalyticsFTB.Event_Initial_Players(User.instance.collection.Count, User.instance.collection.Count);
            AnalyticsFTB.Onboarding_Initial_Crystals(User.instance.gems, User.instance.gems);
            PlayerPrefs.SetInt("EventosIniciales", 1);
        }

        CheckLegend();
        AnalyticsFTB.userID();
        CheckSeasonReward();

        if (PlayerPrefs.GetInt("DailyPrimeraVez") == 1)
        {
            if (DailyBonusView.ShouldShowDailyBonus())
            {
                // The two daily bonuses are checked independently. Both views may be created in
                // the same Start, each parented to the tab bar canvas.
                Instantiate(dailyBonusPrefab, tabbarCanvas).Init();
            }
            if (DailyBonusViewCoins.ShouldShowDailyBonus())
            {
                Instantiate(dailyBonusCoinsPrefab, tabbarCanvas).Init();
            }
            else
            {
                Debug.Log("NOT ---- Showing daily coins");
            }
        }
        else
        {
            PlayerPrefs.SetInt("DailyPrimeraVez", 1);
        }

        Banner.instance.MostrarBanner();
        TabBarManager.instance.ChangeScreen(1);

        PushServiceManager pushManager = PushServiceManager.instance;

        // The push manager may be absent; Unity's implicit bool check on the object skips
        // scheduling in that case.
        if (pushManager)
        {
            pushManager.LocalPushesSchedeule();
        }
    }

    /// <summary>
    /// refreshFriendsStarted keeps a single polling loop alive. It is cleared only when the loop
    /// ends or when LoadFriends stops all coroutines.
    /// </summary>
    void StartRefreshFriendStatus()
    {

        if (refreshFriendsStarted || !FacebookFacade.IsLoggedIn())
            return;

        refreshFriendsStarted = true;
        StartCoroutine(RefreshFriendStatus());
    }

    /// <summary>
    /// Polls every 5 seconds while Facebook is logged in. Each pass registers
    /// EstadoAnteriorBotonAmigos for the LoadFriends event, then asks Photon for the friends' data
    /// by their Facebook IDs. That callback calls StartRefreshFriendStatus, which returns at once
    /// while this loop runs. When login ends, the loop exits and clears the flag so a later call
    /// can restart it.
    /// </summary>
    IEnumerator RefreshFriendStatus()
    {
        while (FacebookFacade.IsLoggedIn())
        {
            photonManager.AddObserver(PhotonManager.Events.LoadFriends, EstadoAnteriorBotonAmigos);
            photonManager.FindFriendsData(FacebookFacade.GetFriendsID());
            yield return new WaitForSeconds(5);
        }
        refreshFriendsStarted = false;
    }

    void SetupFacebookFriends()
    {
        Debug.LogError("SetupFacebookFriends DISABLED");
    }

    /// <summary>
    /// Called on FacebookFacade's LoadImage event. The current sprite is left unchanged when the
    /// logged-in user is not the expected one, or when no image is available for userFBId.
    /// </summary>
    void SetupFacebookImage()
    {
        if (!FacebookFacade.IsCorrectFacebookUser())
            return;

        Sprite image = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);
        if (image == null)
        {
            return;

        }

        facebookFace.sprite = image;
    }

    void CloseApplication()
    {

        Application.Quit();
    }


    /// <summary>
    /// Reports homeParent rather than homeSection; the account panel animations also act on
    /// homeParent.
    /// </summary>
    public bool IsHomeSection()
    {
        return homeParent.GetActive();
    }

    /// <summary>
    /// When a season reward is pending, it records the current league in ligaAntes, shows the
    /// reward and overwrites seasonReward with "0". Otherwise it removes the
    /// show_popup_division_home key if that key holds a nonzero value.
    /// </summary>
    public void CheckSeasonReward()
    {
        if (User.instance.HasSeasonReward())
        {
            ligaAntes = User.instance.league;
            ShowRewardMessage(User.instance.seasonReward);
            User.instance.seasonReward = "0";
        }
        else if (PlayerPrefs.GetInt("show_popup_division_home", 0) != 0)
        {
            PlayerPrefs.DeleteKey("show_popup_division_home");
        }
    }

    /// <summary>
    /// Parses a reward string of id=amount pairs separated by semicolons: id 1 sets gems, 2 sets
    /// coins and 3 sets runes. Unknown ids and entries that don't split into exactly two parts are
    /// skipped, and a repeated id keeps the last amount. For example, "2=500;1=20;x" gives coins
    /// 500, gems 20 and runes 0. An empty string gives all zeros. int.Parse throws on a non-numeric
    /// amount, ending the method before anything is shown.
    /// </summary>
    public void ShowRewardMessage(string reward)
    {
        const string rewardSeparator = ";";
        const string tupleSeparator = "=";

        int coins = 0;
        int gems = 0;
        int runes = 0;

        string[] entries = reward.Split(new string[] { rewardSeparator }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string tuple in entries)
        {
            string[] parts = tuple.Split(new string[] { tupleSeparator }, StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length != 2)
                continue;

            switch (parts[0])
            {
                case "1":
                    gems = int.Parse(parts[1]);
                    break;
                case "2":
                    coins = int.Parse(parts[1]);
                    break;
                case "3":
                    runes = int.Parse(parts[1]);
                    break;
            }
        }

        UIOverlayManager.SeasonRewardMessage(0, coins);
        // At league 0 or below, the player's legendRank is reported in place of the league.
        if (User.instance.league > 0)
        {
            AnalyticsFTB.Event_Begin_Season_Message(User.instance.league, User.instance.coins, User.instance.collection.Count, User.instance.gems);
        }
        else
        {
            AnalyticsFTB.Event_Begin_Season_Message(User.instance.legendRank, User.instance.coins, User.instance.collection.Count, User.instance.gems);
        }
    }

    /// <summary>
    /// Serializable so Unity shows these sprites and colors in the inspector, from where
    /// CheckLegend applies them.
    /// </summary>
    [System.Serializable]
    public struct HomeLegendReferences
    {
        public Color lightTextColor;
        public Color darkTextColor;
        public Sprite background;
        public Sprite legendBtPlay;
        public Sprite legendBtArena;
        public Sprite legendBtFriends;
        public Sprite legendBtMissions;
        public Sprite legendBtAchievements;
        public Sprite legendBtSeason;
        public Sprite legendSmallButton;
        public Sprite legendMessageImage;
        public Sprite legendShieldBorder;
        public Sprite legendWarrior;
    }

    /// <summary>
    /// Text labels whose colors CheckLegend switches to the legend palette.
    /// </summary>
    [System.Serializable]
    public struct HomeButtonTextRefs
    {
        public TMP_Text playText;
        public TMP_Text arenaText;
        public TMP_Text friendsText;
        public TMP_Text missionsText;
        public TMP_Text achievementsText;
    }

    /// <summary>
    /// League 0 gets the legend skin. Every main button, the message and shield images, the
    /// portrait and the background take the legend sprites, and the achievements and missions
    /// images are hidden. Play and arena text turns dark and the other three labels turn light. Any
    /// other league leaves the scene's default look as it is, so nothing here switches a legend
    /// skin back.
    /// </summary>
    public void CheckLegend()
    {
        if (User.instance.league == 0)
        {
            btPlay.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendBtPlay;
            btTorneo.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendBtArena;
            btMissions.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendBtMissions;
            btAchievements.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendBtAchievements;
            btFriends.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendBtFriends;
            btMessages.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendSmallButton;
            messageImage.sprite = homeLegendReferences.legendMessageImage;
            btProfile.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendSmallButton;
            shieldBorder.sprite = homeLegendReferences.legendShieldBorder;
            btSeason.gameObject.GetComponent<Image>().sprite = homeLegendReferences.legendBtSeason;
            homeButtonTextRefs.playText.color = homeLegendReferences.darkTextColor;
            homeButtonTextRefs.arenaText.color = homeLegendReferences.darkTextColor;
            homeButtonTextRefs.friendsText.color = homeLegendReferences.lightTextColor;
            homeButtonTextRefs.missionsText.color = homeLegendReferences.lightTextColor;
            homeButtonTextRefs.achievementsText.color = homeLegendReferences.lightTextColor;
            warriorPortrait.sprite = homeLegendReferences.legendWarrior;
            background.sprite = homeLegendReferences.background;
            achievementsImage.SetActive(false);
            missionsImage.SetActive(false);
        }
        else
        {

        }

    }

    /// <summary>
    /// Clears the private and tournament match flags so the next match starts as a normal one. It
    /// stops Photon's message queue so incoming network messages are held while the game scene
    /// loads asynchronously.
    /// </summary>
    public void LoadGame()
    {
        PhotonManager.isPrivateMatch = false;
        PhotonManager.isTournamentMatch = false;

        PhotonNetwork.isMessageQueueRunning = false;
        SceneLoadingManager.instance.LoadGameSceneAsync();
    }

    /// <summary>
    /// Shows only the lineup by turning off every other section this method touches.
    /// </summary>
    public void LoadSelection()
    {
        recruitSection.SetActive(false);
        arenaSection.SetActive(false);
        homeSection.SetActive(false);
        lineupSection.SetActive(true);
        shopSection.SetActive(false);
        collectionSection.SetActive(false);
        collectionAlbumsSection.SetActive(false);
        FriendsSection.SetActive(false);
    }

    public void LoadTutorial()
    {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Tutorial");
    }

    /// <summary>
    /// Before showing the shop, it closes the arena inscription popup and the collection overlay
    /// when they exist, and hides canvasOverlay.
    /// </summary>
    public void LoadPacks()
    {
        ArenaInscriptionController arenaInscription = ArenaInscriptionController.instance;
        if (arenaInscription != null)
        {
            arenaInscription.inscriptionPopup.SetActive(false);
        }

        CollectionOverlayController collectionOverlay = CollectionOverlayController.instance;
        if (collectionOverlay != null)
        {
            collectionOverlay.gameObject.SetActive(false);
        }

        arenaSection.SetActive(false);
        homeSection.SetActive(false);
        shopSection.SetActive(true);
        canvasOverlay.SetActive(false);
        lineupSection.SetActive(false);
        collectionSection.SetActive(false);
        recruitSection.SetActive(false);
        collectionAlbumsSection.SetActive(false);
        FriendsSection.SetActive(false);
    }

    public void LoadMessages()
    {
        MessagesServices.Instance.GetMessages();
    }

    public void LoadAchievements()
    {
        AchievementsController.instance.Init();
        AchievementsController.instance.Show();
    }

    public void LoadSeasonRewards()
    {
        SeasonRewardOverlayController.instance.Init();
        SeasonRewardOverlayController.instance.Show();
    }

    /// <summary>
    /// The names and sections are crossed: LoadCollection activates collectionAlbumsSection, and
    /// LoadCollectionAlbums activates collectionSection.
    /// </summary>
    public void LoadCollection()
    {
        arenaSection.SetActive(false);
        homeSection.SetActive(false);
        collectionSection.SetActive(false);
        shopSection.SetActive(false);
        lineupSection.SetActive(false);
        recruitSection.SetActive(false);
        collectionAlbumsSection.SetActive(true);
        FriendsSection.SetActive(false);
    }

    public void LoadCollectionAlbums()
    {
        arenaSection.SetActive(false);
        homeSection.SetActive(false);
        collectionSection.SetActive(true);
        collectionAlbumsSection.SetActive(false);
        shopSection.SetActive(false);
        lineupSection.SetActive(false);
        recruitSection.SetActive(false);
        FriendsSection.SetActive(false);
    }

    public void LoadHome()
    {
        arenaSection.SetActive(false);
        lineupSection.SetActive(false);
        collectionSection.SetActive(false);
        shopSection.SetActive(false);
        homeSection.SetActive(true);
        recruitSection.SetActive(false);
        collectionAlbumsSection.SetActive(false);
        FriendsSection.SetActive(false);
    }

    /// <summary>
    /// Unlike the other section switches, this one also turns canvasOverlay on.
    /// </summary>
    public void LoadRecruit()
    {
        arenaSection.SetActive(false);
        lineupSection.SetActive(false);
        collectionSection.SetActive(false);
        shopSection.SetActive(false);
        homeSection.SetActive(false);
        collectionAlbumsSection.SetActive(false);
        FriendsSection.SetActive(false);
        recruitSection.SetActive(true);
        canvasOverlay.SetActive(true);
    }

    /// <summary>
    /// Hides the arena, home, album and friends sections, the offer chest, the overlay and the
    /// banner, but activates no section itself. Lineup, shop, collection and recruit keep whatever
    /// state they had.
    /// </summary>
    public void LoadOffer()
    {
        arenaSection.SetActive(false);
        homeSection.SetActive(false);
        offerCofre.SetActive(false);
        canvasOverlay.SetActive(false);
        collectionAlbumsSection.SetActive(false);
        FriendsSection.SetActive(false);

        Banner.instance.OcultarBanner();

    }

    /// <summary>
    /// If the Home scene is not active, it only sets shouldLoadArenaSection again and returns; the
    /// next Home Awake then requests tournament data. Otherwise the flag stays cleared, all
    /// inscription views are hidden, and the arena is shown with the overlay.
    /// </summary>
    public void LoadTorneo()
    {
        shouldLoadArenaSection = false;

        if (!SceneLoadingManager.IsSceneActive("Home"))
        {
            Debug.Log("Not at home section");
            shouldLoadArenaSection = true;
            return;
        }

        var arenaInscriptionController = ArenaInscriptionController.instance;
        arenaInscriptionController.HideAll();

        arenaSection.SetActive(true);
        lineupSection.SetActive(false);
        collectionSection.SetActive(false);
        shopSection.SetActive(false);
        homeSection.SetActive(false);
        canvasOverlay.SetActive(true);
        collectionAlbumsSection.SetActive(false);

    }

    /// <summary>
    /// Stops the Photon message queue before the synchronous scene load, as LoadTutorial does.
    /// </summary>
    public void LoadTorneoScene()
    {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Torneo");
    }

    /// <summary>
    /// StopAllCoroutines also ends the friend refresh loop and any account or popup animation still
    /// running, so refreshFriendsStarted is cleared for the loop to start again.
    /// </summary>
    public void LoadFriends()
    {
        StopAllCoroutines();
        refreshFriendsStarted = false;
        grupoAnimacionAmigos.transform.SetSiblingIndex(-1);

        // The home animator is enabled and run at double speed for HomeOutAnimation, the same clip
        // the account panel uses, while the friends animation plays.
        var home = homeParent.GetComponent<Animator>();
        home.enabled = true;
        animacionAmigos.Play("Animacion_Amigos");
        home.speed = 2;
        home.Play("HomeOutAnimation");
    }

    /// <summary>
    /// Toggles the Facebook link. A linked user is logged out of both Facebook and the game
    /// services. Otherwise login starts with InitFacebook waiting for the server-login event. The
    /// connect analytics are sent only while Conectado is still 0, and the profile overlay is asked
    /// to refresh its buttons.
    /// </summary>
    public void FacebookButton()
    {
        if (User.instance.HasFacebook())
        {
            FacebookFacade.LogOut();
            Services.instance.logout();
        }
        else
        {
            FacebookFacade facebookInstance = FacebookFacade.instance;
            facebookInstance.AddObserver(FacebookFacade.Events.DoServerLogin, InitFacebook);
            facebookInstance.DoLogin(false);

            if (PlayerPrefs.GetInt("Conectado") == 0)
            {
                AnalyticsFTB.Event_FB_Connect(0);
                PlayerPrefs.SetInt("Conectado", 1);
                AppsFlyerFTB.facebook_login();
            }

            FindObjectOfType<ProfileOverlayManager>().UpdateFacebookButtons();
        }
    }

    /// <summary>
    /// Runs after login. It listens for the profile image, then clears isInitialized before calling
    /// Init so Photon starts again.
    /// </summary>
    public void InitFacebook()
    {
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, SetupFacebookImage);
        PhotonManager.instance.isInitialized = false;
        PhotonManager.instance.Init();
    }

    /// <summary>
    /// Follows the same login path as the unlinked branch of FacebookButton, without the analytics
    /// or the profile refresh.
    /// </summary>
    public void FacebookLogin()
    {
        FacebookFacade facebookInstance = FacebookFacade.instance;
        facebookInstance.AddObserver(FacebookFacade.Events.DoServerLogin, InitFacebook);
        facebookInstance.DoLogin(false);
    }

    /// <summary>
    /// The four coroutines start in the same frame and stagger themselves. The plus button animates
    /// after one frame and the account panel after 0.3 s. The home panel slides out at 0.5 s, and
    /// at 1 s the back button appears together with the profile picture clip. isAccountOpen blocks
    /// a second run, but the banner is hidden on every call.
    /// </summary>
    public void OpenAccount()
    {
        if (!isAccountOpen)
        {
            StartCoroutine(PlayPlusImgCoroutine());
            StartCoroutine(PlayAccountButtonCoroutine());
            StartCoroutine(PlayAccountCoroutine());
            StartCoroutine(PlayHomeCoroutine());
            if (this.popupFacebook.GetActive()) { this.popupFacebook.SetActive(false); }
            isAccountOpen = true;
        }
        Banner.instance.OcultarBanner();
    }

    /// <summary>
    /// Runs the same four coroutines backwards without checking isAccountOpen. If AccountManager
    /// asks for a reset, the message queue is stopped and Home reloads asynchronously while the
    /// close animations start. The back button is hidden at once; the plus coroutine hides
    /// accountParent about a second later.
    /// </summary>
    public void CloseAccount()
    {
        if (this.AccountManager.ShouldResetHome())
        {
            PhotonNetwork.isMessageQueueRunning = false;
            SceneLoadingManager.instance.LoadHomeAsync();
        }
        StartCoroutine(PlayPlusImgCoroutine(true));
        StartCoroutine(PlayAccountButtonCoroutine(true));
        StartCoroutine(PlayAccountCoroutine(true));
        StartCoroutine(PlayHomeCoroutine(true));
        backButton.SetActive(false);
        isAccountOpen = false;

        if (mostrarBanner) { Banner.instance.MostrarBanner(); }
    }

    /// <summary>
    /// Runs the reminder checks in priority order. Each later check returns while popupFacebook or
    /// popupObject is active, so at most one reminder appears per call and the Facebook one wins.
    /// The whole call is skipped while popupObject is already open.
    /// </summary>
    public void CheckPopUpMessage()
    {
        if (popupObject.GetActive()) { return; }

        CheckPopupFacebook();
        CheckPendingPacks();
        CheckCoinsToBuy();
        CheckLineup();
    }

    /// <summary>
    /// Seconds since the Unix epoch, truncated to int. Since UtcNow is used, the result does not
    /// depend on the device's time zone.
    /// </summary>
    int UnixTimeNow()
    {
        var timeSpan = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0));
        return (int)timeSpan.TotalSeconds;
    }

    /** Muestra el diálogo para volver a conectarse a Facebook
     */
    void CheckPopupFacebook()
    {
        if (User.instance.HasFacebook())
        {
            return;
        }

        var next_facebook_notice = PlayerPrefs.GetInt("next_facebook_notice", 0);
        var unixTimeNow = UnixTimeNow();
        // next_facebook_notice holds the earliest time for the next reminder and reads 0 when
        // unset, so an unset key lets the popup show. For example, a saved 1,604,800 with now at
        // 1,000,000 gives a positive difference, and no popup is shown.
        if (next_facebook_notice - unixTimeNow > 0)
        {
            return;
        }

        popupFacebook.SetActive(true);
        // 7 * 24 * 3600 = 604,800 seconds, so the next reminder waits at least a week.
        PlayerPrefs.SetInt("next_facebook_notice", unixTimeNow + 7 * 24 * 3600);
    }

    /** Si tienes paquetes pendientes y no te han avisado, te recuerda que los abras
     */
    void CheckPendingPacks()
    {
        if (popupFacebook.GetActive() || popupObject.GetActive() || PlayerPrefs.GetInt("popPacks") != 0 || (User.instance.pendingPacks <= 0 && User.instance.pendingPacksPremium <= 0))
        {
            return;
        }
        // popPacks is set before the popup shows, so this reminder appears once until the key is
        // cleared.
        PlayerPrefs.SetInt("popPacks", 1);
        popupText.text = I18NDictionary.Get("home", "pop_packs", "pop_packs");
        popupObject.SetActive(true);
    }

    /** Si tienes monedas suficientes para abrir un paquete y no te han avisado, te lo recuerda
     */
    void CheckCoinsToBuy()
    {
        if (popupFacebook.GetActive() || popupObject.GetActive() || PlayerPrefs.GetInt("popCoins") != 0 || User.instance.coins < Config.packPrice)
        {
            return;
        }
        PlayerPrefs.SetInt("popCoins", 1);
        popupText.text = I18NDictionary.Get("home", "pop_coins", "pop_coins");
        popupObject.SetActive(true);
    }

    /// <summary>
    /// Shows once, guarded by popLineup, and only while openPackRecently equals 1.
    /// </summary>
    void CheckLineup()
    {
        if (popupFacebook.GetActive() || popupObject.GetActive() || PlayerPrefs.GetInt("openPackRecently") != 1 || PlayerPrefs.GetInt("popLineup") != 0)
        {
            return;
        }
        PlayerPrefs.SetInt("popLineup", 1);
        popupText.text = I18NDictionary.Get("pop_lineup", "pop_lineup", "pop_lineup");
        popupObject.SetActive(true);
    }

    public void ClosePopup()
    {
        StartCoroutine(PlayPopup(true));
    }

    /// <summary>
    /// Plays popupanimation on the home animator and deactivates popupObject half a second later.
    /// </summary>
    IEnumerator PlayPopup(bool close = false)
    {
        var home = homeParent.GetComponent<Animator>();
        home.enabled = true;
        home.Play("popupanimation");

        yield return new WaitForSeconds(0.5f);
        popupObject.SetActive(false);
    }

    /// <summary>
    /// Both directions wait 0.5 s before playing their clip; only the forward direction waits
    /// another 0.5 s before showing the back button.
    /// </summary>
    IEnumerator PlayHomeCoroutine(bool backwards = false)
    {
        var home = homeParent.GetComponent<Animator>();
        home.enabled = true;

        if (backwards)
        {
            yield return new WaitForSeconds(0.5f);
            home.Play("HomeOutAnimationBackwards");
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            home.Play("HomeOutAnimation");

            yield return new WaitForSeconds(0.5f);
            backButton.SetActive(true);
        }
        
        yield return null;
    }

    /// <summary>
    /// accountParent is activated before its Animator is enabled, and Play is called one frame
    /// later. Going forward, it first waits 0.3 s and shifts the panel by -400 on y with Translate,
    /// which is relative to the panel's current position.
    /// </summary>
    IEnumerator PlayAccountCoroutine(bool backwards = false)
    {
        if (backwards)
        {

            accountParent.SetActive(true);
            var account = accountParent.GetComponent<Animator>();
            account.enabled = true;
            yield return null;
            account.Play("ButtonParentAnimBackwards");
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            accountParent.SetActive(true);
            accountParent.transform.Translate(new Vector3(0, -400, 0));
            var account = accountParent.GetComponent<Animator>();
            account.enabled = true;
            yield return null;
            account.Play("ButtonParentAnim");
        }
    }

    /// <summary>
    /// Backwards, it waits one frame and then a full second before reversing the plus clip and
    /// hiding accountParent, so the panel's reverse clip from PlayAccountCoroutine plays first.
    /// </summary>
    IEnumerator PlayPlusImgCoroutine(bool backwards = false)
    {
        var plus = plusImg.GetComponent<Animator>();
        plus.enabled = true;
        yield return null;

        if (backwards)
        {
            yield return new WaitForSeconds(1);
            plus.Play("plusButnAnimBackwards");
            accountParent.SetActive(false);
        }
        else
        {
            plus.Play("plusButnAnim");
        }
        yield return null;
    }

    /// <summary>
    /// Going forward, it waits 1 s so the profile picture animates after the panel; backwards, it
    /// plays at once.
    /// </summary>
    IEnumerator PlayAccountButtonCoroutine(bool backwards = false)
    {
        var acc = accButton.GetComponent<Animator>();
        acc.enabled = true;

        if (backwards)
        {
            acc.Play("homeProfilePicBackwards");
        }
        else
        {
            yield return new WaitForSeconds(1);
            acc.Play("homeProfilePic");
        }

        yield return null;
    }

    /// <summary>
    /// Maps the saved Language preference to the locale part of the support page address. Spanish
    /// gives es, Italian it and German de; anything else, including an unset preference, gives
    /// en-us.
    /// </summary>
    public void GoToSupport()
    {
        string urlLanguage = string.Empty;
        string url = "https://support.gamestudio.example/hc/{0}/requests/new";
        var language = PlayerPrefs.GetString("Language");
        switch (language)
        {
            case "Spanish":
                urlLanguage = "es";
                break;
            case "Italian":
                urlLanguage = "it";
                break;
            case "German":
                urlLanguage = "de";
                break;
            default:
                urlLanguage = "en-us";
                break;
        }
        Application.OpenURL(string.Format(url, urlLanguage));
    }

    public void GoToPRINOTRAWeb()
    {
        Application.OpenURL("http://www.gamestudio.example");
    }

    public void InviteFriendsTEMPORAL()
    {
        FacebookFacade.InviteFriends();
    }

    /// <summary>
    /// Sends both friend-count analytics together, tagged with the current league, on the first
    /// call only.
    /// </summary>
    void NotifyTotalFriends(int totalFriendsRegistered, int totalFriends)
    {

        if (notifiedTotalFriends)
            return;

        AnalyticsFTB.Event_Total_Friends_At_game(
            User.instance.league,
            totalFriendsRegistered
        );

        AnalyticsFTB.Event_Total_Friends(
            User.instance.league,
            totalFriends
        );

        notifiedTotalFriends = true;
    }

    /// <summary>
    /// Counts all friends, the registered ones, and the registered ones with status above 0, which
    /// count as connected. For example, 5 friends with 3 registered and 2 of those at status 1 send
    /// 5 and 3 to analytics, set the label to "2" and the state to 1. With none connected, the
    /// label is "0" and the state 2.
    /// </summary>
    public void CompruebaAmigos()
    {
        numeroAmigosConectados = 0;
        int totalFriends = 0;
        int totalFriendsRegistered = 0;

        var friendsList = FacebookFacade.GetFriendsList();
        foreach (var friend in friendsList)
        {
            totalFriends++;
            if (!friend.registered)
            {
                continue;
            }
            totalFriendsRegistered++;
            if (friend.status > 0)
            {
                numeroAmigosConectados++;
            }

        }

        NotifyTotalFriends(totalFriendsRegistered, totalFriends);

        if (numeroAmigosConectados > 0)
        {
            SetAmigosOn();
            totalAmigos.text = numeroAmigosConectados.ToString();
            estadoBotonAmigos = 1;
        }
        else
        {
            SetAmigosOff();
            estadoBotonAmigos = 2;
            totalAmigos.text = "0";
        }
    }

    public void IrAoferta()
    {
        LoadOffer();
    }


    /// <summary>
    /// Picks the friends state from the login check and Photon's friends-loaded flag. Only a loaded
    /// list is counted, so state 1 needs both a correct Facebook user and loaded data.
    /// </summary>
    void CheckFriendsStatus()
    {
        if (FacebookFacade.IsLoggedIn() && FacebookFacade.IsCorrectFacebookUser())
        {
            if (PhotonManager.isFriendsLoaded)
            {
                CompruebaAmigos();
            }
            else
            {
                estadoBotonAmigos = 2;
            }
        }
        else
        {
            estadoBotonAmigos = 0;
            SetAmigosOff();
        }
    }

    /// <summary>
    /// Called from Start and as the LoadFriends observer on every poll. It refreshes the state,
    /// applies the matching look, then calls StartRefreshFriendStatus, whose flag ignores the call
    /// while a loop is running.
    /// </summary>
    void EstadoAnteriorBotonAmigos()
    {
        CheckFriendsStatus();

        if (estadoBotonAmigos == 0) { SetAmigosOff(); }
        else if (estadoBotonAmigos == 1) { SetAmigosOn(); }
        else { SetAmigosOff(); }

        StartRefreshFriendStatus();
    }

    void SetAmigosOn()
    {

    }

    void SetAmigosOff()
    {

    }

    /// <summary>
    /// The pending data is handed to GachaProgressView before the section is activated, so it is in
    /// place when the section's enable callbacks run.
    /// </summary>
    public void CheckOpenGachas()
    {
        if (User.instance.pendingGacha)
        {
            GachaProgressView.Instance.data = User.instance.pendingGachaData;
            gachaSection.SetActive(true);
        }
    }

    /// <summary>
    /// Adds to the queued totals, so rewards from several sources fly together. For example,
    /// AddRewards(100) followed by AddRewards(gems: 5) queues 100 coins and 5 gems for a single
    /// TriggerRewards.
    /// </summary>
    public static void AddRewards(int coins = 0, int gems = 0, int runes = 0)
    {
        coinsToCollect += coins;
        gemsToCollect += gems;
        runesToCollect += runes;
        rewardsCollected = true;
    }

    /// <summary>
    /// Spawns only when rewards are queued and the FliersController exists and is active in the
    /// hierarchy. Otherwise the totals stay queued for the next OnEnable. They are zeroed only
    /// after StartSpawning has received them.
    /// </summary>
    public void TriggerRewards()
    {
        if (rewardsCollected)
            if (FliersController.instance != null)
                if (FliersController.instance.gameObject.activeInHierarchy)
                {
                    FliersController.instance.StartSpawning(coinsToCollect, gemsToCollect, runesToCollect);
                    coinsToCollect = 0;
                    gemsToCollect = 0;
                    runesToCollect = 0;
                    rewardsCollected = false;
                }
    }

    void DownloadFaces()
    {
    }

}
