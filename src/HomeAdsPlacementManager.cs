using UnityEngine;

/// <summary>
/// The ad offers of the Home scene, refreshed from AdsConfig each time Home is shown.
/// </summary>
public class HomeAdsPlacementManager : MonoBehaviour
{
    public static HomeAdsPlacementManager instance;

    public bool dailyCoinsActive;

    private void Awake()
    {
        instance = this;
        AdsActive();
    }

    public void AdsActive()
    {
        dailyCoinsActive = AdsConfig.isDailyCoinsVideosActive;
    }
}
