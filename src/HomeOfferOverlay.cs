/*
 * Shows a home-screen offer built from the user's offer JSON, at most once per app run. Start
 * skips the very first launch, then waits three seconds before LoadOffer reads the offer type. For
 * a special offer, LoadOffer resolves the product, starts the countdown, builds reward icons with
 * plus separators and fills the current and pre-discount prices. Purchases go through Payments,
 * and the callback stores the next offer and its timer before closing the overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SimpleJSON;

public class HomeOfferOverlay : MonoBehaviour
{
	public enum eOfferType
	{
		specialOffer = 1,
		SelectOne = 2,
		blockAndKey = 3,
	}

	public GameObject overlayOffer;


	
	/// <summary>
	/// Shared across instances; LoadOffer sets it from "type_tribes", and ComprarOferta reads it to
	/// choose which product to buy.
	/// </summary>
	public static eOfferType type;

	private eOfferType activeOfferType;
	private static List<OfferItem> items;

	bool offerAvailable = false;
	/// <summary>
	/// Static gate: it is cleared once an offer overlay is shown, so later LoadOffer calls in the
	/// same app run return early.
	/// </summary>
	public static bool UneVezPorSesion = true;


	public static PRINOTRAProduct Rightproduct;

	public static PRINOTRAProduct Leftproduct;

	/// <summary>
	/// Holds the percentage of the full price that is charged, not the discount itself; LoadOffer
	/// converts it.
	/// </summary>
	private static int discount;
	/// <summary>
	/// Copied once when the class is first initialised; DateTime is a value type, so later
	/// assignments to ShopManager.offerTimeRight are not seen here.
	/// </summary>
	public static DateTime offerTimeRight = ShopManager.offerTimeRight;

	[Header("TIMES")]
	public TMP_Text timeTextRightSpecialOffer;


	[Header("PREFABS")]
	public GameObject OneOffer;
	public GameObject[] rewardIcons;
	public GameObject OneOfferGrid;

	[Header("Special offer")]
	public TMP_Text specialOfferOldPrice;
	public TMP_Text specialOfferPrice;
	public PopUpNotification notificacionOffer;
    void Start()
	{
		// The key defaults to 0, so the first launch only stores the flag and loads no offer.
		if(PlayerPrefs.GetInt("OfferFirstTime") == 0)
		{
			PlayerPrefs.SetInt("OfferFirstTime", 1);
			return;
		}
		StartCoroutine(LateStart(3));
		
	}

    IEnumerator LateStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
		LoadOffer();
    }

    public void LoadOffer()
	{
		
		var data = User.instance.offersData;
		items = new List<OfferItem>();
		if(data == null)
			return;

		if(!UneVezPorSesion)
			return;

		int typeint;
			// A missing or non-numeric value leaves typeint at 0, which matches no enum member and
			// so takes the non-special branch below.
			int.TryParse(data["type_tribes"].Value, out typeint);
			type = (eOfferType) typeint;
	
		if(type != eOfferType.specialOffer)
		{
			notificacionOffer.SetNumber( 2);
			return;
		}

        notificacionOffer.SetNumber( 1);


			int product_id = 0;
            product_id = data["product_id"][0].AsInt;
            activeOfferType = type;
            offerAvailable = true;
            // A zero id means there is no product, so the method stops before the overlay is shown
            // and before UneVezPorSesion is cleared.
            if (product_id != 0)
                Leftproduct = Payments.instance.GetProductByID(product_id);
            else
                return;

			if(data != null)
				StartCoroutine(SetTxtTime());

			int.TryParse(data["discount"].Value, out discount);
				// Example: a discount of 20 becomes 80, meaning 80% of the original price is
				// charged.
				discount = 100 - discount;

			int.TryParse(data["type_tribes"].Value, out typeint);
			type = (eOfferType) typeint;
			activeOfferType = type;

            ObjectsOneOffer(OneOfferGrid, data);



			float price = Leftproduct.Price;
			specialOfferPrice.SetText(Leftproduct.GetLocalizedPrice());
			// Reverses the discount: with a price of 4.00 and discount 80, oldPrice = 4.00 / 0.8 =
			// 5.00.
			float oldPrice = price / ((float)discount/100f);


			specialOfferOldPrice.SetText($"{oldPrice.ToString("F2")}{Leftproduct.GetBillingProduct().CurrencySymbol}");
			overlayOffer.SetActive(true);
			UneVezPorSesion = false;
		
	}
	IEnumerator SetTxtTime()
	{
		string remainingTime = string.Empty;
		while(true)
		{
			remainingTime = offerTimeRight.RemainingToCompactString();
			timeTextRightSpecialOffer.text = remainingTime;
			yield return new WaitForSeconds(1);
			if(offerTimeRight.IsTimedOut())
			{
			}
			
		}
	}
	private void ObjectsOneOffer(GameObject Offerparent, JSONNode data)
	{

		int count = 0;
		// Only the first entry of "items" is used; a separator follows every reward except the
		// last, so three rewards get two separators.
		int total = data["items"][0].Count;
		foreach (JSONNode child in data["items"][0].Childs)
		{
			CreateReward(Offerparent, child);
			count++;
			if(count < total)
				AddplusSeparator(Offerparent, true);
		}

	}

	public void CreateReward(GameObject parent, JSONNode data)
    {
        if (data == null)
            return;

        RewardPRINOTRA _reward = new RewardPRINOTRA();
        _reward.type = (RewardTypes)data["type"].AsInt;
        // FreeCoinAfterWin rewards are shown as ordinary coins.
        if (_reward.type == RewardTypes.FreeCoinAfterWin || _reward.type == RewardTypes.Coins)
            _reward.type = RewardTypes.Coins;

        _reward.quantity = data["quantity"].AsInt;
        _reward.hideQuantity = data["hideQuantity"].AsInt;
        addRewardToContainer(parent, _reward);
    }

	public void AddplusSeparator(GameObject parent, Boolean ignoreLayout = false)
	{
		// Element 7 of rewardIcons serves as the plus sign and goes into the same iconHolder as
		// the rewards.
		GameObject separator = Instantiate(rewardIcons[7], parent.GetComponent<RewardUI>().iconHolder.transform);
		separator.transform.localScale =  new Vector3(0.4f,0.4f,1);
		if(ignoreLayout)
		{
			// When the separator is taken out of the layout, it is placed at a fixed offset and
			// its 0.4 scale is undone.
			if(separator.GetComponent<LayoutElement>() != null)
			{
				separator.GetComponent<LayoutElement>().ignoreLayout = true;
				separator.transform.localPosition = new Vector3(15,-9f,0);
				separator.transform.localScale =  new Vector3(1,1,1);
			}
		}
	}

	public void addRewardToContainer(GameObject parent, RewardPRINOTRA reward)
	{
		// Tournament-access rewards get no icon.
		if (reward.type == RewardTypes.FreeTournamentAccess)
			return;

		float scaleXYKeys = 1.5f;
		// Special-offer rewards use larger icons, 2.5 against 1.5.
		if(activeOfferType == eOfferType.specialOffer)
			scaleXYKeys = 2.5f;

		RewardHelper.addRewardToContainer(parent.GetComponent<RewardUI>().iconHolder, reward, scaleXYKeys);
	}
	public void CloseOverlay()
	{
    	overlayOffer.SetActive(false);
	}
	public void ComprarOferta()
	{
		// Special offers buy Leftproduct with false as the third argument; other types buy
		// Rightproduct with true.
		if(type == eOfferType.specialOffer)
			BuyLeft();
		else
			Payments.instance.BuyProduct(Rightproduct, BuyOfferRealMoneyCallback , true);
	}
	public void BuyLeft()
	{
		
            Payments.instance.BuyProduct(Leftproduct, BuyOfferRealMoneyCallback ,false);
	}

	void BuyOfferRealMoneyCallback(PRINOTRAProduct product, JSONNode response)
	{
		// On a failed status the error overlay is shown and the offer overlay stays open.
		if (!Services.IsCorrectStatus(response["status"].AsInt))
		{
			UIOverlayManager.CreateErrorOverlay("Error", null);
			return;
		}
		else
		{
			// The response carries the next offer; its timer, in seconds from now, becomes the
			// shop's offer deadline.
			User.instance.offersData = response["InAPPPurchases"]["offer"];
			if(User.instance.offersData != null)
				ShopManager.offerTimeRight = DateTime.Now.AddSeconds(response["InAPPPurchases"]["offer"]["timer"].AsDouble);
			// Analytics failures are reported instead of thrown, so the overlay still closes.
			try
			{
			AnalyticsFTB.product_buyed(Payments.instance.GetTemporalProductBought().TransactionIdentifier,
                                                Payments.instance.GetTemporalProductBought().ProductIdentifier,
                                                product.Price,1,product.GetCurrencyCode(),product.GetTypeProduct());
			}
			catch(Exception)
			{
				FabricReporting.ReportarError("Evento Pagos","Error al mandar el evento de pago de offer.");
			}
		}
		overlayOffer.SetActive(false);
	}
}
