using UnityEngine;

/// <summary>
/// Chartboost's interstitial and more-games pages. No Chartboost ad is ever ready here, so
/// asking for one only leaves a line in the log.
/// </summary>
public static class ChartboostFTB
{
    public static void ShowIntersitial()
    {
        Debug.Log("Chartboost: no interstitial ready");
    }

    public static void ShowMoreGames()
    {
        Debug.Log("Chartboost: no more-games page ready");
    }
}
