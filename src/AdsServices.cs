using SimpleJSON;
using UnityEngine;

/// <summary>
/// Asks the server which rewarded videos the player gets now.
/// </summary>
public static class AdsServices
{
    public static void GetUserActiveADS()
    {
        Services.instance.GetService("ADS", "getUserActiveADS", new WWWForm(), GetUserActiveADSCB);
    }

    private static void GetUserActiveADSCB(JSONNode response)
    {
        if (Services.IsCorrectStatus(response["status"].AsInt))
        {
            AdvertisementManager.ConfigAdvertisement(response["ADS"]);
        }
    }
}
