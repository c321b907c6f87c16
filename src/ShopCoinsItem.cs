/*
 * Represents one coin pack bought with gems: Init reads the pack's id, gem price, coins and extra
 * from JSON and fills its labels, and Buy either spends gems or opens the shortage view.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SimpleJSON;
using Firebase.Analytics;
using UnityEngine.Events;

public class ShopCoinsItem : MonoBehaviour
{
	public TMP_Text price; 
	public TMP_Text bonus;
	public TMP_Text amount;
	public Button btn;
	JSONNode data;

	public int priceData;
	public int amountData;
	public int bonusData;
	public int id;
	public void Init(JSONNode data)
	{
		this.data = data;
		id = data["id"].AsInt;
		priceData = data["precio_gemas"].AsInt;
		amountData = data["coins"].AsInt;
		bonusData = data["extra"].AsInt;

		price.text = data["precio_gemas"].Value;

		int total = amountData + bonusData;
		if (bonus != null)
		{
			// The bonus is shown as a truncated share of the total: 800 coins plus 200 extra gives
			// 200/1000 = 20%.
			float bonusPercent = ((float) bonusData/ (float)total) * 100;
			bonus.text = "+ "+ (int) bonusPercent + "% " + I18NDictionary.Get("shop", "FREE", "GRATIS");
		}
		amount.text = total.ToString();
	}
	public void Buy()
	{
		// Buying needs at least priceData gems; analytics records the combined coin amount.
		if (priceData > User.instance.gems)
		{
			NotEnoughResourcesView.instance.Init(true, true, false);
		}
		else
		{
			ShopManager.BuyCoinsWithGems(id);
			AnalyticsFTB.Payment_Buyed_Coins(User.instance.league, amountData + bonusData, priceData);
		}
	}
}
