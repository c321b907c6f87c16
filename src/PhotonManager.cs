using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Matching and invitation handler class
/// </summary>
public class PhotonManager : MonoBehaviour
{
    /// <summary>
    /// Server events that must be handle to manipulate 
    /// boards and state data.
    /// </summary>
    public enum Events
    {
        LoadFriends,
        Connected,
        ConnectedAndReady,
        ConnectionError,
        RoomCreated,
        PlayerConnected,
        JoinedRoom,
        FailedJoinRoom
    }

    // Singleton class
    public static PhotonManager instance = null;
    public static bool isFriendsLoaded = false;

    public static bool isPrivateMatch = false;

    public static bool isTournamentMatch = false;

    public bool isInitialized = false;

    public PhotonManager()
    {
    }

    private void Awake()
    {
        // The object survives scene loads, so the connection and flags persist across menus and
        // the game scene; each Awake overwrites instance with the newest copy.
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    public void AddObserver(Events action, System.Action callback)
    {
        NetworkManager.instance.AddObserver(action, callback);
    }

    private void OnApplicationPause(bool pause)
    {
        if (NetworkManager.instance != null)
        {
            if (pause)
            {
                Debug.Log("!!!!! - paused");
            }
            else 
            {
                Debug.Log("!!!! Back from background");

                // Reconnecting is skipped inside the Game scene; elsewhere the client is set up
                // again and a three second spinner covers the reconnect.
                if (!(SceneManager.GetActiveScene().name.Equals("Game")))
                {
                    isInitialized = false;
                    Init();
                    UIOverlayManager.CreateTimedSpinner(3.0f);
                }
            }   
        }
    }

    private string GenerateAppID()
    {
        var services = Services.instance;
        // The game version string also separates players by environment, so builds with a
        // different version or entorno never meet on the server.
        return services.gameVersion + "_TRIBES_" + services.entorno;
    }

    /// <summary>
    /// Initializes multiplayer feature.
    /// Must be called once.
    /// </summary>
    public void Init()
    {
        // A user id of zero means no logged-in user yet, so nothing is initialized and
        // isInitialized stays false.
        if (User.instance.id == 0)
        {
            return;
        }
        isInitialized = true;
        Connect();
    }

    /// <summary>
    /// Sets up the publishing and connection configuration using 
    /// the values from the Services data
    /// </summary>
    private void SetupConfiguration()
    {
        // Assign the player properties "in bulk" to the local player Custom Properties.
        ExitGames.Client.Photon.Hashtable initialPlayerProps = new ExitGames.Client.Photon.Hashtable{
            { "league", User.instance.league },
            { "fbId", User.instance.idFB },
            { "name", User.instance.name },
            { "userId", User.instance.id.ToString() },
            { "pais", User.instance.pais },
            { "team", User.instance.GetFranchiseID() },
        };

        // Properties are set before connecting so other players can read league, country and team
        // as soon as this player joins a room.
        PhotonNetwork.player.customProperties = initialPlayerProps;

        // Need GameVersion string when trying to connect to server.
        PhotonNetwork.gameVersion = GenerateAppID();

        // Register features to server with specific userName

        if (User.instance.HasFacebook()) {
            // Players with Facebook are identified by their Facebook id, others by the numeric
            // user id as text; playerName then mirrors whichever was chosen.
            PhotonNetwork.player.userId = User.instance.idFB;
        }
        else
        {
            PhotonNetwork.player.userId = User.instance.id.ToString();
        }

        PhotonNetwork.playerName = PhotonNetwork.player.userId;

        PhotonNetwork.autoJoinLobby = true;
    }


    /// <summary>
    /// Puts client out of the current room you are in
    /// </summary>
    public void LeaveRoom()
    {
        NetworkManager.instance.LeaveRoom();
    }

    /// <summary>
    /// Sends a request for friend information given an array of ids.
    /// </summary>
    public void FindFriendsData(string[] ids)
    {
        // An empty id list sends no request and leaves isFriendsLoaded unchanged.
        if (ids.Length == 0)
        {
            return;
        }

        if (!IsConnectedAndReady())
        {
            // When not ready, this only starts a connection; the caller must ask again once
            // connected.
            Connect();
            return;
        }

        var requestSent = NetworkManager.instance.GetFriendsFacebook(ids);

        // Once a request has succeeded the flag stays true; a later failed request does not reset
        // it.
        if (!isFriendsLoaded)
        {
            isFriendsLoaded = requestSent;
        }

        return;
    }

    /// <summary>
    /// Creates a private match using a user identifier as the room name key.
    /// </summary>
    public bool CreatePrivateMatch(string friendID)
    {
        if (!IsConnectedAndReady())
        {
            return false;
        }

        isPrivateMatch = true;
        isTournamentMatch = false;
        // The room name is creator id, dash, friend id; JoinPrivateMatch builds the same name from
        // the other side, so both players must use their Facebook ids for the names to match.
        return NetworkManager.instance.CreatePrivateRoom(User.instance.idFB + "-" + friendID);
    }

    /// <summary>
    /// Join a private match using a user identifier as the room name key.
    /// </summary>
    public bool JoinPrivateMatch(string friendID)
    {
        var netManager = NetworkManager.instance;
        // The joining side did not create the room, and a failed join drops the pending JoinedRoom
        // observer so it cannot fire later.
        netManager.createdRoom = false;
        isPrivateMatch = true;
        isTournamentMatch = false;
        var joining = netManager.JoinPrivateRoom(friendID + "-" + User.instance.idFB);

        if (!joining)
        {
            netManager.CancelObserver(Events.JoinedRoom);
        }

        return joining;
    }

    /// <summary>
    /// Cancels the private match process
    /// </summary>
    public bool CancelPrivateMatch()
    {
        var netManager = NetworkManager.instance;
        Debug.Log("Canceling private match");
        isPrivateMatch = false;
        netManager.LeaveRoom();
        netManager.CancelObserver(Events.PlayerConnected);
        return true;
    }

    public static bool IsTournamentMatch()
    {
        return isTournamentMatch;
    }

    /// <summary>
    /// Starts tournament match for all players.
    /// </summary>
    public void StartTournamentMatch()
    {
        NetworkManager.instance.LeaveRoom();
        isTournamentMatch = true;
        isPrivateMatch = false;

        // Incoming messages are paused while the game scene loads so none are handled before the
        // scene exists; OnLevelWasLoaded resumes them.
        PhotonNetwork.isMessageQueueRunning = false;

        SceneLoadingManager.instance.LoadGameSceneAsync();
    }

    /// <summary>
    /// Cancels the tournament match for the local player
    /// </summary>
    public void CancelTournamentMatch()
    {
        isTournamentMatch = false;
        NetworkManager.instance.LeaveRoom();
    }

    /// <summary>
    /// Determines if the player is connected to a server.
    /// </summary>
    public bool IsConnectedAndReady()
    {
        var network = NetworkManager.instance;
        // Ready means connected and also sitting on the master server, where rooms can be created
        // or joined; being inside a room does not count.
        return network.IsConnectedAndReady() && network.IsOnMasterServer();
    }

    public bool IsConnected()
    {
        return NetworkManager.instance.IsConnected();
    }

    /// <summary>
    /// Connects to the servers.
    /// </summary>
    public void Connect()
    {
        SetupConfiguration();

        // Configuration is rebuilt on every connect, so user changes such as league or Facebook
        // link are sent each time, and the region is always US.
        PhotonNetwork.ConnectToRegion(CloudRegionCode.us, PhotonNetwork.gameVersion);
    }

    /// <summary>
    /// Closes the application
    /// </summary>
    public void ExitAppOnError()
    {
        Application.Quit();
    }

    public void OnDestroy()
    {
        if (NetworkManager.instance == null || !PhotonNetwork.connected)
        {
            return;
        }

        PhotonNetwork.Disconnect();
    }

    private void OnLevelWasLoaded()
    {
        PhotonNetwork.isMessageQueueRunning = true;
    }
}
