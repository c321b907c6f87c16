/*
 * Runs one online card match from connection to result screen. NetworkStart connects or waits for
 * the connection, then InitMatch searches for a room or uses a private one. If no human rival is
 * confirmed in time, the rival becomes a bot. The handshake and coin flip settle the special rule
 * and the static turn: positive means the local user, negative the rival, and 0 means a handover
 * is in progress. EndTurn, PassTurn and CheckLocalUserTurn then alternate turns with timers and
 * AFK auto-play until ShowFinalScreen scores the match, stores it on the backend and shows the
 * win, loss or draw screen. A first draw can restart the board as overtime instead. The
 * gameStarted and gameEnded flags decide what each network callback does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;
using SimpleJSON;

public class GameManager : MonoBehaviour 
{
    /// <summary>
    /// NotifyEvensOnWinGame compares the persisted win count for equality with this value, so the
    /// event fires on the second win only, not on later ones.
    /// </summary>
    private const int AMOUNT_WIN_GAMES_TO_NOTIFY_EVENT = 2;
    /// <summary>
    /// Added to turnTime before the user's turn is auto-played. With the default 20 s turn,
    /// ExecuteUsePlayerAFK fires 20.5 s after the turn starts, just after the time bar runs out.
    /// </summary>
    private const float MIN_TIME_TO_PLAY_AFK_USER_TURN = 0.5f;
    
    //STATUS ON BACKEND MATCHES
    private const int MATCH_LOST = 2;
    /// <summary>
    /// These result codes are stored in win and passed to CtrlFinPartida. GetResult derives them
    /// from the two scores.
    /// </summary>
    private const int MATCH_WIN = 1;
    private const int MATCH_DRAW = 0;

    public static GameManager instance;

    // Variable estatica que controla de quien es el turno
    public static int turn;
    /// <summary>
    /// Holds the turn sign from before EndTurn set turn to 0; PassTurn negates it to hand the turn
    /// to the other side.
    /// </summary>
    public static int oldTurn;

    /// <summary>
    /// PassTurn ends the match as an AFK loss once userPlayer.afkPlayCounter is greater than this,
    /// so a counter of 7 ends it at the default of 6.
    /// </summary>
    public static int maxAfkTurns = 6;

    // Las clases de los players para cada jugador
    public Player userPlayer;
    public RemotePlayer remotePlayer;

    // Los scores id
    public TextMeshProUGUI userScore;
    public TextMeshProUGUI rivalScore;

    public Image scoreHome;
    public Image scoreHomeSecondDigit;
    public Image scoreRival;
    public Image scoreRivalSecondDigit;
    public Animator overlayAnimator;

    public PlaysAnimationManager playsAnimationManager;
    public SoundGameManager sound;

    //para restringir la colocacion de fichas al intercambiar
    [HideInInspector]
    public bool gameEnded;

    /// <summary>
    /// Set in ProcessAndStartMatch. Before it, an opponent leaving or the session dropping sends
    /// the user home; after it, an opponent leaving turns the rival into a bot.
    /// </summary>
    [HideInInspector]
    public bool gameStarted;

    //Para saber si estoy en una partida con amigo
    [HideInInspector]
    public bool conAmigo;


    /// <summary>
    /// canvasOverlay is deactivated just before every LoadHomeAsync call in this class.
    /// </summary>
    public Transform canvasOverlay, OverlayPosition;
    
	//Camara principal
	public Camera blurCamera, mainCamera;

	//Luz
	public GameObject light;

	// Referencia al tablero
	public BoardManager board;

    /// <summary>
    /// HAS_LEFT_BY_AFK and HAS_LEFT_BY_USER_ACTION go into abandonado and reach the backend in
    /// StoreMatchResult. Any non-zero value makes playerHasLeft true.
    /// </summary>
    private const int MAX_TIME_NETWORK_ERROR = 20;
    private const int HAS_LEFT_BY_AFK = 1;
    private const int HAS_LEFT_BY_USER_ACTION = 2;
    /// <summary>
    /// MaxTimeToWait picks between these matchmaking timeouts. The tournament value is also the
    /// delay for every NetworkError fallback scheduled by Invoke.
    /// </summary>
    private const float maxTimeMatchmaking = 10f;
    private const float maxTimeMatchmakingOnTournament = 20f;

    private bool homeAboveTen;
    private bool rivalAboveTen;

    public NetworkUIManager netUIManager;
    public HeaderInfoManager headerManager;
    public GameObject tablero;
    public GameObject handSection;
    public VsUIManager vsUIManager;

    public Material tokenMaterial;
    public Material tokenRivalMaterial;
    public Animator monedaAnimator;
    public CtrlMoneda moneda_Pref;
    public Transform moneda_pos;
    public SpecialGameIntro introSpecialMatch;
    public TimeBar userTimeBar, rivalTimeBar;

    /// <summary>
    /// Seconds per turn. A FAST_MATCH rule replaces it from config, and overtime halves it, so 20 s
    /// becomes 10 s.
    /// </summary>
    private float turnTime = 20f;
    /// <summary>
    /// Reset at every turn handover, at match start, and again when the overtime panel hides. Every
    /// remaining-time getter measures from it.
    /// </summary>
    protected float turnTimeStartedAt;
    /// <summary>
    /// PassTurn refreshes a score label after a flip only when the score differs from these cached
    /// values.
    /// </summary>
    private int lastHomeScore;
    private int lastRivalScore;

    /// <summary>
    /// Cleared when the rival switches to a bot; ExecuteLocalPlayerDisconnect ignores disconnects
    /// once it is false.
    /// </summary>
    private bool isOnlineGame = true;
    /// <summary>
    /// Makes StartHandShake run at most once per scene, even though several callbacks can reach it.
    /// </summary>
    private bool handShakeStarted = false;
    /// <summary>
    /// Read by a field initializer when the component is constructed, before Awake, so
    /// User.instance must already exist at that point.
    /// </summary>
    private int rangoInicial = User.instance.league;

    /// <summary>
    /// Collects flip counts during play plus scores and cards at the end. The same object feeds
    /// StoreMatchResult and the daily missions in ShowFinalScreenUI.
    /// </summary>
    private DailyRewardsManager.MatchStatisticsForRewards matchStats = new DailyRewardsManager.MatchStatisticsForRewards(); 

    public SpecialRule specialRule;
    /// <summary>
    /// Set only by CheckWhoStart on the side that flips the coin, so it stays false on the side
    /// that receives the turn remotely. It is read only for analytics.
    /// </summary>
    private bool empiezaPrimero;

    private AsyncOperation async;
    /// <summary>
    /// win is written by QuitMatch, the AFK branch of PassTurn and ShowFinalScreenCoroutine, and
    /// read by the result screens.
    /// </summary>
    private int win, partidosJugados, partidosJugadosAmigos, partidosGanados;
    /// <summary>
    /// Set by ConfigureInitialTurn on either side. CheckCoinFailed treats it still being false 5.5
    /// s after the handshake as a failed match start.
    /// </summary>
    private bool coinWasFlipped = false;
    /// <summary>
    /// OnFailedJoinRoom uses this to allow exactly one retry of the random join before creating its
    /// own room.
    /// </summary>
    private bool firstTry = true;
    /// <summary>
    /// Filled by InitMatchCallback only on a correct backend status, and null until then.
    /// StoreMatchResult sends whatever it holds.
    /// </summary>
    private string backendMatchKey;
    /// <summary>
    /// Zero means a normal finish. ShowFinalScreenUI returns early when it is non-zero, because
    /// QuitMatch and the AFK branch already started the defeat screen and stored the result.
    /// </summary>
    private int abandonado = 0;
    public GameObject congratulationsPrefab;
    /// <summary>
    /// Set on the first draw that starts overtime. A second draw then falls through to a stored
    /// draw, and the bot waits an extra 5 s before its first overtime play.
    /// </summary>
    public bool isDrawOvertime;
    public GameObject headerOvertime, overtimePanel,tormentaArena;
    public bool esperaTurno;
    /// <summary>
    /// Holds the raw JSON text of the rules node from the bot data response; nothing else in this
    /// class reads it.
    /// </summary>
    public string rulesByBackend;
    /// <summary>
    /// Ids of cards the local user played, in order, attached to matchStats.cards_played when the
    /// result is stored.
    /// </summary>
    public List<int> cartasJugadas = new List<int>();

    #region Constructor, Awake, Start
    // Use this for initialization

    private void Awake()
    {
        // Assigned first so other objects can reach GameManager.instance from their own Start.
        instance = this;
        // Incializamos el turno es igual azul
        turn = 0; 
        if(SceneLoadingManager.instance != null)
            SceneLoadingManager.instance.StartGame();
    }

    private void Start()
    {
        PhotonManager.instance.Init();
        SoundMenu.instance.Mute(true);  // It will reload on Home
        if(PhotonManager.IsTournamentMatch())
        {
            board.SetupPlayoffLogotype();
        }

        // Gives NetworkManager a back reference so its network events can call into this match.
        NetworkManager.instance.gm = this;
        SetUserLocalData();
        NetworkStart();
        // Counts the match as played as soon as the scene starts, whatever its outcome or whether
        // it is later abandoned.
        IncreaseMatchesPlayed();
        // Set Up HUD Home scores to 0
        StartCoroutine(UpdateScore(true, 0.ToString()));

        // Set up HUD Rival scores to 0
        StartCoroutine(UpdateScore(false, 0.ToString()));
    }

    private bool ShouldPlayAgainstBot()
    {
        return User.instance.ShouldPlayAgainstBot() && !PhotonManager.IsTournamentMatch();
    }
    /*--- Private Local Methods ---*/

    private void IncreaseMatchesPlayed()
    {
        // A persisted running total. Because the checks use >=, each achievement is reported again
        // on every match once its threshold is passed, for example on every match from the 25th
        // on.
        partidosJugados = PlayerPrefs.GetInt ("partidosJugados");
        partidosJugados ++;
        PlayerPrefs.SetInt ("partidosJugados", partidosJugados);


		if (partidosJugados >= 25) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Jugon);
		}
		if (partidosJugados >= 250) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Jugon2);
		}
    }

    private void IncreaseFriendMatchesPlayed()
    {
        // The same pattern as IncreaseMatchesPlayed, but for private matches, with thresholds of 5
        // and 50.
        partidosJugadosAmigos = PlayerPrefs.GetInt ("partidosJugadosAmigos");
        partidosJugadosAmigos ++;
        PlayerPrefs.SetInt ("partidosJugadosAmigos", partidosJugadosAmigos);

		if (partidosJugadosAmigos >= 5) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Amistad);
		}
		if (partidosJugadosAmigos >= 50) {
			GPGServices.ReportAchievement (GPGServices.GPGAchievement.Amistad2);
		}
    }

    private void GetRivalDataCB(JSONNode response)
    {
        // A real opponent whose user id was already filled takes priority, so a late bot response
        // is dropped. Bots are marked by user id "0".
        if(!string.IsNullOrEmpty(remotePlayer.GetUserID()))
        {
            Debug.Log("User not null");
            return;
        }

        Debug.Log ("Setting bot");
        remotePlayer.SetLineUp(response["Matches"]["players"]);
        remotePlayer.SetUsername (response["Matches"]["name"].Value);
        remotePlayer.SetUserID ("0");

		rulesByBackend = response ["Matches"]["rules"].ToString();
        // The integer Random.Range excludes its maximum, so a user in division 25 gets a bot
        // division from 20 to 24.
        remotePlayer.SetDivision(Random.Range(20,userPlayer.GetDivision()));
        remotePlayer.LoadLineUp();
    }

    /// <summary>
    /// Copies the local profile into userPlayer so the handshake and result screens have the user's
    /// name, division, team and ids.
    /// </summary>
    protected void SetUserLocalData()
    {
        User userLocalData = User.instance;
        userPlayer.SetUsername (userLocalData.name);
        userPlayer.SetDivision (User.instance.league);
        userPlayer.SetTeamID (User.instance.GetFranchiseID());
        userPlayer.SetUserID (User.instance.id.ToString());
        userPlayer.SetFacebookID(FacebookFacade.userFBId);
    }

    #endregion

    #region Networking
    /// <summary>
    /// Runs once the connection event arrives: it drops the pending timeout fallback and resumes
    /// matchmaking through InitMatch.
    /// </summary>
    void NetworkRestart()
    {
        if(PhotonManager.isPrivateMatch)
            UIOverlayManager.DestroySpinner();
        CancelInvoke("NetworkError");
        InitMatch();
    }

    /// <summary>
    /// The fallback when connecting or matchmaking times out or errors. It requests bot data from
    /// the backend and switches to a bot at once, so the match proceeds without waiting for a
    /// human.
    /// </summary>
    void NetworkError()
    {
        CancelInvoke("NetworkError");
        FabricReporting.ReportarError("NetworkError", "Network error photon");
        Debug.LogError("Network error photon");
        // Newer players get 1 here: fewer than 7 finished matches, or a NoComunesCount below 6.
        // InitMatch and MaxTimeToWait use the same test.
        int CardsComun = 0;
        if(PlayerPrefs.GetInt("partidasTerminadas") < 7 || User.instance.NoComunesCount() < 6)
        {
            CardsComun = 1;
        }
        Services.instance.GetRivalData(User.instance.league, GetRivalDataCB, CardsComun);
        CambiarABot();

    }

    void Reconnect()
    {
        // Observers are registered before Connect so a fast connection event is not missed.
        WaitToConnectionReady();
        PhotonManager PM = PhotonManager.instance;
        PM.Connect();
    }

    /// <summary>
    /// Private matches wait only for Connected, while public ones need ConnectedAndReady. Either
    /// way, a connection error or 20 s without the event falls back to a bot.
    /// </summary>
    void WaitToConnectionReady()
    {
        PhotonManager PM = PhotonManager.instance;
        if(PhotonManager.isPrivateMatch)
        {
            UIOverlayManager.CreateTimedSpinner(0f);
            PM.AddObserver(PhotonManager.Events.Connected, NetworkRestart);
        }
        else
        {
            netUIManager.LookingForOpponent();
            PM.AddObserver(PhotonManager.Events.ConnectedAndReady, NetworkRestart);
        }
        PM.AddObserver(PhotonManager.Events.ConnectionError, NetworkError);
		Invoke("NetworkError", maxTimeMatchmakingOnTournament);
    }

    /// <summary>
    /// A private match keeps its room; otherwise any previous room is left first, so matchmaking
    /// always starts from outside a room.
    /// </summary>
    void InitMatch()
    {
        NetworkManager NM = NetworkManager.instance;
        if (PhotonManager.isPrivateMatch)
        {
            // A private match already has its opponent, so it skips room search and bot data and
            // goes straight to the handshake and VS screen.
            conAmigo = true;
            if (User.instance.league > 0)
            {
                AnalyticsFTB.Event_Begin_Game_Friend(User.instance.league, User.instance.coins, User.instance.collection.Count, User.instance.gems);
            }else
            {
                AnalyticsFTB.Event_Begin_Game_Friend(User.instance.legendRank, User.instance.coins, User.instance.collection.Count, User.instance.gems);
            }

            IncreaseFriendMatchesPlayed();
            netUIManager.LookingForOpponent();
            StartHandShake();
            vsUIManager.Show(userPlayer, remotePlayer);
            headerManager.SetHeaderInfo(userPlayer, remotePlayer);
        }else
        {
            // Leaves any previous room and resets the status first, so the random join starts
            // clean.
            NM.LeaveRoom ();
            netUIManager.LookingForOpponent();
            NM.ResetStatus();
            int CardsComun = 0;
            if(PlayerPrefs.GetInt("partidasTerminadas") < 7 || User.instance.NoComunesCount() < 6)
            {
                CardsComun = 1;
            }
            // Outside tournaments, bot data is requested from the backend while the search runs.
            // Tournaments build the bot locally from the tournament lineup.
            if(!PhotonManager.IsTournamentMatch())
            {
                Services Serv = Services.instance;
                // OnSessionLost sends the user home only if the session drops before the match has
                // started.
                Serv.AddObserver(Services.Events.SessionLost, OnSessionLost);
                Serv.GetRivalData(User.instance.league, GetRivalDataCB, CardsComun);
            }else
            {
                ConfigureTournamentBot();
            }
            // Observers are attached before the join request; if JoinRandomRoom reports it could
            // not send the request, both are removed again.
            NM.AddObserver(PhotonManager.Events.JoinedRoom, OnJoinRoom);
            NM.AddObserver(PhotonManager.Events.FailedJoinRoom, OnFailedJoinRoom);
            if(!NM.JoinRandomRoom())
            {
                NM.CancelObserver(PhotonManager.Events.JoinedRoom);
                NM.CancelObserver(PhotonManager.Events.FailedJoinRoom);
            }
        }
    }

    void OnSessionLost()
    {
        if(gameStarted)
            return;
        RestartGame();
    }

    /// <summary>
    /// First failure: retry JoinRandomRoom(true) with the failure observer re-added. Second
    /// failure, or a retry that cannot be sent: create our own room and wait up to MaxTimeToWait
    /// for a player before CambiarABot.
    /// </summary>
    void OnFailedJoinRoom()
    {
        
        NetworkManager NM = NetworkManager.instance;
        bool error = false;
        if(firstTry)
        {
            firstTry = false;
            NM.AddObserver(PhotonManager.Events.FailedJoinRoom, OnFailedJoinRoom);
            if(!NM.JoinRandomRoom(true))
            {
                NM.CancelObserver(PhotonManager.Events.FailedJoinRoom);
                error = true;    
            }
        }else
        {
            error = true;
        }

        if(error)
        {
            NM.CancelObserver(PhotonManager.Events.JoinedRoom);
            // OnJoinRoom also serves as the player-connected handler; when a second player arrives
            // it re-runs and finds the room ready.
            NM.AddObserver(PhotonManager.Events.PlayerConnected, OnJoinRoom);
            Invoke("CambiarABot", MaxTimeToWait());
            NM.CreateTurnbasedRoom();
        }
    }

    void OnRemotePlayerJoined()
    {
        StartHandShake();        
    }

    /// <summary>
    /// Three outcomes. A ready room cancels the bot timer and starts the handshake. A full room
    /// shows an error and returns home. Being alone takes ownership, arms the bot timer and waits
    /// for a player to connect.
    /// </summary>
    void OnJoinRoom()
    {
        NetworkManager NM = NetworkManager.instance;
        if(NM.IsReadyToStartMatch())
        {
            CancelInvoke("CambiarABot");
            StartHandShake();
        }else if(NM.IsOnAFullRoom())
        {
            FabricReporting.ReportarError("OnJoinRoom", "IsOnAFullRoom");
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.");
            // The message queue is paused before leaving the scene, so no room events arrive
            // during the Home load.
            PhotonNetwork.isMessageQueueRunning = false;
            instance.canvasOverlay.gameObject.SetActive(false);
            SceneLoadingManager.instance.LoadHomeAsync();
        }else if(NM.IsAloneAtRoom())
        {
            NM.SetAsRoomOwner();
            Invoke("CambiarABot", MaxTimeToWait());
            NM.AddObserver(PhotonManager.Events.PlayerConnected, OnJoinRoom);
        }

    }

    /// <summary>
    /// Mirrors GetRivalDataCB for tournaments, but builds the lineup locally and uses a generated
    /// name instead of backend data.
    /// </summary>
    void ConfigureTournamentBot()
    {
        Debug.Log("SEETTING UP BOT FOR TOURNAMENT");
        remotePlayer.SetLineUp(BuildBotLineupJSON());
        remotePlayer.SetUsername(GetRandomName());
        remotePlayer.SetUserID("0");
        remotePlayer.SetDivision(Random.Range(20,userPlayer.GetDivision()));
        remotePlayer.LoadLineUp();
    }

    JSONNode BuildBotLineupJSON()
    {
        // Builds a JSON array with one entry per tournament lineup key, all at level 1. For keys A
        // and B the result is [{"id":"A","level":1},{"id":"B","level":1}]; an empty lineup gives
        // [].
        string lineupJsonString = "[";
        for(int k=0; k < Tournament.lineup.Count; k++)
        {
            lineupJsonString += "{\"id\":\"" + Tournament.lineup[k].Key + "\",\"level\":" + 1 + "}";
            if(k < Tournament.lineup.Count - 1)
                lineupJsonString += ",";
        }
        lineupJsonString += "]";
        return JSONNode.Parse(lineupJsonString);
    }

    string GetRandomName()
    {
        // The integer Random.Range excludes its maximum, so the requested length is 3 to 9.
        return GenerateName(Random.Range(3,10));
    }


    public string GenerateName(int length)
    {
        int randomName = Random.Range(1, 2);
        if (randomName == 1)
        {
            string[] names = new[]
            {
            //LIGA VIP
            "Aaron", "Abel", "Φήλιξ", "Abigail", "Abraham", "Χαιρέμων", "Albert", "Ada", "Christopher", "Ryan", "Ethan", "Φίλωνας", "John", "Zoey", "Sarah", "Michelle", "Samantha", "Adam", "Peter", "James", "Robert", "Michael", "David", "Richard", "Charles", "Joseph", "Josh", "Daniel", "Mark", "Steven", "Kevin", "Dennis", "Larry", "Terry", "ALICIA", "ALICE W.", "Samuel", "Steve", "Lou", "Ben", "Sam", "Matt", "Nick", "Mike", "Brian", "Isabella", "Francesco", "Giovanni", "Adriano", "Luca", "Gian", "Φουρτουνιανός", "Armando Valentino", "GianMarco", "Giancarlo", "ALI", "Angelo", "Gino", "Gio", "Pietro", "Andrea", "Enzo", "Leonardo", "Gianluigi", "Marcello", "Salvatore", "Matteo", "Rocco", "Alessandro", "Valentina", "Enrico", "Dino", "PEDRO", "Abdullah", "Ahmet", "JAEN", "Arda", "Ayberk", "ACHO", "Berkant", "Bulut", "Can", "Cemal", "Demir", "Ekrem", "Fahri", "Fatih", "Galip", "Hakan", "Haluk", "Hasan", "Ibrahim", "Kasim", "Mahmut", "Mesut", "Nur", "Osman", "MANUELA", "IRENE", "Rosa María", "Bart", "Ozan", "Pucca", "Sabah", "Sahin", "CARMEN", "Sekan", "Umut",
            //LIGA POBRE
            "Antonio", "Juanjo", "Raúl", "Fernando", "Carmen", "Merce", "Carlos", "Jorge", "Enrique", "Manuel", "Pepe", "Vicente", "Alex", "Fran", "David", "Si tu me dices ven", "Victoria", "Bartolo", "ASIA", "Fallaras", "Héctor", "Laura", "ROSARIO", "Diego", "Santi", "Javi", "Ruben", "Samuel", "Fede", "Oli", "Jose", "Jose Antonio", "Jose Ángel", "Jose Manuel", "Jose Ignacio", "Ignatius", "David", "ALEXA", "ALEXIA", "WOOOOO", "POLLO", "AIGUA", "PAVO", "WEBS", "Héctor de Miguel", "METALGRU", "Flo", "Florentino", "Jose Cristobal", "Barman", "Broncano", "Broncaner", "Filogenio", "Agromenahuer", "Angus", "Malcom", "Jhonson", "Cliff", "Williams", "AC/", "/DC", "AC/DC", "IsiDisi", "Metal", "MetalCore", "FolkRick", "Rick", "ANDREA", "OLIVERA", "LEVI", "Morty", "ALI OLI", "MURCIA", "Bill", "WE CAN", "Miguel Ángel", "Gavi", "Abdel", "Abdul", "CHARIKI", "ABBAS", "ABDEL ALIM", "ABDEL HÂFEZ", "ABDEL QAHHÂR", "ALADDIN", "AYMAN", "ABDEL RAZZÂG", "ABDEL RAHÎM", "ABDEL WADÛD", "JAMES", "ABEL", "CAIN", "AZAHAR", "Rosa", "Ace Ventura", "WAJAJA", "Del Bosque", "Baasima", "Chincuca", "Europe", "CHARO", "Aamaal", "Metallico", "Amaral", "Famous", "Aasiyah", "Delila", "Dolunay", "Falak", "Delila", "Fadhila", "Ghaydaa", "Habiba", "Hamida", "Ilhaam", "Iris", "Jameela", "Kaamla", "Karima", "Lamya", "Maryam", "MARIO", "LAURA", "HUELVA", "Nadima", "AMERICA", "Taslimah", "SARA", "Habbab", "Husayin", "JUAN", "Hussein", "Ibrahim", "Imran", "Jabalah", "Kaseeb", "Kateb", "Misbah", "Nasih", "Qasim", "Rasmi", "Shamim", "Usamah", "Zafir", "MIRIAM", "ELENA", "HELENA", "MARI JOSE", "Zakwan", "JAEN", "미숙", "VENGANCE", "美淑", "민", "Ezio", "敏", "旼", "民", "旻", "珉", "하늘", "은영", "恩英", "하나", "Altaïr", "준", "俊", "영", "英", "榮", "永", "映", "지", "智", "성진", "成震", "MC", "星鎭", "숙숙", "ASH", "明淑", "환", "煥", "정", "靜", "貞", "正", "석", "DEATHRAM", "石", "錫", "Nerea Palacios", "Kitty", "은지", "Aaaaaaa", "恩智", "AURA", "恩地", "용", "勇", "昰昀", "경희", "敬姬", "이슬", "수진", "收眞", "壽珍", "승", "昇", "勝", "承", "병호", "炳昊", "정희", "TANIA", "正姬", "靜姬", "JUAN CARLOS", "Ederson", "MANU", "正熙", "현", "賢", "MORTICIA", "賢GOT", "TACA TACA", "顯", "현주", "賢珠", "賢周", "미경", "美京", "美景", "정호", "正好", "ALEXA", "正浩", "AGATHA", "AGLAIA", "ALCANDER", "AILEEN", "ALCINA", "ALEXANDER", "ALEXANDRA", "ALICIA", "ALTHEA", "ANKER", "Ventura", "MIRIAM", "JESSIE", "ANTHEA", "JOSEMA", "AFRICA", "ARETHA", "ANDREA", "Fernandisco", "ARISTO", "ASTRID", "AXELIA", "JEN", "COLIN", "CRESSIDA", "CYRANO", "DELPHINE", "DIONNE", "ECO", "ELINA", "ELENA", "HELENA", "HELEN", "ERYX", "EUPHEMIA", "EUGENIO", "EVANDER", "Curro", "La Vane", "EVANGELINE", "SHATOSHI",
            //GRECIA
            "Ανταίος", "Don Hector", "CRISTINA", "Αναστάσιος", "Ατταλός", "Αθανάσιος", "Αθηνόδωρος", "Αχίλλιος", "Αριστόβουλος", "Αρίων", "Βελισσάριος", "Βάκης", "Βαλεντίνος", "Βαλσάμης", "Βάσος", "Γιαννακός", "PERICO", "MAZO", "Γιαννουλάκος", "El presi", "CHEMA", "Δημοφών", "Διοσκουρίδης", "Γλυκέριος", "ANA", "Δαμασκηνός", "PEDRO", "Ελευθέριος", "Δανιήλ", "Γαβριήλ", "Επιφάνειος", "Ζάκης", "Ερμόδωρος", "Δημοσθένης", "Ζαρλάθιος", "Ερωτόκριτος", "Έρως", "Ζοφιήλ", "Ζωτικός", "Δρακόντιος", "Puppet Master", "Ηλιόφωτος", "LINK", "WTF", "ZELDA", "Ηρωδίων", "JACK", "Asdf", "Νεοκλής", "Νεοπτόλεμος", "Μάρκος", "Πανάρετος", "Πανορμίτης", "Νικόλαος", "Πανταλέων", "Μηνάς", "Παρασκευάς", "Ξάνθιππος", "Ξενοκράτης", "Πάτροκλος", "JET", "MANUEL", "Μπενιζέλος", "ESPAÑA", "Ονησίφορος", "OMG", "Ουαλεντίνος", "Πενθίλος", "Ψαραντώνης", "Ψόης", "Χαραλάμπης", "Χρηστάκης", "Χρυσοβαλάντης", "Χρυσόστομος", "Ψαραντώνης", "Φωτάκης"
            };
            // Picks an index uniformly over the whole list, so names that appear twice are twice
            // as likely.
            int idx = Random.Range(0, names.Length);
            return names [idx];
        }

        //Generate Random String
        int countLetras;
        string[] consonant;
        string[] vowel;
        switch (Random.Range(2, 10))
        {
            case 2:
                consonant = new[] { "A", "Δ", "Ζ", "Η", "Θ", "Ι", "Κ", "Λ", "Μ", "Ν", "Ξ", "Ο", "Π", "Ρ", "Σ", "Τ", "Υ", "Φ", "Χ", "Ψ", "Ω" };
                vowel = new[] { "i", "u", "e", "o", "a" };
                break;
            case 1:
                consonant = new[] { "Б", "В", "Д", "Ђ", "Є", "Е", "Ё", "Ж", "З", "Ѕ", "И", "І", "Ї", "Й", "Ј", "Љ", "К", "Л", "М", "Н", "Њ", "О", "П", "Р", "С", "Т", "Ћ", "У", "Ў", "Ф", "Х", "Ц", "Ч", "Џ", "Ш", "Щ", "Ъ", "Ы", "Ь", "Э", "Ю", "Я" };
                vowel = new[] { "О", "У", "Э", "Ы", "Я", "Ё", "Ю", "Е", "И" };
                break;
            case 3:
                consonant = new[] { "ㄱ", "ㄴ", "ㄷ", "ㄹ", "ㅁ", "ㅂ", "ㅅ", "ㅇ", "ㅈ", "ㅊ", "ㅋ", "ㅌ", "ㅍ", "ㅎ", "ㄲ", "ㄸ", "ㅃ", "ㅆ", "ㅉ", "ㄵ", "ㄶ", "ㄺ", "ㄻ", "ㄼ", "ㄽ", "ㄾ", "ㄿ", "ㅀ", "ㅄ", "ㄳ", "강", "많다", "여", "외", "다", "다", "잃다", "없다" };
                vowel = new[] { "ㅏ", "ㅓ", "ㅗ", "ㅜ", "ㅡ", "ㅣ", "ㅐ", "ㅔ", "ㅚ", "ㅟ", "ㅢ", "ㅑ", "ㅕ", "ㅛ", "ㅠ", "ㅒ", "ㅖ", "ㅘ", "ㅝ", "ㅙ", "ㅞ" };
                break;
            default:
                consonant = new[] { "b", "c", "ch", "d", "f", "g", "h", "j", "k", "l", "m", "ñ", "n", "p", "q", "r", "s", "t", "sh", "zh", "t", "v", "w", "x", "y", "z" };
                vowel = new[] { "a", "e", "i", "o", "u", "eo", "ai", "ia", "io" };
                break;
        }
        var letters = new string[length];



        countLetras = Random.Range(1, 2);
        bool letras;
        if (countLetras == 1){
            //empieza la palabra
            letras = true;
        }else{
            //Empieza vocales
            letras = false;
        }

        int countPalabras = 1;
        letras = false;

        while (countPalabras < length)
        {
            if (letras)
            {
                letters[countPalabras] = consonant[Random.Range(0, consonant.Length)];
                letras = false;
                countPalabras++;
            }
            else
            {
                letters[countPalabras] = vowel[Random.Range(0, vowel.Length)];
                letras = true;
                countPalabras++;
            }
        }
        string generatedName = string.Join(string.Empty, letters);
        return generatedName;
    }

    void ConfigureEasyBot()
    {
        User.instance.FinishMatchAgainstBot();
        remotePlayer.SetLineUp(CardRepository.Instance.GetBotLineUpAsString());
        remotePlayer.SetUsername(GetRandomName());
        remotePlayer.SetUserID("0");
        remotePlayer.SetDivision(Random.Range(20,userPlayer.GetDivision()));

        CambiarABot();
        PlayerPrefs.SetInt("JugadoPrimerPartido", 1);
    }

    /// <summary>
    /// Three cases. If not connected, reconnect. If connected but not ready for a public match,
    /// wait for ready. Otherwise start matchmaking. A missing NetworkManager stops everything here.
    /// </summary>
    void NetworkStart()
    {
        NetworkManager NM = NetworkManager.instance;
        if (NM == null)
            return;
        PhotonManager PM = PhotonManager.instance;
        if(!PM.IsConnected())
        {
            Reconnect();
        }else if(!PM.IsConnectedAndReady() && !PhotonManager.isPrivateMatch)
        {
            WaitToConnectionReady();
        }else
        {
            InitMatch();
        }
    }

    IEnumerator ReinitializeNetwork()
    {
        yield return new WaitForSeconds(3f);
        PhotonManager ph = PhotonManager.instance;
        if(ph == null)
        {
            ph = (PhotonManager)Instantiate(Resources.Load("Networking/PhotonManager"));
            ph.Init();
        }
        yield return new WaitForSeconds(3f);
        NetworkStart();
    }
    #endregion
    #region IA
    //Convertimos la partida a una partida hardbot.
    void ConfigureBot()
    {
        CambiarABotInGame();
    }

    /// <summary>
    /// The mid-match version of CambiarABot: it leaves the room and lobby the same way, but skips
    /// the coin flip and has the bot prepare its next hand at once.
    /// </summary>
    void CambiarABotInGame()
    {
        
        NetworkManager NM = NetworkManager.instance;
        NM.LeaveRoom();
        NM.LeaveLobby();
        NM.JoinLobby();
        remotePlayer.StartBot();
        isOnlineGame = false;

        remotePlayer.PrepareNextHandToPlay();
    }

    // Executed when the Network manager detects someone has disconnected
    // If we are at the beggining of the match, we force a re-search
    // If we are playing, we change to a bot UI for the rival
    public void ExecuteOpponnentLeft()
    {
        if(gameEnded)   
            return;

        if(!gameStarted)
        {
            SetHasHandShakeFailed();
        }else
        {
            ConfigureBot();
        }
    }

    /// <summary>
    /// True after a quit or an AFK loss, read by analytics and the final screens.
    /// </summary>
    public bool playerHasLeft()
    {
        return abandonado > 0;
    }

    // Executed when the Network Manager detects that the local disconnected.
    // If we are at the beggining, it goes back home
    // If we are playing, we got to Home
    public void ExecuteLocalPlayerDisconnect()
    {
        if(!isOnlineGame || gameEnded)
            return;
        if(!gameStarted)
        {
            GoBackScene();
        }else
        {
            // The disconnect counts as a 0-1 loss and goes straight to the final screen flow,
            // which stores the result.
            gameEnded = true;
            userPlayer.score = 0;
            remotePlayer.score = 1;
            AnalyticsFTB.Event_Lost_For_Disconnect();
            ShowFinalScreen();
        }
    }
    #endregion
    #region GameFlow

    void Update()
    {
        // On Android, KeyCode.Escape is the back button. While searching it cancels the search and
        // goes home; during a match it opens the options back action.
        if (Input.GetKeyDown(KeyCode.Escape) && CanProcessBackButton())
        {
            if(netUIManager.cancelLookingForOpponentButton.activeInHierarchy)
            {
                GoBackScene();
            }else if(gameStarted)
            {
                OptionsManager.instance.BotonBack();
            }
        }
    }

    /// <summary>
    /// A hook for subclasses to block back-button handling.
    /// </summary>
    protected virtual bool CanProcessBackButton()
    {
        return true;
    }

    /// <summary>
    /// The time to wait alone in a room before a bot takes over: 5 s for newer players (same test
    /// as CardsComun), 10 s otherwise, and 20 s in tournaments.
    /// </summary>
    private float MaxTimeToWait()
    {
        if (!PhotonManager.IsTournamentMatch())
        {
            if((PlayerPrefs.GetInt("partidasTerminadas") < 7 || User.instance.NoComunesCount() < 6)){
                return 5f;
            }else{
                return maxTimeMatchmaking;
            }
        }else{
            return maxTimeMatchmakingOnTournament;
        }
        
    }

    /// <summary>
    /// Leaves the room, rejoins the lobby, starts the bot, and then flips the coin locally because
    /// no remote side will send a flip event.
    /// </summary>
    private void CambiarABot()
    {
        NetworkManager NM = NetworkManager.instance;
        NM.LeaveRoom();
        NM.LeaveLobby();
        NM.JoinLobby();
        remotePlayer.StartBot();
        FlipInitialCoin();
        isOnlineGame = false;
    }

    /// <summary>
    /// Runs once. It fills the rival's data from the room, hides the room from further matchmaking,
    /// and blocks cancelling. FinishHandshake then checks readiness 2.5 s later.
    /// </summary>
    public void StartHandShake()
    {
        if(handShakeStarted)
            return;
        NetworkManager NM = NetworkManager.instance;
        NM.FillRemotePlayerInfo(remotePlayer);
        NM.HideRoom();
        netUIManager.DisableCancelLookingForOpponentButton();
        handShakeStarted = true;
        Invoke("FinishHandshake", 2.5f);
    }

    private void SetHasHandShakeFailed()
    {

        Debug.Log("Handshake failed - Restarting game (going home)");
        RestartGame();
    }

    private void FinishHandshake()
    {
        NetworkManager NM = NetworkManager.instance;

        if (NM == null)
        {
            Debug.Log(" ------------------- NETMANAGER NULL");
        }

        if (!NM.IsReadyToStartMatch())
        {
            Debug.Log(" ------------------- NO IsReadyToStartMatch");
        }

        // Once ready, the side where IsRemotePlayer is false flips the coin and sends the result.
        // The other side waits 5.5 s for that event, then CheckCoinFailed sends both users home if
        // the event never came.
        if(NM != null && NM.IsReadyToStartMatch())
        {
            Debug.Log("HandShake ended successfully");
            if(NM.IsRemotePlayer())
            {
                Invoke("CheckCoinFailed", 5.5f);
            }else
            {
                FlipInitialCoin();
            }
        }else
        {

            Debug.Log(" ------------------- HandShake ended FAILED -------------------");

            SetHasHandShakeFailed();
        }
    }

    private void CheckCoinFailed()
    {
        if(!coinWasFlipped)
        {
            Debug.Log(" ------------------- CheckCoinFailed !! -------------------");

            SetHasHandShakeFailed();
        }
    }

    /// <summary>
    /// The order matters: the rule must be decided and applied, so bonus cells exist before
    /// GetRuleInfo reads them. CheckWhoStart then sends turn, rule and rule data in one event.
    /// </summary>
    protected virtual void FlipInitialCoin()
    {
        DecideRules();
        ApplyRules();
        ConfigureInitialTurn();
        CheckWhoStart();
    }

    /// <summary>
    /// The tutorial scene and tournament matches play without special rules; every other match uses
    /// BONUS_MATCH.
    /// </summary>
    private void DecideRules()
    {
        if(SceneManager.GetActiveScene().name == "Tutorial" || PhotonManager.isTournamentMatch)
        {
            specialRule = SpecialRule.NONE;
            return;
        }
        specialRule = SpecialRule.BONUS_MATCH;
    }

    /// <summary>
    /// The received turn is from the sender's view and is inverted: a remote value of 1 (the sender
    /// starts) becomes -1 here (the rival starts).
    /// </summary>
    public void SetInitialTurnFromRemote(int turn)
    {
        ConfigureInitialTurn();
        SetFirstUserTurn(turn);
    }

    /// <summary>
    /// Receives the flipping side's rule as its enum number and applies it with that side's rule
    /// data, so both boards get the same bonus cells.
    /// </summary>
    public void SetSpecialRules(int remoteRules, string additionalData)
    {
        specialRule = (SpecialRule) remoteRules;
        ApplyRules(additionalData);
    }

    /// <summary>
    /// NONE and any rule not listed leave the turn time and board unchanged. additionalData is null
    /// on the flipping side and the received rule data on the other.
    /// </summary>
    private void ApplyRules(string additionalData = null)
    {
        switch(specialRule)
        {
            case SpecialRule.FAST_MATCH:
                turnTime = Config.specialMatchConfig.fastMatchTurnTime;
                break;
            case SpecialRule.BLOCK_MATCH:
                board.celdasReglasEspeciales.SetupBlockMatch(additionalData);
                break;
            case SpecialRule.BONUS_MATCH:
                board.celdasReglasEspeciales.SetupBonusMatch(additionalData);
                break;
        }
    }

    /// <summary>
    /// Cancelling CheckCoinFailed and setting coinWasFlipped marks the start as successful. Private
    /// matches showed the VS screen in InitMatch, so only public matches show it here, 2.5 s later.
    /// </summary>
    private void ConfigureInitialTurn()
    {
        CancelInvoke("CheckCoinFailed");
        coinWasFlipped = true;
        netUIManager.Playing();
        if(!PhotonManager.isPrivateMatch)
            Invoke("ConfigureVSOverlayAndHeader",2.5f);
    }

    private void ConfigureVSOverlayAndHeader()
    {
        vsUIManager.Show(userPlayer, remotePlayer);
        headerManager.SetHeaderInfo(userPlayer, remotePlayer);
    }

    private void CheckWhoStart()
    {
        // Selecciona aleatoriamente si le pasa al jugador o a la IA.
        if(Random.value <= 0.5f)
        {
            // Random.value lies in [0, 1], so a roll of 0.5 or less gives the rival the first
            // turn.
            turn = -1;
            empiezaPrimero = false;
        }else
        {
            turn = 1;
            empiezaPrimero = true;
        }
        NetworkManager.instance.SendFlippedCoinEv(turn, (int)specialRule, GetRuleInfo());
    }

    private string GetRuleInfo()
    {
        if(specialRule == SpecialRule.BONUS_MATCH)
        {
            return board.celdasReglasEspeciales.GetBonusCellInfo();
        }
        return string.Empty;
    }


	//flipcoin, empieza la partida
	public void FinishVSOverlay () {
        // Entry point once the VS overlay finishes; the coin shows only after the turn is known.
        StartCoroutine(ShowCoinAndHeader());
    }

    private IEnumerator ShowCoinAndHeader()
    {
        yield return new WaitForSeconds(0.25f);
        // If no turn value arrives within 20 s, NetworkError switches to a bot. The timeout is
        // cancelled as soon as turn becomes non-zero.
        Invoke("NetworkError", maxTimeMatchmakingOnTournament);

        yield return new WaitUntil(() => turn != 0);

        CancelInvoke("NetworkError");

        ShowCoin();
    }

    /// <summary>
    /// The coin animator is set to the turn sign. ProcessAndStartMatch runs 7 s later, after the
    /// flip animation.
    /// </summary>
    private void ShowCoin()
    {
        moneda_Pref.valor = turn;
        CtrlMoneda.instance.animator.SetInteger("IsLila", turn);
        monedaAnimator.enabled = true;
        moneda_Pref.valor = turn;
        headerManager.ActiveHeader();
        Invoke("ProcessAndStartMatch", 7);
    }

    /// <summary>
    /// Starts the first turn's timer and sets gameStarted. From here on, an opponent leaving means
    /// a bot takeover instead of a restart.
    /// </summary>
    private void ProcessAndStartMatch()
    {
        board.SetInitialBorder(turn == 1);
		turnTimeStartedAt = Time.time;
	    gameStarted = true;

		Vector3 BoardPosition = new Vector3(177.76f, 307.18f, -580.41f);
        tablero.transform.DOMove(BoardPosition, 1.5f);
		
        InitializeMatch();		
	}
    
    // Literalmente es el reveves de la prueba al azar se hace aqui
	private void SetFirstUserTurn(int turn)
	{
		// The parameter shadows the static field, so the class name is needed to write the shared
		// turn.
		GameManager.turn = (turn) * (-1);	
	}

  

	// Instanciamos la moneda para la animacion del flip
	private void InstanciarMoneda()
	{
		CtrlMoneda moneda = Instantiate(moneda_Pref);
		moneda.valor = turn;
	}

    private void InitMatchCallback(JSONNode response)
    {
        // A failed status leaves backendMatchKey null, and the result is then stored without a
        // key.
        if (!Services.IsCorrectStatus(response["status"].AsInt))
            return;
        backendMatchKey = (string) response["key"];
    }

	//Esta funcion marca el comienzo del juego si se llega hasta aqui tanto los 2 players tienen la misma cara y las ruletas se han parado con lo que estan sincronizado los randoms para empezar.
	protected virtual void InitializeMatch()
	{
        // Registers the match with the regular or the tournament backend, each with a freshly
        // generated id, before the turn logic starts.
        if (!PhotonManager.isTournamentMatch)
        {
            Services DataS = Services.instance;
            DataS.InitializeMatch(GenerateMatchID(), remotePlayer.GetUserID(), InitMatchCallback);
        }else
        {
            ServicesTournament TS = ServicesTournament.GetInstance();
            TS.StartMatch(GenerateMatchID(), remotePlayer.GetUserID(), InitMatchCallback);
        }
        SetupColoresToken();
        board.PlayPendingCards();
        LogInitialEvents();
        CheckLocalUserTurn();
        // CheckLocalUserTurn starts the timers and bot play for whichever side holds the first
        // turn.
        CheckBotTurn();  
    }

    // Loggea el tablero y la partida iniciada
    private void LogInitialEvents()
    {
        User user = User.instance;
        AnalyticsFTB.Log_Board();
        AnalyticsFTB.Event_Begin_Game(user.league, user.stars, user.coins, user.collection.Count, (int) specialRule);
        AnalyticsFTB.First_game_Began();
    }

    /// <summary>
    /// Can go negative once the turn is over. For a start at 100 s with a 20 s turn, at 125 s it
    /// returns -5.
    /// </summary>
    public float GetRemainingTime()
    {
        return (turnTimeStartedAt + turnTime) - Time.time;
    }
    public float GetTrueRemainingTime()
    {
        return (turnTimeStartedAt + turnTime) - Time.time;
    }

    /// <summary>
    /// Clamped at 0. For a start at 100 s with a 20 s turn, at 110 s it returns 0.5.
    /// </summary>
    public float GetRemainingTimePercent()
    {
        if((turnTimeStartedAt + turnTime) > Time.time)
            return ((turnTimeStartedAt + turnTime) - Time.time) / turnTime;
        else
            return 0;
    }

	// Función que devuelve o no si es el turno del player o de la IA
	public bool IsPlayerTurn(Player p)
	{
		// Si la partida ya ha terminado no dejamos superponer
		if(gameEnded || !gameStarted)
			return false;
			
		// Negative turn means the rival moves and positive means the user. While turn is 0 during
		// a handover, neither player may act.
		if (turn < 0 && p.Equals(remotePlayer))
			return true;
			
		if (turn > 0 && p.Equals(userPlayer))
			return true;
		
		return false;
	}

    public void UpdateScoreAfterSkills()
    {
        StartCoroutine(UpdateScore(true, userPlayer.getScore().ToString()));
        StartCoroutine(UpdateScore(false,remotePlayer.getScore().ToString()));
    }
	
	/// <summary>
	/// Keeps turn at 0 while flip effects and score animations run, then gives the turn to the side
	/// opposite oldTurn.
	/// </summary>
	private IEnumerator PassTurn()
	{  	
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            userTimeBar.FinishTurn();
        }

        // After a flip the wait is 1.5 s, plus 1.5 s for each flip beyond the first (counting at
        // most three extra), plus 1.5 s. One flip waits 3 s; four or more wait 7.5 s.
        if (BoardManager.instance.flipped)
        {
            yield return new WaitForSeconds(1.5f);
            
            if(lastHomeScore != userPlayer.getScore())
            {
                StartCoroutine(UpdateScore(true, userPlayer.getScore().ToString()));
                lastHomeScore = userPlayer.getScore();
            }
            if(lastRivalScore != remotePlayer.getScore())
            {
                StartCoroutine(UpdateScore(false, remotePlayer.getScore().ToString()));
                lastRivalScore = remotePlayer.getScore();
            }
            if (BoardManager.instance.numFlips > 1)
                yield return new WaitForSeconds(1.5f);
            if (BoardManager.instance.numFlips > 2)
                yield return new WaitForSeconds(1.5f);
            if (BoardManager.instance.numFlips > 3)
                yield return new WaitForSeconds(1.5f);

            yield return new WaitForSeconds(1.5f);
            GameManager.turn = oldTurn * -1;
            BoardManager.instance.ChangeBoardTurnBorder();
		}
        else
        {
            // Without a flip, both labels refresh unconditionally, post-flip skills run, and the
            // handover waits a fixed 2 s.
            StartCoroutine(UpdateScore(true, userPlayer.getScore().ToString()));
            StartCoroutine(UpdateScore(false , remotePlayer.getScore().ToString()));
            BoardManager.instance.UseSkillsPostFlip();
            yield return new WaitForSeconds(2f);
            turn = oldTurn * -1;
            BoardManager.instance.ChangeBoardTurnBorder();

        }
		
		turnTimeStartedAt = Time.time;

        // An AFK loss is stored here; the remaining turn setup below still runs after it.
        if (userPlayer.afkPlayCounter > maxAfkTurns)
        {
            gameEnded = true;
            userPlayer.score = 0;

            win = MATCH_LOST;
            abandonado = HAS_LEFT_BY_AFK;
            StartCoroutine(ShowDefeatScreenRoutine(true));
            StoreMatchResult();
        }


        // Turn-start skills run before timers and bot play start for the new turn holder.
        BoardManager.instance.UseSkillsTurnStart();
        CheckLocalUserTurn();
        CheckBotTurn();
	}

	public void EndTurn()
	{
        // A second EndTurn during a handover does not overwrite oldTurn with 0, so the turn still
        // passes correctly.
        if(turn != 0)
    		oldTurn = turn;
		turn = 0;

        StartCoroutine(PassTurn());

    }

    protected virtual void CheckBotTurn()
    {
        if(remotePlayer.IsBot () && IsPlayerTurn(remotePlayer))
        {
           return;
        }
    }

    /// <summary>
    /// On the rival's turn, or after the end, the user's AFK timer and time bar stop. A bot rival
    /// then plays via coroutine, and a human rival's turn is timed. On the user's turn, the rival's
    /// bar stops and AFK auto-play is scheduled.
    /// </summary>
    protected virtual void CheckLocalUserTurn()
    {
        if (IsPlayerTurn(remotePlayer) || gameEnded)
        {
            // Remove 'AFK' counter if trigger was set
            CancelInvoke("ExecuteUsePlayerAFK");

            userTimeBar.FinishTurn();

            if (IsPlayerTurn(remotePlayer) && !gameEnded)
            {
                if (remotePlayer.playAsBot)
                {
                    // Trigger Play By Bot
                    StartCoroutine(RemotePlayerPlayCard());
                }else
                {
                    rivalTimeBar = userTimeBar;
                    rivalTimeBar.StartTurn(turnTime);
                }
    				
            }
        }
	else{
            rivalTimeBar.FinishTurn();
            // Trigger player AFK
            Invoke ("ExecuteUsePlayerAFK", turnTime + MIN_TIME_TO_PLAY_AFK_USER_TURN);

            userTimeBar.StartTurn(turnTime);
        }
    }

    /// <summary>
    /// The bot waits 1 s before playing. On an overtime board that is still empty, it waits 5 s
    /// more. It checks gameEnded again after the wait because the match can end meanwhile.
    /// </summary>
    private IEnumerator RemotePlayerPlayCard()
    {
        if(board.IsBoardEmpty() && isDrawOvertime)
            yield return new WaitForSeconds(5f);
        yield return new WaitForSeconds(1f);
        if (!gameEnded)
            remotePlayer.PrepareNextHandToPlay();
    }

    /// <summary>
    /// Plays a card for the user when the turn timer expires unanswered.
    /// </summary>
    private void ExecuteUsePlayerAFK()
    {
        userPlayer.PlayAFK();
    }

	/// <summary>
	/// A user quit is stored as a 0-1 loss, left by user action.
	/// </summary>
	public void QuitMatch()
	{
        gameEnded = true;
        userPlayer.score = 0;
        remotePlayer.score = 1;
        win = MATCH_LOST;
        abandonado = HAS_LEFT_BY_USER_ACTION;
        // The defeat screen coroutine and the result upload start together; the screen shows after
        // its own 2.5 s delay.
        StartCoroutine(ShowDefeatScreenRoutine (true));
        StoreMatchResult();
        AnalyticsFTB.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, 0, 0, 0, "Abandoned");
	}

    /// <summary>
    /// The card id is recorded before the event is sent, so it reaches matchStats even if sending
    /// fails.
    /// </summary>
    public virtual void PlayCard(CardUI card, Cell cell)
    {
        this.cartasJugadas.Add(card.getCardData().Id);
        NetworkManager.instance.SendCardPlayedEv(card, cell);
    }

	/// <summary>
	/// One overload takes the card's four side values and a shiny flag; the other takes them as one
	/// raw string. Both forward to remotePlayer.
	/// </summary>
	public void RemotelyPlayCard(int cardID, int cellI, int cellJ, int top, int left, int bottom , int right, bool shiny)
	{
		remotePlayer.PlayRemotely(cardID, cellI, cellJ, top, left, bottom, right, shiny);
    }

    public void RemotelyPlayCard(int cardID, int cellI, int cellJ, string rawDataString)
    {
        remotePlayer.PlayRemotely(cardID, cellI, cellJ, rawDataString);
    }

    /// <summary>
    /// The 1 s delay lets the flip animation play before the label changes.
    /// </summary>
    private IEnumerator UpdateScore(bool isPlayer, string score)
    {
        yield return new WaitForSeconds(1f);
        if (isPlayer)
        {
            userScore.SetText(score);
        }else
        {
            rivalScore.SetText(score);
        }
    }

    public void UpdateMatchStats(bool doubleFlip, bool tripleFlip)
    {
        // Counts double and triple flips only on the user's turn, so the rival's combos and
        // handovers (turn 0) are ignored.
        if(!IsPlayerTurn(userPlayer))
            return;
        if(doubleFlip)
            matchStats.doubleFlips++;
        if(tripleFlip)
            matchStats.tripleFlips++;
    }

    public virtual void PlayPlayAnimations(int flips, int rarity = 1)
    {
        playsAnimationManager.PlayAnimation(flips, rarity);
        // The flip sound plays 1.5 s after the animation starts, and only when at least one card
        // was flipped.
        if(flips > 0)
            StartCoroutine(PlayTokenFlippedSound());
    }

    public void PlayCardMovementSound()
    {
        sound.PlayFx("Movement");
    }

    public IEnumerator PlayCardPlayedSound()
    {
        yield return new WaitForSeconds(0.4f);
        sound.PlayFx("CardDrop");
    }

    protected IEnumerator PlayTokenFlippedSound()
    {
        yield return new WaitForSeconds(1.5f);
        sound.PlayFx("AfterFlip");
    }



    public void DisplayScreenAllowAccessTournament()
    {
        GameObject congratulations = Instantiate(congratulationsPrefab);
        // The overlay is parented under the object named CanvasOverlay, found by name at call
        // time.
        congratulations.transform.SetParent(GameObject.Find ("CanvasOverlay").transform,false);
        User.instance.ResetPreviousDivision();
    }

    /// <summary>
    /// Leaves the room and returns home. Tournaments reload tournament data behind a spinner, while
    /// other matches clear the rival picture and pause the network message queue.
    /// </summary>
    public virtual void RestartGame()
    {
        NetworkManager.instance.LeaveRoom();
        if(PhotonManager.IsTournamentMatch())
        {
            ServicesTournament.GetInstance().GetTournamentData();            
            UIOverlayManager.CreateTimedSpinner(0f);
        }else
        {
            ClearFacebookPictureRival();
            PhotonNetwork.isMessageQueueRunning = false;
        }
   		    instance.canvasOverlay.gameObject.SetActive (false);
		SceneLoadingManager.instance.LoadHomeAsync();
    }

    void StoreMatchResult()
    {
		Services DS = Services.instance;
        // If the session is restored later, OnRestoreSession stores the same result again with the
        // stats already collected.
        DS.AddObserver(Services.Events.RestoreSession, OnRestoreSession);
        matchStats.localScore = userPlayer.getScore();
        matchStats.awayScore = remotePlayer.getScore();
        matchStats.cards_played = cartasJugadas;

        // Regular and friend matches go to the main backend with the rival id. Tournaments mark
        // the final round and send a newly generated match id.
        if(!PhotonManager.isTournamentMatch)
        {
            matchStats.isFriend = PhotonManager.isPrivateMatch;
            DS.storeMatchResult(matchStats, remotePlayer.GetUserID(), backendMatchKey, abandonado);
        }
        else
        {
            matchStats.isTorneo = true;
            matchStats.isUltimaRondaTorneo = (Tournament.round == TournamentRound.final);
            ServicesTournament TS = ServicesTournament.GetInstance();
            TS.EndMatch(matchStats, GenerateMatchID(), backendMatchKey, abandonado);
        }

        AdsServices.GetUserActiveADS();
    }

    void OnRestoreSession()
    {
        StoreMatchResult();
    }

    /// <summary>
    /// It compares the two scores: 5 against 4 gives MATCH_WIN (1), 4 against 5 gives MATCH_LOST
    /// (2), and equal scores give MATCH_DRAW (0).
    /// </summary>
    int GetResult()
    {
        if (userPlayer.getScore() > remotePlayer.getScore())
        {
            return MATCH_WIN;
        }else if(userPlayer.getScore() < remotePlayer.getScore())
        {
            return MATCH_LOST;
        }else
        {
            return MATCH_DRAW;
        }
    }

    string GenerateMatchID()
    {
        // The id is user id, rival id and Unix seconds joined by dashes. User 42 against a bot at
        // 1000 s gives "42-0-1000" before encryption.
        string matchID = "" + User.instance.id + "-" + remotePlayer.GetUserID();
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int currUnixTime = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
        matchID = matchID + "-" + currUnixTime;

        return CryptManager.instance.Encrypt(matchID);
    }

    /// <summary>
    /// Scores are refreshed again inside the coroutine, after pending post-flip effects finish.
    /// </summary>
    public virtual void ShowFinalScreen()
    {
        UpdateScoreAfterSkills();
        StartCoroutine(ShowFinalScreenCoroutine());
    }

    IEnumerator ShowFinalScreenCoroutine()
    {
        UpdateScoreAfterSkills();
        // Waits until the board's post-flip effects are done, so the result uses final scores.
        yield return new WaitUntil(() => !BoardManager.instance.postFlipWait);
        UpdateScoreAfterSkills();

        //añadimos las partidas terminadas
        int partidasTerminadas = PlayerPrefs.GetInt ("partidasTerminadas");
        partidasTerminadas++;
        PlayerPrefs.SetInt ("partidasTerminadas", partidasTerminadas);

        // The match is marked ended first; the overtime branch below is the only path that clears
        // the flag again.
        gameEnded = true;
        win = GetResult();
        if (win == MATCH_WIN){
            if(empiezaPrimero)
                AnalyticsFTB.Event_Game_Won_Begin_First();
        }else if(win == MATCH_LOST){
            if(remotePlayer.playAsBot && !empiezaPrimero)
                AnalyticsFTB.Event_Game_Won_Begin_First();
            if(empiezaPrimero)
                AnalyticsFTB.Event_Game_Lost_Begin_First();
        }
        else if (win == MATCH_DRAW && isDrawOvertime == false && Config.overTimeActive)
        {
            // The first draw, with overtime enabled, does not end the match. It halves the turn
            // time, clears the board and shows the overtime panel, and skips storing a result.
            esperaTurno = true;
            LightManager.instance.ResetLight();
            gameEnded = false;
            isDrawOvertime = true;
            turnTime = turnTime / 2f;
            board.ClearBoardForOvertime();
            ShowOvertimePanel();
        }

        if (gameEnded == true)
        {
            StoreMatchResult();
        }
    }


    #region logica tiempo Extra

    // Metodo para mostrar el header del tiempo extra 
    void ShowOvertimePanel()
    {
        // Runs show and hide in parallel. The storm starts at 3 s, the header and panel fade in
        // from 5 s, the panel fades out at 8 s, and at 10 s it closes and the turn timer restarts.
        if (headerOvertime == null)
            return;
        StartCoroutine(ShowOvertimePanelRoutine());
        StartCoroutine(HideOvertimePanelRoutine());
    }

    IEnumerator ShowOvertimePanelRoutine ()
    {
        yield return new WaitForSeconds(3f);
        sound.PlayFx ("TormentaArena");
        tormentaArena.SetActive(true);
        yield return new WaitForSeconds(2f);
        headerOvertime.SetActive(true);
        overtimePanel.SetActive(true);
        headerOvertime.GetComponent<CanvasGroup>().DOFade(1, 2);
        overtimePanel.GetComponent<CanvasGroup>().DOFade(1, 2);
    }

    IEnumerator HideOvertimePanelRoutine()
    {
        yield return new WaitForSeconds(8f);
        overtimePanel.GetComponent<CanvasGroup>().DOFade(0, 1);
        yield return new WaitForSeconds(2f);
        overtimePanel.SetActive(false);
        // The turn timer restarts when the panel closes, so the panel's time is not taken from the
        // first overtime turn.
        turnTimeStartedAt = Time.time;
        yield return new WaitForSeconds(1f);
        tormentaArena.SetActive(false);
    }

    // Metodo para ocultar en ultimo caso el header de tiempo exta 
    public void HeaderOvertimePanel()
    {
        // Hides the overtime header left visible after the panel closes.
        if (headerOvertime == null)
            return;
        headerOvertime.SetActive(false);
    }

    #endregion

    public void ShowFinalScreenUI( int gemsReward = 0, int cardExp = 0)
    {
        // Ocultar header de overtime
        HeaderOvertimePanel();
        // Forzar el ultimo Log para que no se loggee dos veces.
        // This is added because its reached from two places, Exit without Score / EndTakeCards
        if(abandonado > 0)
            return;
        // Hides the options button so the match can no longer be left from the header.
        gameEnded = true;
        HeaderInfoManager.instance.optionsBtn.SetActive(false);

        // Tick daily rewards missions
        DailyRewardsManager drm = User.instance.dailyRewardsData;
        // Daily missions progress from the stats gathered during the match.
        drm.ProgressMissions(matchStats);

        // Show the end screen (yeah, duh!)
        if (win == MATCH_WIN){
            StartCoroutine(ShowWinScreenRoutine(cardExp, gemsReward));
            AnalyticsFTB.Log_You_win();
        }else if(win == MATCH_LOST){
            StartCoroutine(ShowDefeatScreenRoutine(false));
            AnalyticsFTB.Log_You_lose();
        }else if(win == MATCH_DRAW){
            StartCoroutine(ShowDrawScreenRoutine(cardExp, gemsReward));
        }
		if (conAmigo) {
			// Friend-match coins are logged as the draw coins plus coinsFlip per point: a score of
			// 4 gives coinsDraw + 4 * coinsFlip.
			AnalyticsFTB.Finish_Game_Friend(User.instance.league, Config.coinsDraw + userPlayer.score * Config.coinsFlip, 0, 0);
		}

        int gems = 0;

        // Log the match stats
        if (cardExp == 0)
        {
            // Finish analytics are logged only when card experience was awarded.
            gems = 0;
        }
        else
        {
            if (win == MATCH_DRAW)
            {
                AnalyticsFTB.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, userPlayer.score * Config.coinsFlip, 0, gems, "NotAbandoned");
            }
            else if (win == MATCH_WIN)
            {
                AnalyticsFTB.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, userPlayer.score * Config.coinsFlip, 0, gems,"NotAbandoned");
            }
            else if (!playerHasLeft())
            {
                AnalyticsFTB.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, userPlayer.score * Config.coinsFlip, 0, gems,"NotAbandoned");
            }
            else
            {
                AnalyticsFTB.Event_Finish_Game(userPlayer.score, remotePlayer.score, User.instance.league, userPlayer.score * Config.coinsFlip, 0, gems,"Abandoned");
            }
            AnalyticsFTB.First_game_Finished();
        }
    }

    IEnumerator ShowFinalScreenLegend(bool disconnection, int gems = 0, int cardExp = 0)
    {
        yield return new WaitForSeconds(3f);
        User user = User.instance;
        CtrlFinPartida.LoadLegend(win, userPlayer.score, user.legendRank - user.previousLegendRank, disconnection, OverlayPosition, gems, cardExp);

        if (win == MATCH_DRAW)
        {
            sound.PlayFx("FinalEmpate");
        }

        if (rangoInicial > 0)
        {
            AnalyticsFTB.Event_Begin_Legend_Division(0, 0, 0, 0, user.collection.Count, 0); 
        }

        if (playerHasLeft())
        {
            AnalyticsFTB.Event_Abandoned_Game();        
        }
    }

    protected virtual IEnumerator ShowWinScreenRoutine( int cardExp, int gems)
    {
        // Two persisted win counters are bumped; partidosGanados also drives the victory report
        // and the second-win event.
        int ganadas = PlayerPrefs.GetInt ("ganadas");
        ganadas++;
        PlayerPrefs.SetInt ("ganadas", ganadas);

        partidosGanados = PlayerPrefs.GetInt("partidosGanados");
        partidosGanados ++;
        PlayerPrefs.SetInt("partidosGanados", partidosGanados);

        GPGServices.SendVictories(partidosGanados);

        NotifyEvensOnWinGame(partidosGanados);

        // A flip that decided the match gets 5.5 s to animate before the screen, instead of 2.5 s.
        if (BoardManager.instance.flipped)
        {
            yield return new WaitForSeconds (5.5f);
        } else
        {
            yield return new WaitForSeconds (2.5f);
        }
        gameObject.GetComponent<DoubleCoin>().AñadirProbabilidad2x(2);

	   blurCamera.enabled = true;
       if ( PhotonManager.isPrivateMatch)
       {
           CtrlFinPartida.LoadNormal(MATCH_WIN, userPlayer.score, false, OverlayPosition, gems, cardExp, DivisionChange.Remain);
       }
       else if(PhotonManager.isTournamentMatch)
       {
           CtrlFinPartida.LoadWin(MATCH_WIN, userPlayer.score, false, OverlayPosition, gems, cardExp, DivisionChange.Remain);
       }
       else
        {
            // Shows a promotion when one more star exceeds the league's star count. With 3 stars
            // needed and 3 held, 4 > 3 promotes.
            if(User.instance.stars + 1 > DivisionData.GetNumStarsInLeague(User.instance.league))
            {
                AnalyticsFTB.Log_Division_up();
               CtrlFinPartida.LoadWin(MATCH_WIN, userPlayer.score, false, OverlayPosition, gems, cardExp, DivisionChange.Promotion);
           }
           else
           {
               CtrlFinPartida.LoadWin(MATCH_WIN, userPlayer.score, false, OverlayPosition, gems, cardExp, DivisionChange.Remain);
           }
       }
    }

    void NotifyEvensOnWinGame(int quantity)
    {
        if(quantity != AMOUNT_WIN_GAMES_TO_NOTIFY_EVENT)
            return;
        AppsFlyerFTB.WinFirstTwoGames();
    }

    protected virtual IEnumerator ShowDefeatScreenRoutine (bool playerLeft)
    {
        // A quit or AFK loss, or a turn without flips, waits 2.5 s; a loss decided by a flip waits
        // 5.5 s.
        if(playerLeft || !BoardManager.instance.flipped)
        {
            yield return new WaitForSeconds (2.5f);
        } else
        {
            yield return new WaitForSeconds (5.5f);
        }

        blurCamera.enabled = true;
        if (PhotonManager.isPrivateMatch)
        {
            CtrlFinPartida.LoadNormal(MATCH_LOST, userPlayer.score, playerLeft, OverlayPosition, 0, 0, DivisionChange.Remain);
        }
        else if (PhotonManager.isTournamentMatch)
        {
            CtrlFinPartida.LoadNormal(MATCH_LOST, userPlayer.score, playerLeft, OverlayPosition, 0, 0, DivisionChange.Remain);
        }
        else
        {
            // In ranked matches, a loss with 0 stars shows a demotion; all other losses show the
            // division unchanged.
            if (User.instance.stars == 0)
            {
                CtrlFinPartida.LoadNormal(MATCH_LOST, userPlayer.score, playerLeft, OverlayPosition, 0, 0, DivisionChange.Demotion);
            }
            else
            {
                CtrlFinPartida.LoadNormal(MATCH_LOST, userPlayer.score, playerLeft, OverlayPosition, 0, 0, DivisionChange.Remain);
            }
        }

        if (playerHasLeft()) {
            AnalyticsFTB.Event_Abandoned_Game();        
        }
    }

    protected virtual IEnumerator ShowDrawScreenRoutine (int cardExp, int gems)
    {
	    if (BoardManager.instance.flipped)
	    {
	    	yield return new WaitForSeconds(5.5f);
		} else
		{
			yield return new WaitForSeconds(2.5f);
		}

		blurCamera.enabled = true;
        
        // Private draws show no gems or card experience; tournament and ranked draws pass them
        // through.
        if (PhotonManager.isPrivateMatch)
        {
            CtrlFinPartida.LoadNormal(MATCH_DRAW, userPlayer.score, false, OverlayPosition, 0, 0, DivisionChange.Remain);

        } else if(PhotonManager.isTournamentMatch)
        {
            CtrlFinPartida.LoadNormal(MATCH_DRAW, userPlayer.score, false, OverlayPosition, gems, cardExp, DivisionChange.Remain);
        }else
        {
            CtrlFinPartida.LoadNormal(MATCH_DRAW, userPlayer.score, false, OverlayPosition, gems, cardExp, DivisionChange.Remain);
        }
    }
    	
	// hace que al darle ala boton de atras salga de la aplicacion 
	public void OnApplicationQuit()
	{
        // Disconnects from the network on quit, when a NetworkManager exists.
        if (NetworkManager.instance != null)
            PhotonNetwork.Disconnect();
	}
	
	IEnumerator CargaEscenas(){

		async = SceneManager.LoadSceneAsync ("Home");
		async.allowSceneActivation = false;

		yield return async;

	}
    #endregion

    #region sonido
	public void ActivarSonidoMoneda(){

		sound.PlayFx("monedaRotatoria10",0.2f);

	}
    #endregion

    #region helpers
    protected void SetupColoresToken()
    {
    }

    public void GoBackScene()
    {
        FriendRequestManager.GetInstance().FinishRequest();
        ClearFacebookPictureRival();
        // A tournament match asks Home to open the arena once it loads.
        if(PhotonManager.isTournamentMatch)
            Home.LoadArenaWhenAtHome();
        // The message queue is paused before the scene change, so network events do not reach this
        // scene while it unloads.
        PhotonNetwork.isMessageQueueRunning = false;
        instance.canvasOverlay.gameObject.SetActive (false);
        SceneLoadingManager.instance.LoadHomeAsync();
    }

    void ClearFacebookPictureRival()
    {
        // No picture is removed when the rival has no Facebook id.
        if(remotePlayer.GetFacebookID() == string.Empty)
            return;
        FacebookFacade.instance.RemovePicture(remotePlayer.GetFacebookID());
    }

    public BoardManager GetBoardManager()
    {
        return board;
    }

    /// <summary>
    /// Subclasses for tutorial scenes override this and GetTutorialSequence.
    /// </summary>
    public virtual bool IsTutorial()
    {
        return false;
    }

    public virtual TutorialSequenceManager.TutorialSequences GetTutorialSequence()
    {
        return TutorialSequenceManager.TutorialSequences.NONE;
    }
    #endregion
}
