// Stand-in for Photon PUN classic's RoomOptions, TypedLobby and RaiseEventOptions as the game fills them.
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    public byte maxPlayers;
    public bool cleanupCacheOnLeave = true;
    public int PlayerTtl;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;

    public TypedLobby(string name, LobbyType type)
    {
        Name = name;
        Type = type;
    }
}

public class RaiseEventOptions
{
}
