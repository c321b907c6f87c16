// Stand-in for Photon PUN classic's FriendInfo: a friend's name and online state (offline unless a setting says, see PhotonNetwork).
public class FriendInfo
{
    public string Name { get; internal set; }
    public bool IsOnline { get; internal set; }
    public string Room { get; internal set; }

    public bool IsInRoom
    {
        get { return IsOnline && !string.IsNullOrEmpty(Room); }
    }
}
