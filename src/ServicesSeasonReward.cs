/*
 * Sends the season-reward claim to the server and handles the reply. ReceiveReward shows a spinner
 * and posts an empty form to the Rewards service with the action collectSeasonReward. The callback
 * always removes the spinner, and only on a good status does it close the prize screen and report
 * the received rewards to analytics.
 */
using UnityEngine;
using SimpleJSON;

public static class ServicesSeasonReward 
{
	private static string service = "Rewards";

	//ReceiveReward===============================
	public static void ReceiveReward()
	{
        UIOverlayManager.CreateTimedSpinner(0);
        WWWForm form = new WWWForm();
		string action = "collectSeasonReward";
		Services.instance.GetService(service, action, form, ReceiveRewardCB);
	}

	public static void ReceiveRewardCB(JSONNode response)
	{
        UIOverlayManager.DestroySpinner();
        if (!Services.IsCorrectStatus(response["status"].AsInt))
		{	
            Debug.Log("ReceiveRewardCB en ServicesSeasonReward.cs no ha recibido una respuesta correcta. Este mensaje esta mientras no vaya en backend");
            // On a bad status the prize screen stays open and nothing is reported.
            return;
		}
		SeasonPrizeController.instance.Hide();
        // The prize credits only what it gives: the reply's balances also hold an unopened start-of-season gift.
        foreach (JSONNode reward in response["Rewards"]["received_reward"].Childs)
        {
            switch ((RewardTypes)reward["type"].AsInt)
            {
                case RewardTypes.Coins: User.instance.coins += reward["quantity"].AsInt; break;
                case RewardTypes.Gems: User.instance.gems += reward["quantity"].AsInt; break;
                case RewardTypes.Runes: User.instance.runes += reward["quantity"].AsInt; break;
            }
        }
        Services.UpdateHeader();
        AnaliticasSeasonReward(response);
	}

    public static void AnaliticasSeasonReward(JSONNode data) 
    {
        if (data == null || data["Rewards"]["received_reward"].Count == 0) 
            return;

        int quantityCoin = 0;
        int quantityGem = 0;
        int quantityRune = 0;
        // Types 1, 2 and 3 map to the coin, gem and runasCobradas values. Each match overwrites
        // the last, so two type-1 entries of 100 and 50 report 50. League, coins, gems and card
        // count come from User.instance as they stand when the callback runs.
        for (int i = 0; i < data["Rewards"]["received_reward"].Count; i++)
        {
            if (data["Rewards"]["received_reward"][i]["type"].AsInt == (int)RewardTypes.Coins)
                quantityCoin = data["Rewards"]["received_reward"][i]["quantity"].AsInt;
            if (data["Rewards"]["received_reward"][i]["type"].AsInt == (int)RewardTypes.Gems)
                quantityGem = data["Rewards"]["received_reward"][i]["quantity"].AsInt;
            if (data["Rewards"]["received_reward"][i]["type"].AsInt == (int)RewardTypes.Runes)
                quantityRune = data["Rewards"]["received_reward"][i]["quantity"].AsInt;
        }

        AnalyticsFTB.Event_Get_Price_End_Season(
            novedades:          data["Rewards"]["received_reward"].Count,
            division:           User.instance.league, 
            legend:             (User.instance.league == 0) ? true : false,
            igbCobrado:         quantityCoin,
            igbFinal:           User.instance.coins, 
            numCartas:          User.instance.collection.Count, 
            cardCobrada:        0,
            gemasFinales:       User.instance.gems, 
            gemasCobradas:      quantityGem,
            runasCobradas:      quantityRune
        );
    }
}
