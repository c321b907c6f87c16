/*
 * Builds the shop screen each time it is enabled. It first fills the gem and coin pack labels from
 * payment products and cached coin data, then builds the timed offer panel from
 * User.instance.offersData. LoadOffer reads the offer type, product ids and discount, picks one of
 * three layouts, fills that layout's reward grids through CreateReward and addRewardToContainer,
 * and prices it. A coroutine keeps the offer timer labels counting down to offerTimeRight. Offer
 * purchases go through Payments and return to BuyOfferRealMoneyCallback, which stores the server's
 * next offer and rebuilds the panel with the same clear, disable and load sequence. Static fields
 * hold the current offer products, type and discount.
 */
using DG.Tweening;
using Firebase.Analytics;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using Team = Constants.Team;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
	public static bool BuyCoinsWithGemsAvailable = true;

	#region Public Inspector variables
	[Header("TIMES")]
	public TMP_Text timeTextRightSpecialOffer;
	public TMP_Text timeTextRightSelectOne;
	public TMP_Text timeTextLeftSelectOne;
	public TMP_Text timeTextRightblockAndKey;
	public TMP_Text timeTextLeftblockAndKey;

	private TMP_Text timeTextRight;
	private TMP_Text timeTextLeft;

	[Header("Special offer")]
	public TMP_Text specialOfferOldPrice;
	public TMP_Text specialOfferPrice;

	[Header("Pick one offer")]
	public TMP_Text treasurePrice;
	public TMP_Text tribalPrice;
	public TMP_Text tribalOldPrice;

	[Header("Locked offer")]
	public TMP_Text unlockPrice;
	public TMP_Text lockedPrice;
	public TMP_Text lockedOldPrice;
	public Image leftHourglass;
	public TMP_Text UnlockedText;
	public GameObject rightTimePanel;
	public GameObject rightLine;

	private static float timeReadedFromDatabase;
	/// <summary>
	/// Offer expiry time, shared across instances; SetTxtTime counts down to it and the purchase
	/// callback resets it from the server's timer.
	/// </summary>
	public static DateTime offerTimeRight;
	private static DateTime offerTimeLeft;

	private static List<OfferItem> items;
	/// <summary>
	/// Share of the full price actually paid, in percent: LoadOffer stores 100 minus the server's
	/// discount, so a 30% discount is held as 70.
	/// </summary>
	private static int discount;
	/// <summary>
	/// Offer products resolved by id in LoadOffer; an id of zero leaves the value from an earlier
	/// load in place.
	/// </summary>
	public static PRINOTRAProduct Rightproduct;
	public static PRINOTRAProduct Leftproduct;
	/// <summary>
	/// Offer layout parsed from the server's type_tribes value; BuyRight checks it to route special
	/// offers to the left product.
	/// </summary>
	public static eOfferType type;

	[Header("GEMS")]
	public ShopGemItem[] gemsProducts;

	[Header("COINS")]
	public ShopCoinsItem[] coinsProduct;
	public static JSONNode coinsDataRaw = null;

	[Header("TITLES")]
	public TMP_Text titleOfertas;
	public TMP_Text titleCoins;
	public TMP_Text titleGemas;

	[Header("OFFERS")]
	public TMP_Text oldCost;
	public TMP_Text newCost;
	public TMP_Text priceLeft;
	public TMP_Text timeRight;
	public TMP_Text timeLeft;
	public GameObject buyRightOneOffer;
	public GameObject buyLeftSelectOne;
	public GameObject buyRightSelectOne;
	public GameObject buyLeftBlock;
	public GameObject buyRightBlock;
	public GameObject buyBlock;
	public GameObject buyVoid;
	public GameObject candado;
	public GameObject offerButtonsParent;

	/// <summary>
	/// Numeric values match the server's type_tribes field; any other number selects no layout in
	/// LoadOffer.
	/// </summary>
	public enum eOfferType
	{
		specialOffer = 1,
		SelectOne = 2,
		blockAndKey = 3
	}

	[Header("PREFABS")]
	public GameObject OneOffer;
	public GameObject selectOne;
	public GameObject blockAndKey;

	public GameObject OneOfferGrid;
	public GameObject selectOneGridRight;
	public GameObject selectOneGridLeft;
	public GameObject blockAndKeyGridRight;
	public GameObject blockAndKeyGridLeft;
	public GameObject[] rewardIcons;

	#endregion

	#region Private variables

	private int gemas;

	public ScrollRect ShopElements;

	public GameObject noOffers;
	public GameObject referencia;

	public GameObject fondo;
	public CoinPurchaseConfirmation confirmationPanel;

	private bool offerAvailable;

	public LayoutElement firstBlocker;
	public LayoutElement secondBlocker;

	/// <summary>
	/// Instance copy of type, read by addRewardToContainer to size icons, so it has to be set
	/// before reward grids are filled.
	/// </summary>
	private ShopManager.eOfferType activeOfferType;
	#endregion

	/// <summary>
	/// Rebuilds the whole screen on each activation; clearing grids and disabling every buy button
	/// before LoadOffer means only the buttons of the current layout end up active. A vertical
	/// position of 1 scrolls the list to its top.
	/// </summary>
	private void OnEnable()
	{
		this.SetGemsPrizesLabels();
		this.SetCoinsPrizesLabels();
		this.ClearOffers();
		this.DisableButtons();
		this.LoadOffer();
		this.ShopElements.verticalNormalizedPosition = 1f;

		// Aspect is width over height, so this band catches tall portrait screens, e.g. 1080x2400
		// gives 0.45.
		if (Camera.main.aspect > 0.44f && Camera.main.aspect < 0.46f)
		{
			SetIphoneXLayout();
		}
	}

	private void DisableButtons()
	{
		this.buyRightOneOffer.SetActive(false);
		this.buyRightSelectOne.SetActive(false);
		this.buyLeftSelectOne.SetActive(false);
		this.buyLeftBlock.SetActive(false);
		this.buyRightBlock.SetActive(false);
		this.buyBlock.SetActive(false);
		this.buyVoid.SetActive(false);
		this.candado.SetActive(false);
	}

	/// <summary>
	/// Collapses the first spacer; the second spacer is set to 376 only when no offer is shown.
	/// </summary>
	public void SetIphoneXLayout()
	{
		this.firstBlocker.preferredHeight = 0;
		if (!offerAvailable)
		{
			this.secondBlocker.preferredHeight = 376;
		}

	}

	#region Method Unity
	private void Update()
	{
		// Escape is also raised by the Android back button; it returns to the previous tab unless
		// BackControlManager blocks it.
		if (Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton())
		{
			TabBarManager.instance.ChangeScreen(TabBarManager.instance.lastSection);
		}
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Runs while the object stays active, rewriting all five timer labels from offerTimeRight once
	/// a second, so whichever layout is visible has a live countdown.
	/// </summary>
	private IEnumerator SetTxtTime()
	{
		string remainingTime = string.Empty;
		while (true)
		{
			remainingTime = offerTimeRight.RemainingToCompactString();
			timeTextRightSpecialOffer.text = remainingTime;
			timeTextRightSelectOne.text = remainingTime;
			timeTextLeftSelectOne.text = remainingTime;
			timeTextRightblockAndKey.text = remainingTime;
			timeTextLeftblockAndKey.text = remainingTime;
			yield return new WaitForSeconds(1.0f);
			if (offerTimeRight.IsTimedOut())
			{

			}
		}
	}

	/// <summary>
	/// Each lookup passes a section, a key and Spanish default text.
	/// </summary>
	private void setTraductions()
	{
		this.titleOfertas.text = I18NDictionary.Get("offers", "offers", "Ofertas");
		this.titleCoins.text = I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes");
		this.titleGemas.text = I18NDictionary.Get("error", "error_not_enough_gems", "Gemas insuficientes");
	}
	/// <summary>
	/// Resolves the gem pack by id and starts a real-money purchase whose callback only logs
	/// analytics.
	/// </summary>
	public static void BuyGems(int id_product)
	{
		PRINOTRAProduct product = Payments.instance.GetProductByID(id_product);
		Payments.instance.BuyProduct(product, BuyGemsRealMoneyCB, false);
	}

	/// <summary>
	/// Records the click and purchase events with the pack size and the player's league; the
	/// response is not read here.
	/// </summary>
	private static void BuyGemsRealMoneyCB(PRINOTRAProduct temporalProduct, JSONNode response)
	{
		AnalyticsFTB.EventClickProductButtonToBuy(temporalProduct.GetPacks(), User.instance.league);
		AnalyticsFTB.Payment_Buyed_Crystals(User.instance.league, temporalProduct.GetPacks());
	}

	/// <summary>
	/// Returns early while Payments has no products. Sorts gem products ascending by pack size,
	/// then fills the slots in order; slots beyond the product count keep their old labels.
	/// </summary>
	private void SetGemsPrizesLabels()
	{
		if (!Payments.instance.HasProducts())
			return;

		List<PRINOTRAProduct> list = Payments.instance.GetProductListByType(Payments.TypeProduct.Gems);
		PRINOTRAProduct t;
		int i = 0;
		// Swap-and-restart sort: after any swap i returns to 0, so the loop ends only after a full
		// pass with no swap. Example: packs 50, 10, 100 swap to 10, 50, 100, then a clean pass
		// exits.
		while (i < list.Count - 1)
		{
			if (list[i].GetPacks() > list[i+1].GetPacks())
			{
				t = list[i];
				list[i] = list[i+1];
				list[i+1] = t;
				i = 0;
			}
			else
			{
				i++;
			}
		}

		for (int j = 0; j < gemsProducts.Length; ++j)
		{
			if (gemsProducts[j] != null && j < list.Count)
			{
				gemsProducts[j].Init(list[j]);
			}
		}
	}
	/// <summary>
	/// coinsDataRaw is static and filled elsewhere; while it is null the coin slots are left as
	/// they are.
	/// </summary>
	private void SetCoinsPrizesLabels()
	{
		if (coinsDataRaw == null)
		{
			return;
		}

		for (int j = 0; j < coinsDataRaw.Count; ++j)
		{
			// Stops at whichever runs out first, the JSON entries or the slots, or at the first
			// null entry.
			if (j >= coinsProduct.Length || coinsDataRaw[j] == null)
			{
				break;
			}

			coinsProduct[j].Init(coinsDataRaw[j]);
		}
	}
	/// <summary>
	/// Spends gems on the coin pack with this id through Services; the balance check happens in
	/// ShowConfirmationPanel, not here.
	/// </summary>
	public static void BuyCoinsWithGems(int id)
	{
		Services.instance.BuyCoins(id);
	}
	
	/// <summary>
	/// Hides all three offer prefabs and empties their reward grids.
	/// </summary>
	private void ClearOffers()
	{
		OneOffer.SetActive(false);
		selectOne.SetActive(false);
		blockAndKey.SetActive(false);

		// Destroy takes effect at the end of the frame, so childCount stays constant and
		// GetChild(i) stays valid while these loops run.
		for (int i = 0; i < OneOfferGrid.transform.childCount; i++)
		{
			Destroy(OneOfferGrid.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < selectOneGridRight.transform.childCount; i++)
		{
			Destroy(selectOneGridRight.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < selectOneGridLeft.transform.childCount; i++)
		{
			Destroy(selectOneGridLeft.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < blockAndKeyGridRight.transform.childCount; i++)
		{
			Destroy(blockAndKeyGridRight.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < blockAndKeyGridLeft.transform.childCount; i++)
		{
			Destroy(blockAndKeyGridLeft.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Whether the block-and-key offer is still locked; LoadOffer resets it from the unlocked field
	/// on each load.
	/// </summary>
	private bool blockOffer = true;

	/// <summary>
	/// Reads product_id (index 0 left, 1 right), discount, type_tribes, items and, for
	/// block-and-key, unlocked. A null offer leaves offerAvailable false and the offer buttons
	/// hidden.
	/// </summary>
	public void LoadOffer()
	{
		JSONNode offersData = User.instance.offersData;
		items = new List<OfferItem>();

		offerButtonsParent.SetActive(false);

		if (offersData == null)
		{
			offerAvailable = false;
			return;
		}

		offerAvailable = true;
		int iDRight = 0;
		int.TryParse(offersData["product_id"][1].Value, out iDRight);
		int iDLeft = 0;
		int.TryParse(offersData["product_id"][0].Value, out iDLeft);
		// The offer buttons appear when at least one id parsed as non-zero; with both zero
		// offerAvailable is false but the layout is still built.
		if (iDLeft != 0 || iDRight != 0)
		{
			offerButtonsParent.SetActive(true);
		}
		else
		{
			offerAvailable = false;
		}

		if (iDRight != 0)
		{
			Rightproduct = Payments.instance.GetProductByID(iDRight);
		}
		if (iDLeft != 0)
		{
			Leftproduct = Payments.instance.GetProductByID(iDLeft);
		}

		StartCoroutine(SetTxtTime());

		discount = 0;
		int.TryParse(offersData["discount"].Value, out discount);
		// Example: a server discount of 30 becomes 70, so a 6.99 price later shows an old price of
		// 6.99 / 0.70 = 9.99.
		discount = 100 - discount;

		int offerType = 0;
		int.TryParse(offersData["type_tribes"].Value, out offerType);
		type = (eOfferType) offerType;

		activeOfferType = type;

		// Special offer: one grid from items[0] with plus separators, priced from Leftproduct even
		// though its buy button is the right-hand one.
		if (type == eOfferType.specialOffer)
		{
			OneOffer.SetActive(true);
			buyRightOneOffer.SetActive(true);
			ObjectsOneOffer(OneOfferGrid, offersData);

			float fNewCost = Leftproduct.Price;
			specialOfferPrice.SetText(Leftproduct.GetLocalizedPrice());

			float fOldCost = fNewCost / (discount / 100.0f);
			specialOfferOldPrice.SetText(fOldCost.ToString("F2") + Leftproduct.GetBillingProduct().CurrencySymbol);
		}
		else if (type == eOfferType.SelectOne)
		{
			selectOne.SetActive(true);
			buyRightSelectOne.SetActive(true);
			buyLeftSelectOne.SetActive(true);
			timeTextLeft = timeTextLeftSelectOne;
			ObjectsSelectOne(selectOneGridRight, selectOneGridLeft, offersData);

			treasurePrice.SetText(Rightproduct.GetLocalizedPrice());
			float leftCost = Leftproduct.Price;
			tribalPrice.SetText(Leftproduct.GetLocalizedPrice());
			float leftOldCost = leftCost / (discount / 100.0f);
			tribalOldPrice.SetText(leftOldCost.ToString("F2") + Leftproduct.GetBillingProduct().CurrencySymbol);
		}
		else if (type == eOfferType.blockAndKey)
		{
			blockAndKey.SetActive(true);
			timeTextRight = timeTextRightblockAndKey;
			timeTextLeft = timeTextLeftblockAndKey;

			int unlock = 0;
			int.TryParse(offersData["unlocked"].Value, out unlock);
			if (unlock == 1)
			{
				blockOffer = false;
			}
			else
			{
				blockOffer = true;
			}

			// Fills the select-one grids with the pair order swapped, then the block-and-key grids
			// below, both from items[0] and items[1].
			ObjectsSelectOne(selectOneGridLeft, selectOneGridRight, offersData);

			if (blockOffer)
			{
				candado.SetActive(true);
				this.BloquearOferta();
				unlockPrice.SetText(Leftproduct.GetLocalizedPrice());
			}
			else
			{
				this.DesBloquearOferta();
				float rightCost = Rightproduct.Price;
				lockedPrice.SetText(Rightproduct.GetLocalizedPrice());
				float rightOldCost = rightCost / (discount / 100.0f);
				lockedOldPrice.SetText(rightOldCost.ToString("F2") + Rightproduct.GetBillingProduct().CurrencySymbol);
			}
			ObjectsSelectOne(blockAndKeyGridLeft, blockAndKeyGridRight, offersData);
		}
	}

	/// <summary>
	/// Unlocked view: hides the padlock, shows the right buy buttons, right timer and unlocked
	/// label, and hides the left timer and hourglass.
	/// </summary>
	private void DesBloquearOferta()
	{
		this.candado.SetActive(false);
		this.buyRightBlock.SetActive(true);
		this.buyVoid.SetActive(true);
		this.rightTimePanel.SetActive(true);
		this.rightLine.SetActive(true);
		this.timeTextRightblockAndKey.gameObject.SetActive(true);
		this.timeTextLeftblockAndKey.gameObject.SetActive(false);
		this.leftHourglass.gameObject.SetActive(false);
		this.UnlockedText.gameObject.SetActive(true);
	}

	/// <summary>
	/// Locked view: shows the left unlock and block buttons and keeps the countdown on the left
	/// side with its hourglass.
	/// </summary>
	private void BloquearOferta()
	{
		this.buyLeftBlock.SetActive(true);
		this.buyBlock.SetActive(true);
		timeTextRight = timeTextRightSpecialOffer;
		this.timeTextRightblockAndKey.gameObject.SetActive(false);
		this.timeTextLeftblockAndKey.gameObject.SetActive(true);
		this.leftHourglass.gameObject.SetActive(true);
		this.UnlockedText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds each item of items[0] with a plus separator between consecutive ones and none after the
	/// last: three items give two separators.
	/// </summary>
	private void ObjectsOneOffer(GameObject Offerparent, JSONNode data)
	{
		int cont = 0;
		int cantidad = data["items"][0].Count;
		foreach (JSONNode node in data["items"][0].Childs)
		{
			CreateReward(Offerparent, node);
			cont++;
			if (cont < cantidad)
				AddplusSeparator(Offerparent, true);
		}
	}

	/// <summary>
	/// Adds items[0] into the first parent and items[1] into the second, with no separators.
	/// </summary>
	private void ObjectsSelectOne(GameObject Offerparent,GameObject OfferparentLeft, JSONNode data)
	{
		int cont = 0;
		int cantidad = data["items"][0].Count;
		foreach (JSONNode node in data["items"][0].Childs)
		{
			CreateReward(Offerparent, node);
			cont++;
		}

		cont = 0;
		cantidad = data["items"][2].Count;
		foreach (JSONNode node in data["items"][1].Childs)
		{
			CreateReward(OfferparentLeft, node);
			cont++;
		}
	}

	/// <summary>
	/// Does nothing unless both offer products are set; writes the left product's localized price
	/// and a cost derived from Price and discount.
	/// </summary>
	private void FillPaymentDetails()
	{
		if (Rightproduct == null || Leftproduct == null) {
			return;
		}

		string firstOpt = Leftproduct.GetLocalizedPrice();
		newCost.text = firstOpt;
		oldCost.text = (Leftproduct.Price / 100 / (100 - discount)).ToString("F2");
	}

	/// <summary>
	/// Builds a reward from a JSON item's type, quantity and hideQuantity, then places it; a null
	/// item adds nothing.
	/// </summary>
	public void CreateReward(GameObject parent, JSONNode data)
	{
		if (data == null)
		{
			return;
		}

		RewardPRINOTRA rew = new RewardPRINOTRA();
		rew.type = (RewardTypes)(data["type"].AsInt);
		
		if (parent == blockAndKeyGridLeft || parent == selectOneGridLeft)
		{
		}
		else if (rew.type == RewardTypes.Coins || rew.type == RewardTypes.Coins) {
			rew.type = RewardTypes.Coins;
		}

		rew.quantity = data["quantity"].AsInt;
		rew.hideQuantity = data["hideQuantity"].AsInt;

		addRewardToContainer(parent, rew);
	}
	
	/// <summary>
	/// Tournament access rewards get no icon. Icons are wider in the special-offer layout. The
	/// parent must carry a RewardUI whose iconHolder receives the icon.
	/// </summary>
	public void addRewardToContainer(GameObject parent, RewardPRINOTRA reward)
	{
		if (reward.type == RewardTypes.FreeTournamentAccess)
		{	
			return;
		}

		float iconWidth = 1.5f;
		if (activeOfferType == eOfferType.specialOffer)
		{
			iconWidth = 2.5f;
		}

		RewardHelper.addRewardToContainer(parent.GetComponent<RewardUI>().iconHolder, reward, iconWidth);
	}

	/// <summary>
	/// rewardIcons[7] is the plus prefab, so the array needs at least eight entries. With
	/// ignoreLayout and a LayoutElement the plus leaves the layout flow, sits at a fixed offset and
	/// returns to full scale; otherwise it stays in the layout at 0.4 scale.
	/// </summary>
	public void AddplusSeparator(GameObject parent, bool ignoreLayout = false)
	{
		GameObject separator = Instantiate(rewardIcons[7], parent.GetComponent<RewardUI>().iconHolder.transform);
		separator.transform.localScale = new UnityEngine.Vector3(0.4f, 0.4f, 1);

		if (ignoreLayout)
		{
			LayoutElement iLayout = separator.GetComponent<LayoutElement>();
			if (iLayout != null)
			{
				iLayout.ignoreLayout = true;
				separator.transform.localPosition = new UnityEngine.Vector3(15, -9, 0);
				separator.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
			}
		}
	}

	/// <summary>
	/// A bad status shows an error overlay and keeps the current offer. On success the response
	/// carries the next offer, which replaces offersData and restarts the timer from its timer
	/// seconds; a null next offer means none follows.
	/// </summary>
	private void BuyOfferRealMoneyCallback(PRINOTRAProduct product, JSONNode response)
	{
		if (!Services.IsCorrectStatus(response["status"].AsInt))
		{
			UIOverlayManager.CreateErrorOverlay("Error", null);
			return;
		}

		User.instance.offersData = response["InAPPPurchases"]["offer"];
		if (User.instance.offersData != null)
		{
			offerTimeRight = DateTime.Now.AddSeconds(response["InAPPPurchases"]["offer"]["timer"].AsDouble);
		}

        // An analytics failure is caught and reported, so the offer panel is still rebuilt below.
        try
        {
			AnalyticsFTB.product_buyed(
				Payments.instance.GetTemporalProductBought().TransactionIdentifier,
				Payments.instance.GetTemporalProductBought().ProductIdentifier,
				product.Price,
				1,
				product.GetCurrencyCode(),
				product.GetTypeProduct()
            );
        }
        catch
        {
			FabricReporting.ReportarError("Evento Pagos", "Error al mandar el evento de pago de offer.");
        }

        ClearOffers();
        DisableButtons();
        LoadOffer();
    }

	/// <summary>
	/// Drops the cached offer so the reload takes the null path and hides the offer buttons.
	/// </summary>
	public void OcultarOfertas()
	{
		User.instance.offersData = null;
		ClearOffers();
		DisableButtons();
		LoadOffer();
	}

	/// <summary>
	/// The special offer sells only Leftproduct, so its right-hand buy button routes there.
	/// </summary>
	public void BuyRight()
	{		
		if (type == eOfferType.specialOffer)
		{
			BuyLeft();
		}
		else
		{
			Payments.instance.BuyProduct(Rightproduct, BuyOfferRealMoneyCallback, true);
		}
	}

	public void BuyLeft()
	{
		Payments.instance.BuyProduct(Leftproduct, BuyOfferRealMoneyCallback, false);
	}

	/// <summary>
	/// Compares the coin pack's gem price to the balance: too little opens the not-enough-resources
	/// view, otherwise the confirmation panel is filled and shown.
	/// </summary>
	public void ShowConfirmationPanel(ShopCoinsItem newItem)
	{
		if (newItem.priceData > User.instance.gems)
		{
			NotEnoughResourcesView.instance.Init(true, true, false);
			return;
		}
		confirmationPanel.Init(newItem);
		confirmationPanel.gameObject.SetActive(true);
	}
	#endregion
}
