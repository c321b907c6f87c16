/*
 * Parses the server's state of a gacha pull in progress: the gacha id, the last pick and its
 * experience, a team per slot, the prices and the card picked in each slot. Construction counts
 * the filled slots, derives the first-pick and finished flags, and pushes the count and experience
 * into GachaProgressView when one exists.
 */
using SimpleJSON;
using UnityEngine;
// data to store gacha pull in the pull card overlay
public class GachaProgressData
{
    public int id;
    public int lastPick;
    public int numPicked;
    public int[] teams;
    public int[] picked;
    public int[] prices;
    public int lastExp;
    public PayType payType = PayType.coins;
    private bool isFirstPick = true;
    private bool isFinished = true;

    public GachaProgressData(JSONNode data)
	{
        numPicked = 0;
		id = data ["id_gacha"].AsInt;
		// An unparseable last_pick leaves 0.
		int.TryParse (data["last_pick"].Value, out lastPick);
		teams = new int[data ["tribes"].Count];
		picked = new int[data ["picked"].Count];
	    prices = new int[data ["prices"].Count];
        lastExp = data["last_pick_experience"].AsInt;
        
        // Uses the same id ranges as GachaData: 300 and up coins, 200 to 299 runes, below 100
        // gems, and 100 to 199 keep coins.
        if (id >= 300)       // Id de Gacha >= 300 - COINS
            payType = PayType.coins;
        else if (id >= 200) // Id de Gacha >= 200 - RUNES
            payType = PayType.runes;
        else if (id < 100)  // Id de Gacha < 100 - GEMS
            payType = PayType.gems;

		for (int i = 0; i < data ["tribes"].Count; i++) {
			int.TryParse (data["tribes"][i].Value, out teams[i]);
		}
		for (int i = 0; i < data ["prices"].Count; i++) {
			int.TryParse (data["prices"][i].Value, out prices[i]);
		}
		for (int i = 0; i < data ["picked"].Count; i++) {
			int.TryParse (data["picked"][i].Value, out picked[i]);
			// A slot counts as picked when its id is above 0. For picked [5, 0, 7], numPicked is 2
			// and both isFirstPick and isFinished are false. An empty list leaves both flags true.
			if (picked [i] > 0) {
                numPicked++;
                isFirstPick = false;
			} else {
				isFinished = false;
			}
		}
        // The view may not exist yet, and in that case the update is skipped.
        if (GachaProgressView.instance != null)
        {
            GachaProgressView.instance.Number_Level_Recruited = numPicked;
            GachaProgressView.instance.Experience_Won_Number = lastExp;
        }
    }

    public bool IsFirstPick()
    {
        return isFirstPick;
    }

    public bool IsFinished()
    {
        return isFinished;
    }
}
