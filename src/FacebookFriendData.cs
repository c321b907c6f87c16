/// <summary>
/// One Facebook friend as the friends screens show it: status 0 offline, 1 online, 2 in a room.
/// </summary>
public class FacebookFriendData
{
    public string id;
    public string name;
    public string img;
    public int division;
    public int status;
    public bool registered;
}
