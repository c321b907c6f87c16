using SimpleJSON;

/// <summary>
/// Turns the game's ads on or off from the config node (1 = on); a player who has paid gets none.
/// </summary>
public static class AdvertisementManager
{
    public static void ConfigAdvertisement(JSONNode data)
    {
        if (User.instance.isPayer())
        {
            DisableAdvertisements();
            return;
        }
        AdsConfig.isGachaVideosActive = data["config_ads_gacha_videos"].AsInt == 1;
        AdsConfig.isMissionVidsActive = data["config_ads_mission_videos"].AsInt == 1;
        AdsConfig.recoveredStarActive = data["config_ads_recover_star"].AsInt == 1;
        AdsConfig.isDailyCoinsVideosActive = data["config_ads_daily_coins"].AsInt == 1;
    }

    public static void DisableAdvertisements()
    {
        AdsConfig.isGachaVideosActive = false;
        AdsConfig.isMissionVidsActive = false;
        AdsConfig.recoveredStarActive = false;
        AdsConfig.isDailyCoinsVideosActive = false;
        Banner.DisableAdvertisement();
    }
}
