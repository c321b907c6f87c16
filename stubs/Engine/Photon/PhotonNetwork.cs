// Stand-in for Photon PUN classic's PhotonNetwork: a local stand-in of the multiplayer service; callbacks arrive as messages on SendMonoMessageTargets a frame later; random joins fail, created rooms stay with one player until RivalJoins; a room another device holds is joined by name when the PHOTON_ROOMS setting lists it ("name,..."), with its owner inside; the other player's events RaiseEventAsRival delivers; ours reach nobody; friends are offline unless the PHOTON_ONLINE setting lists them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    public static EventCallback OnEventCall;
    public static HashSet<GameObject> SendMonoMessageTargets;
    public static string gameVersion;
    public static bool autoJoinLobby = true;
    // A plain flag here: callbacks are delivered whatever its value.
    public static bool isMessageQueueRunning = true;
    public static List<FriendInfo> Friends;
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static PhotonPlayer player = new PhotonPlayer();
    public static Room room;

    private static bool isConnected;
    private static bool ready;
    private static bool insideLobby;
    private static PhotonHandler handler;
    private static List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
    private static int tick;

    public static bool connected
    {
        get { return isConnected; }
    }

    public static bool connectedAndReady
    {
        get { return isConnected && ready; }
    }

    public static bool inRoom
    {
        get { return room != null; }
    }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return new PhotonPlayer[0]; }
    }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        if (isConnected)
        {
            return false;
        }
        PhotonNetwork.gameVersion = gameVersion;
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        Enqueue(() =>
        {
            isConnected = true;
            networkingPeer.Server = ServerConnection.MasterServer;
            Send("OnConnectedToPhoton", null);
            Enqueue(ReachMaster);
        });
        return true;
    }

    private static void ReachMaster()
    {
        if (!isConnected)
        {
            return;
        }
        ready = true;
        if (autoJoinLobby)
        {
            insideLobby = true;
            Send("OnJoinedLobby", null);
        }
        else
        {
            Send("OnConnectedToMaster", null);
        }
    }

    private static bool CanCallOnMaster()
    {
        return isConnected && ready && networkingPeer.Server == ServerConnection.MasterServer;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return OnMaster(() =>
        {
            Enter(new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions), 1);
            Send("OnCreatedRoom", null);
            Send("OnJoinedRoom", null);
        });
    }

    // Nobody else has rooms here, so joining-or-creating always creates.
    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return CreateRoom(roomName, roomOptions, typedLobby);
    }

    // Only the rooms that PHOTON_ROOMS lists are there; this client joins as the second player.
    public static bool JoinRoom(string roomName)
    {
        if (!(Environment.GetEnvironmentVariable("PHOTON_ROOMS") + "").Split(',').Contains(roomName))
        {
            return OnMaster(() => Send("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" }));
        }
        return OnMaster(() =>
        {
            Enter(new Room(roomName, null) { playerCount = 2 }, 2);
            Send("OnJoinedRoom", null);
        });
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        return OnMaster(() => Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
    }

    // A request to the master server: refused off it, else answered a frame later.
    private static bool OnMaster(Action answer)
    {
        if (!CanCallOnMaster())
        {
            return false;
        }
        ready = false;
        Enqueue(() =>
        {
            ready = true;
            answer();
        });
        return true;
    }

    // This client is in that room as that player, on the game server and out of the lobby.
    private static void Enter(Room joined, int playerId)
    {
        room = joined;
        player.ID = playerId;
        networkingPeer.Server = ServerConnection.GameServer;
        insideLobby = false;
    }

    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (room == null)
        {
            return false;
        }
        ready = false;
        Enqueue(() =>
        {
            room = null;
            player.ID = -1;
            networkingPeer.Server = ServerConnection.MasterServer;
            Send("OnLeftRoom", null);
            // As PUN does, the client goes back to the master server (and the lobby).
            Enqueue(ReachMaster);
        });
        return true;
    }

    public static bool JoinLobby()
    {
        if (!CanCallOnMaster())
        {
            return false;
        }
        Enqueue(() =>
        {
            insideLobby = true;
            Send("OnJoinedLobby", null);
        });
        return true;
    }

    public static bool LeaveLobby()
    {
        if (!isConnected || !insideLobby)
        {
            return false;
        }
        Enqueue(() =>
        {
            insideLobby = false;
            Send("OnLeftLobby", null);
        });
        return true;
    }

    // No other player connects here: a friend is online when the PHOTON_ONLINE setting lists them ("id,...").
    public static bool FindFriends(string[] friendsToFind)
    {
        if (!isConnected || networkingPeer.Server == ServerConnection.GameServer || friendsToFind == null)
        {
            return false;
        }
        string[] names = (string[])friendsToFind.Clone();
        Enqueue(() =>
        {
            string[] online = (Environment.GetEnvironmentVariable("PHOTON_ONLINE") + "").Split(',');
            Friends = names.Select(n => new FriendInfo { Name = n, IsOnline = online.Contains(n) }).ToList();
            Send("OnUpdatedFriendList", null);
        });
        return true;
    }

    // Nobody else is in the room, so the event reaches nobody.
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        return inRoom && eventCode < 200;
    }

    // A rival enters the room this client waits in (the host's "rival" command, or a test).
    public static bool RivalJoins()
    {
        if (room == null || room.playerCount > 1)
        {
            return false;
        }
        room.playerCount = 2;
        Enqueue(() => Send("OnPhotonPlayerConnected", new PhotonPlayer { ID = 2 }));
        return true;
    }

    // The other player in the room raises an event; it reaches this client's OnEventCall a frame later.
    public static bool RaiseEventAsRival(byte eventCode, object eventContent)
    {
        if (room == null || room.playerCount < 2)
        {
            return false;
        }
        Enqueue(() =>
        {
            if (OnEventCall != null)
            {
                OnEventCall(eventCode, eventContent, 3 - player.ID);
            }
        });
        return true;
    }

    public static void Disconnect()
    {
        if (handler == null)
        {
            Clear();
            return;
        }
        Enqueue(() =>
        {
            if (!isConnected)
            {
                return;
            }
            Clear();
            Send("OnDisconnectedFromPhoton", null);
        });
    }

    private static void Clear()
    {
        isConnected = false;
        ready = false;
        insideLobby = false;
        room = null;
        player.ID = -1;
        networkingPeer.Server = ServerConnection.NameServer;
    }

    private static void Enqueue(Action a)
    {
        queue.Add(new KeyValuePair<int, Action>(tick, a));
    }

    // Called by the handler each frame: runs what was asked before this frame's turn.
    internal static void Dispatch()
    {
        tick++;
        KeyValuePair<int, Action>[] due = queue.Where(q => q.Key < tick).ToArray();
        queue.RemoveAll(q => q.Key < tick);
        foreach (KeyValuePair<int, Action> q in due)
        {
            q.Value();
        }
    }

    // The handler is gone (Engine.Reset): start over disconnected.
    internal static void HandlerDestroyed()
    {
        queue.Clear();
        Clear();
        Friends = null;
        handler = null;
    }

    private static void Send(string method, object arg)
    {
        IEnumerable<GameObject> targets = SendMonoMessageTargets;
        if (targets == null)
        {
            targets = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct();
        }
        foreach (GameObject go in targets.ToArray())
        {
            if (go != null)
            {
                go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

public class NetworkingPeer
{
    public ServerConnection Server { get; internal set; } = ServerConnection.NameServer;
}

// The hidden object that delivers the callbacks each frame.
public class PhotonHandler : MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.Dispatch();
    }

    private void OnDestroy()
    {
        PhotonNetwork.HandlerDestroyed();
    }
}
