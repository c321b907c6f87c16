// Stand-in for Photon PUN classic's enums LobbyType, MatchmakingMode, CloudRegionCode, ServerConnection and DisconnectCause.
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}

public enum MatchmakingMode : byte
{
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}

public enum CloudRegionCode
{
    us = 1
}

public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    DisconnectByServerTimeout = 1041,
    InternalReceiveException = 1039
}
