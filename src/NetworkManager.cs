/*
 * Wraps Photon PUN for matchmaking, room lifecycle and in-match messages between the two players.
 * Photon callbacks are turned into PhotonManager.Events and dispatched to one-shot callbacks
 * registered with AddObserver. Send methods pack moves, coin results, emojis and tile hovers into
 * byte-keyed Hashtables. OnEvent unpacks them with the same keys and forwards them to the
 * GameManager in gm or the board. The createdRoom flag records whether this client owns the room,
 * and IsRemotePlayer and HideRoom depend on it. The flag is set on creating a room and cleared on
 * joining or leaving one.
 */
using ExitGames.Client.Photon;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetworkManager : Photon.PunBehaviour {
    /// <summary>
    /// Rooms hold two players. A room counts as ready only when its player count equals this value.
    /// </summary>
    const byte MaxPlayers = 2;
    public int lastTurnPlayer;

    /// <summary>
    /// Event codes passed to RaiseEvent. Each one must match a case in OnEvent on the receiving
    /// client.
    /// </summary>
    public const byte EvTileClick = 1;
    public const byte EvFlipCoin = 2;
    public const byte EvChatMessage = 5;
    public const byte EvTileHover = 3;
    public const byte EvTileDisHover = 6;
    /// <summary>
    /// Incremented once for each remote card-play event received.
    /// </summary>
    public int evCount;

    public GameManager gm;

    public float timeStarted;
    public bool createdRoom = false;
    /// <summary>
    /// Set in Awake, so only the most recently awakened instance is reachable here.
    /// </summary>
    public static NetworkManager instance;

    /// <summary>
    /// Lists of pending callbacks keyed by event. The dictionary is created in Start, so
    /// AddObserver needs Start to have run first.
    /// </summary>
    private Dictionary<PhotonManager.Events,List<Action>> observer;

    protected internal string[] playerProps = new string[] { "rank" };
    protected internal string[] roomProps = new string[] { "skill" };

    public int turnNumber = 1;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
        // Restricts Photon's MonoBehaviour callback messages to this object only.
        PhotonNetwork.SendMonoMessageTargets = new HashSet<GameObject>();
        PhotonNetwork.SendMonoMessageTargets.Add(gameObject);
    }

	void Start(){
		Debug.Log("Network manager started");
        observer = new Dictionary<PhotonManager.Events, List<Action>>();
		// From here on, every event raised by another client reaches OnEvent.
		PhotonNetwork.OnEventCall += this.OnEvent;
	}

    public void AddObserver(PhotonManager.Events action, Action callback)
    {
        if (!observer.ContainsKey(action))
        {
            observer[action] = new List<Action>();
        }
        observer[action].Add(callback);
    }

    /// <summary>
    /// Loops through observers, removes the observer then executes the action
    /// </summary>
    /// <param name="eventFired"></param>
    void ProcessEvent(PhotonManager.Events eventFired)
    {
        if (observer.ContainsKey(eventFired))
        {
            // Iterates over a copy so callbacks can be removed from the real list inside the loop.
            // Each callback is removed before it is invoked, so one registration fires at most
            // once. A callback whose target compares equal to null is skipped and stays
            // registered.
            List<Action> observers = new List<Action>(observer[eventFired]);
            foreach (Action callback in observers)
            {
                if (callback != null && !callback.Target.Equals(null))
                {
                    observer[eventFired].Remove(callback);
                    callback.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Removes all registered observers for a given event name.
    /// </summary>
    /// <param name="action"></param>
    public void CancelObserver(PhotonManager.Events action)
    {
        if (!observer.ContainsKey(action)) { return; }
        observer[action].Clear();
    }

    public override void OnJoinedRoom() {
        base.OnJoinedRoom();

        Debug.Log(DateTime.Now.ToLongTimeString() + ": Joined room: " + createdRoom+ " # " + PhotonNetwork.room.name);

        ProcessEvent(PhotonManager.Events.JoinedRoom);

		// Stays in the room only when the Game scene is active or a friend match is being
		// requested or accepted. Otherwise the room is left at once.
		if(!IsOnGameScene() && !IsStartingAFriendMatch()){
			Debug.Log(DateTime.Now.ToLongTimeString() + ": We are on a room when we are outside of game");
			LeaveRoom();
		}
    }

    /// <summary>
    /// Checks if the user requested a match from friend list #1981
    /// this way we prevent to leave a valid room
    /// </summary>
	bool IsStartingAFriendMatch(){
        FriendRequestManager instance = FriendRequestManager.GetInstance();
        return instance.IsSendingARequest() || instance.IsAcceptingARequest();
	}

    bool IsOnGameScene()
    {
        return SceneLoadingManager.IsSceneActive("Game");
    }

    public override void OnJoinedLobby()
    {
        base.OnJoinedLobby();
        // Joining the lobby and reaching the master server both fire ConnectedAndReady, so its
        // observers run on whichever happens first.
        ProcessEvent(PhotonManager.Events.ConnectedAndReady);
    }

    public override void OnConnectedToPhoton()
    {
        base.OnConnectedToPhoton();
        ProcessEvent(PhotonManager.Events.Connected);
    }

    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();
        ProcessEvent(PhotonManager.Events.ConnectedAndReady);
    }

    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();
        ProcessEvent(PhotonManager.Events.ConnectionError);   
    }

    public override void OnCreatedRoom()
    {
        base.OnCreatedRoom();
        Debug.Log(DateTime.Now.ToLongTimeString() + ": Created room");
        createdRoom = true;
        ProcessEvent(PhotonManager.Events.RoomCreated);
    }

    public override void OnLeftRoom()
    {
        base.OnLeftRoom();
        Debug.Log(DateTime.Now.ToLongTimeString() + ": left room");
        createdRoom = false;
    }

    public override void OnLeftLobby()
    {
        base.OnLeftLobby();
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        Debug.Log("Player joined room");
        ProcessEvent(PhotonManager.Events.PlayerConnected);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Debug.Log(DateTime.Now.ToLongTimeString() + ": Random join failed");
        base.OnPhotonRandomJoinFailed(codeAndMsg);    
        ProcessEvent(PhotonManager.Events.FailedJoinRoom);
    }

    public void SendCardPlayedEv(CardUI card, Cell cell)
    {
        if (!PhotonNetwork.inRoom) { return; }

        Hashtable content = new Hashtable();
        // Keys 1 to 4 are read back by OnEvent in the EvTileClick case with the same keys and
        // casts. The fourth key carries the card's raw JSON with nivel and skill overwritten by
        // the current level and skill, as strings.
        content[(byte)1] = card.getCardData().Id;
        content[(byte)2] = cell.row;
        content[(byte)3] = cell.column;
        JSONNode data = JSON.Parse(card.getCardData().rawData.ToString());
        data["nivel"] = card.getCardData().level.ToString();
        data["skill"] = card.getCardData().skill.ToString();

        content[(byte)4] = data.ToString();

        // Sent reliably, so the opponent receives every move.
        PhotonNetwork.RaiseEvent(EvTileClick, content, true, null);
    }

    public void SendMessageEv(EmojiMenuController.Emojis emoji)
    {
        if (!PhotonNetwork.inRoom) { return; }
        PhotonNetwork.RaiseEvent(EvChatMessage, emoji, true, null);
    }

    public void SendFlippedCoinEv(int turn,  int rule, string additionalData)
    {
        if (!PhotonNetwork.inRoom) { return; }
        ExitGames.Client.Photon.Hashtable content = new ExitGames.Client.Photon.Hashtable();
        content[(byte)1] = turn;
        content[(byte)2] = rule;
        content[(byte)3] = additionalData;

        PhotonNetwork.RaiseEvent(EvFlipCoin, content, true, null);
    }

    public void SendTileHoverEv(int x, int y){
        if (!PhotonNetwork.inRoom) { return; }
        ExitGames.Client.Photon.Hashtable content = new ExitGames.Client.Photon.Hashtable();
        content[(byte)1] = x;
        content[(byte)2] = y;
        PhotonNetwork.RaiseEvent(EvTileHover, content, true, null);
    }

    public void SendTileDisHoverEv()
    {
        if (!PhotonNetwork.inRoom) { return ; }
        ExitGames.Client.Photon.Hashtable content = new ExitGames.Client.Photon.Hashtable();
        PhotonNetwork.RaiseEvent(EvTileDisHover, content, true, null);
    }

    void OnEvent(byte eventcode, object content, int senderid)
    {
		// Without a GameManager every incoming event is dropped, including chat and hover events.
		if (gm == null) {
			Debug.LogError(" !!! GM is null... this means that we aren't on the Game scene");
			return ;
		}
		switch (eventcode) {
		case EvTileClick:
			ExitGames.Client.Photon.Hashtable data = content as ExitGames.Client.Photon.Hashtable;
			if (data != null) {
				int cardId = (int)data [(byte)1];
				int row = (int)data [(byte)2];
				int column = (int)data [(byte)3];
				string rawData = (string)data [(byte)4];
                evCount++;
                // The row and column come straight from the sender's cell and are not checked
                // against the board here.
                gm.RemotelyPlayCard	(cardId, row, column, rawData);
			}
			break;
		case EvFlipCoin:
			ExitGames.Client.Photon.Hashtable coinResult = content as ExitGames.Client.Photon.Hashtable;
			if (coinResult != null) {
				int turnResult = (int)coinResult [(byte)1];
				int rule = (int)coinResult [(byte)2];
				string additionalData = (string)coinResult [(byte)3];

				// Special rules are applied before the initial turn is set from the sender's coin
				// result.
				gm.SetSpecialRules (rule, additionalData);
				gm.SetInitialTurnFromRemote (turnResult);

			}
			break;
		case EvChatMessage:
            if (EmojiMenuController.instance == null) { break; }
            EmojiMenuController.instance.ShowReceivedEmoji((EmojiMenuController.Emojis)content);
			break;
		case EvTileHover:
			ExitGames.Client.Photon.Hashtable hoverData = content as ExitGames.Client.Photon.Hashtable;
			if (hoverData != null) {
				int hoverX = (int)hoverData[(byte)1];
				int hoverY = (int)hoverData[(byte)2];
				var cellMatrix = BoardManager.instance.cellMatrix;
				// Hover coordinates are bounds-checked against the board matrix before indexing,
				// and out-of-range values are ignored.
				if (hoverX < 0 || hoverX >= cellMatrix.GetLength(0) || hoverY < 0 || hoverY >= cellMatrix.GetLength(1)) { break; }
				cellMatrix[hoverX, hoverY].SetSelected(null);
			}
			break;
        case EvTileDisHover:
            ExitGames.Client.Photon.Hashtable disHover = content as ExitGames.Client.Photon.Hashtable;
            if (disHover != null)
            {
                BoardManager.instance.DesactivaMarcosCeldas();
            }
            break;
		}
    }

    string GetRoomName()
    {
        // Joins the user's id with a random number from 0 to 999, padded to four digits. For
        // example, id 42 and a draw of 7 give "42-0007", and a tournament match gives
        // "Tournament-42-0007".
        string roomName = User.instance.id + "-" + UnityEngine.Random.Range(0, 1000).ToString("D4");
        if (PhotonManager.IsTournamentMatch())
        {
            roomName = "Tournament-" + roomName;
        }
        return roomName;
    }

    RoomOptions GetRoomOptions()
    {
        RoomOptions roomOptions = new RoomOptions() { isOpen = true, isVisible = true, maxPlayers = MaxPlayers };
        roomOptions.cleanupCacheOnLeave = true;
        // PlayerTtl is in milliseconds, so a player who drops keeps their place for 15 seconds.
        roomOptions.PlayerTtl = 15000;
        if (!PhotonManager.IsTournamentMatch())
        {
            roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "C0", User.instance.league } };
            // Properties listed for the lobby are what the SQL filters in GetRandomRoomFilter can
            // match. Normal rooms expose the league as C0, tournament rooms expose the round as C1
            // and the constant 1 as C2.
            roomOptions.customRoomPropertiesForLobby = new string[] { "C0" };
        }
        else
        {
            roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "C1", (int)Tournament.round }, { "C2", 1 } };
            roomOptions.customRoomPropertiesForLobby = new string[] { "C1", "C2" };
        }

        return roomOptions;
    }

    public bool CreateTurnbasedRoom()
    {
        string roomName = GetRoomName();
        RoomOptions roomOptions = GetRoomOptions();
        TypedLobby typedLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
        // Ownership is set before the request. OnCreatedRoom sets it again when the creation
        // succeeds.
        createdRoom = true;
        timeStarted = Time.time;
        return PhotonNetwork.CreateRoom(roomName, roomOptions, typedLobby);
    }

    string GetRandomRoomFilter(bool secondTry = false)
    {
        string filter;
        if (PhotonManager.IsTournamentMatch())
        {
            // For example, in round 3 the first try matches "C1 = 3 AND C2 = 1". A second try
            // drops the round and matches any tournament room.
            filter = "C1 = " + (int)Tournament.round + " AND C2 = 1";
            if (secondTry)
            {
                filter = "C2 = 1";
            }
        }
        else
        {
            filter = "C0 = " + User.instance.league;
            if (secondTry)
            {
                // The second try widens the league to a band. With league 5 and a division setting
                // of 2 it gives "C0 = 5 OR (C0 <= 7 AND C0 >= 3 )".
                filter = "C0 = " + User.instance.league + " OR (C0 <= " + (User.instance.league + Config.matchMakingDivision) + " AND C0 >= " + (User.instance.league - Config.matchMakingDivision) + " )";
            }
        }
        return filter;
    }
    
    public bool JoinRandomRoom(bool secondTry = false)
    {
        // Joining makes this client the remote player unless the flag is set again later.
        createdRoom = false;
        string filter = GetRandomRoomFilter(secondTry);
        TypedLobby typedLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
        // FillRoom prefers rooms that already have players, and the filter only applies within the
        // named SQL lobby.
        return PhotonNetwork.JoinRandomRoom(null, MaxPlayers, MatchmakingMode.FillRoom, typedLobby, filter);
    }

    public void FillRemotePlayerInfo(RemotePlayer remotePlayer)
    {
        if (PhotonNetwork.room == null) { return; }
        PhotonPlayer[] photonPlayers = PhotonNetwork.otherPlayers;
        foreach (PhotonPlayer player in photonPlayers)
        {
            // Skips this client's own entry. If several players are present, the values of the
            // last one remain.
            if (PhotonNetwork.player.ID == player.ID) { continue; }

            string username = null;
            // Falls back to the Photon player name when the custom "name" property is empty or
            // null.
            if ((string)player.customProperties["name"] != string.Empty && (string)player.customProperties["name"] != null)
            {
                username = (string)player.customProperties["name"];
            }
            else
            {
                username = player.name;
            }
            remotePlayer.SetUsername(username);
            remotePlayer.SetTeamID((int)player.customProperties["team"]);
            remotePlayer.SetDivision((int)player.customProperties["league"]);
            remotePlayer.SetFacebookID((string)player.allProperties["fbId"]);
            remotePlayer.SetUserID(player.customProperties["userId"].ToString());

        }
    }

    public bool GetFriendsFacebook(string[] friendArray)
    {
        return PhotonNetwork.FindFriends(friendArray);
    }

    public override void OnUpdatedFriendList()
    {
        if (PhotonNetwork.Friends == null) { return; }
        List<FriendInfo> fbFriends = PhotonNetwork.Friends;
        foreach (FriendInfo friend in fbFriends)
        {            
            // The status passed on is 0 for offline, 1 for online, and 2 for online and in a room.
            int status = 0;
            if (friend.IsOnline == true)
            {
                status = 1;
                if (friend.IsInRoom == true)
                {
                    status = 2;
                }
            }
            FacebookFacade.SetFriendStatus(friend.Name, status);
        }
        ProcessEvent(PhotonManager.Events.LoadFriends);
    }

    public void ResetStatus()
    {
        createdRoom = false;
        timeStarted = Time.time;
    }

    public void SetAsRoomOwner()
    {
        createdRoom = true;
    }

    public bool IsReadyToStartMatch()
    {
        return PhotonNetwork.room != null && PhotonNetwork.room.playerCount == MaxPlayers;
    }

    public bool IsAloneAtRoom()
    {
        return PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 1;
    }

    public bool IsOnAFullRoom()
    {
        // True only when the room holds more players than MaxPlayers.
        return PhotonNetwork.room != null && PhotonNetwork.room.playerCount > MaxPlayers;
    }

    public bool IsRemotePlayer()
    {
        // Read from the creation flag, not from the room itself.
        return !createdRoom;
    }

    public bool IsConnectedAndReady()
    {
        return PhotonNetwork.connectedAndReady;
    }

    public bool IsConnected()
    {
        return PhotonNetwork.connected;
    }

    public bool CreatePrivateRoom(string roomName)
    {
        // An invisible room cannot be found by random matchmaking. JoinOrCreateRoom joins the room
        // by name if it already exists and creates it otherwise.
        RoomOptions roomOptions = new RoomOptions() { isOpen = true, isVisible = false, maxPlayers = MaxPlayers };
        roomOptions.cleanupCacheOnLeave = true;
        roomOptions.PlayerTtl = 15000;
        roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable { { "C0", User.instance.league } };
        roomOptions.customRoomPropertiesForLobby = new string[] { "C0" };
        TypedLobby typedLobby = new TypedLobby("myLobby", LobbyType.SqlLobby);
        return PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, typedLobby);
    }

    public bool JoinPrivateRoom(string roomName)
    {
        return PhotonNetwork.JoinRoom(roomName);
    }

    public void LeaveRoom()
    {
        if (PhotonNetwork.room == null) { return; }
        PhotonNetwork.LeaveRoom(true);
	}

	public void JoinLobby()
	{
		PhotonNetwork.JoinLobby();
	}

	public void LeaveLobby()
	{
		PhotonNetwork.LeaveLobby();
	}

	public bool IsOnMasterServer()
	{
		return PhotonNetwork.networkingPeer.Server == ServerConnection.MasterServer;
	}

    public void OnPhotonCreateRoomFailed()
    {
        FriendRequestManager instance = FriendRequestManager.GetInstance();
        // Acts only when a match request is being sent, and then cancels it.
        if (instance == null || !instance.IsSendingARequest())
        {
            return;
        }
        instance.CancelRequestingMatch();
    }

    /// <summary>
    /// The friend's room is not there: the accepted challenge ends as a cancelled one does.
    /// </summary>
    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        base.OnPhotonJoinRoomFailed(codeAndMsg);
        FriendRequestManager instance = FriendRequestManager.GetInstance();
        if (instance.IsAcceptingARequest())
        {
            instance.CancelRequest();
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);

		if (gm == null) {
			Debug.LogError(" !!! GM is null...");
			return ;
		}
        
		// The GameManager decides how an opponent leaving mid-match is handled.
		gm.ExecuteOpponnentLeft ();
    }


    public override void OnConnectionFail(DisconnectCause cause)
    {
        base.OnConnectionFail(cause);

		if (gm != null) {
			Debug.LogError (" !!! GM is null... ExecuteLocalPlayerDisconnect");
			gm.ExecuteLocalPlayerDisconnect ();
		}
    }

    public void HideRoom()
    {
        if (!createdRoom) { return; }
        // Only the room's creator changes visibility, which removes the room from random
        // matchmaking.
        PhotonNetwork.room.visible = false;
    }

}
