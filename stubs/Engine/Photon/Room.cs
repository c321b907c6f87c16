// Stand-in for Photon PUN classic's Room: the joined room (its name, its players, visibility).
public class Room
{
    public string name;
    public int playerCount = 1;
    public bool visible;

    internal Room(string name, RoomOptions options)
    {
        this.name = name;
        visible = options == null || options.isVisible;
    }
}
