/*
 * Reports attribution milestones to AppsFlyer: each milestone method sends its own fixed event
 * name with an empty value, while Purchased sends a rich purchase event carrying price, currency
 * and revenue.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The install-attribution events the game reports to AppsFlyer.
/// </summary>
public static class AppsFlyerFTB
{
    public static void first_game_finished()
    {
        AppsFlyer.trackEvent("first_game_finished", "");
    }

    public static void first_pack_opened()
    {
        AppsFlyer.trackEvent("first_pack_opened", "");
    }

    public static void WinFirstTwoGames()
    {
        AppsFlyer.trackEvent("win_first_two_games", "");
    }

    public static void facebook_login()
    {
        AppsFlyer.trackEvent("facebook_login", "");
    }

    public static void FirstTimeDepositor()
    {
        AppsFlyer.trackEvent("first_time_depositor", "");
    }

    public static void Purchased(float price, string currencyCode, string revenue)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        // The invariant culture keeps the decimal point whatever the device locale, so a price of
        // 4.99 goes as "4.99", not "4,99"; revenue is passed through as given.
        values.Add("af_price", price.ToString(CultureInfo.InvariantCulture));
        values.Add("af_currency", currencyCode);
        values.Add("af_revenue", revenue);
        AppsFlyer.trackRichEvent("af_purchase", values);
    }
}
