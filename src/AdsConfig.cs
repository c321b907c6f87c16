/// <summary>
/// Which rewarded videos the game offers, as the server's config says; all off for a payer.
/// </summary>
public static class AdsConfig
{
    public static bool isGachaVideosActive;
    public static bool isMissionVidsActive;
    public static bool recoveredStarActive;
    public static bool isDailyCoinsVideosActive;
}
