/*
 * Represents one real-money gem pack: Init shows the localized price, total gems and bonus share,
 * and Buy passes the product id to ShopManager.BuyGems.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using SimpleJSON;
using UnityEngine.UI;
using Firebase.Analytics;
using UnityEngine.Events;

public class ShopGemItem : MonoBehaviour
{
	public TMP_Text price;
	public TMP_Text bonus;
	public TMP_Text amount;
	PRINOTRAProduct product;

	public void Init(PRINOTRAProduct prod)
	{
		product = prod;

		price.text = prod.GetLocalizedPrice();
		int total = prod.GetPacks() + prod.bonus;
		if (bonus != null)
		{
			// Uses the same share-of-total rule as coin packs: 100 bonus on 400 packs shows 20%.
			float bonusPercent = (prod.bonus / (float)total) * 100;
			bonus.text = "+ " + (int)bonusPercent + "% " + I18NDictionary.Get("shop", "FREE", "GRATIS");
		}
		amount.text = total.ToString();
	}
	public void Buy()
	{
		ShopManager.BuyGems(product.GetID());
	}

}
