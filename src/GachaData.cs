/*
 * Holds one gacha's settings as parsed from a server JSON node: prices, chance texts, special card
 * IDs per rarity, button colour, timers and the currency it is paid with. The JSON constructor
 * fills every field and calls ParseSpecials. The parameterless constructor only stamps the start
 * time and leaves the other fields at their defaults.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
// data to store gacha int he home
public class GachaData
{
	public int id;
    public int[] prices;
    public bool isFirstPullFree;
    public string backgroundURL;
    public float timeStartedAt;
    public string title;
    public Color buttonsColor;
    public string specialLabel;
    public int timeLeft;
    public string [] normalChances;
    public string [] specialChances;
    public List<int>[] specials;
    public int video;
    public PayType paytype = PayType.coins;

    /// <summary>
    /// Currency follows the id: 300 and up pays in coins, 200 to 299 in runes and below 100 in
    /// gems, while 100 to 199 keep the default coins; id 250, for example, pays in runes.
    /// </summary>
    public GachaData(JSONNode dataRaw)
    {
		// "precios" is a comma-separated list, and entries that fail to parse stay 0, so
		// "100,x,300" gives [100, 0, 300].
		var priceTexts = dataRaw["precios"].Value.Split(',');
		prices = new int[priceTexts.Length];
		for (int i = 0; i < priceTexts.Length; i++) {
			int.TryParse (priceTexts[i], out prices[i]);
		}
        backgroundURL = dataRaw["image_back"];
        // A missing or empty image falls back to a fixed default background.
        if(string.IsNullOrEmpty(backgroundURL))
            backgroundURL = "https://i.imgur.com/sZ1LDpq.jpg";
        id = dataRaw["id"].AsInt;
        title = dataRaw["name"];
        specialLabel = dataRaw["special"];
        isFirstPullFree = dataRaw["first_pull_free"].AsInt == 1 ? true: false;
        // The chance lists are kept as raw text entries and are not parsed to numbers.
        normalChances = dataRaw["normalChances"].Value.Split(',');
        specialChances = dataRaw["specialChances"].Value.Split(',');
        ColorUtility.TryParseHtmlString (dataRaw["button_color"].Value, out buttonsColor);
        ParseSpecials(dataRaw);
        // Records the real seconds since startup at parse time, stored next to the server's
        // timeLeft.
        timeStartedAt = Time.realtimeSinceStartup;
        timeLeft = dataRaw["timeLeft"].AsInt;
        video = dataRaw["video"].AsInt;

        // Set paytype
        if (id >= 300)           // Id de Gacha >= 300 - COINS
            paytype = PayType.coins;
        else if(id >= 200)      // Id de Gacha >= 200 - RUNES
            paytype = PayType.runes;
        else if(id < 100)       // Id de Gacha < 100 - GEMS
            paytype = PayType.gems;
    }

    // for gacha season we need all gachas, but we know only that they are free
    public GachaData()
    {
        // Only the start time is set; prices, specials and the chance arrays stay null, and
        // paytype stays coins.
        timeStartedAt = Time.realtimeSinceStartup;
    }

	private void ParseSpecials(JSONNode dataRaw) {
        // Builds five lists where index i holds the IDs from "specialR(i+1)"; a missing or empty
        // key leaves its list empty.
        specials = new List<int>[5];
		for (int i = 0; i < 5; i++) {
			specials[i] = new List<int>();
            if (string.IsNullOrEmpty(dataRaw["specialR" + (i + 1)].Value))
                continue;
            var raritySpecial = dataRaw["specialR" + (i + 1)].Value.Split(',');
            if (raritySpecial == null)
                continue;
			for (int j = 0; j < raritySpecial.Length; j++) {
				// int.Parse throws on a non-numeric entry, unlike the TryParse used for prices.
				specials[i].Add (int.Parse (raritySpecial[j]));
			}
		}
	}
}
