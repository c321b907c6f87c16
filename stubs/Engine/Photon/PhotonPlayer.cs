// Stand-in for Photon PUN classic's PhotonPlayer: the local player's id, user id, name and custom properties.
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
    public int ID = -1;
    public string userId;
    public string name = "";
    public Hashtable customProperties = new Hashtable();

    // Custom properties plus the name under key 255, as PUN has them.
    public Hashtable allProperties
    {
        get
        {
            Hashtable all = new Hashtable();
            foreach (System.Collections.Generic.KeyValuePair<object, object> p in customProperties)
            {
                all[p.Key] = p.Value;
            }
            all[(byte)255] = name;
            return all;
        }
    }
}
