/*
 * Shows the daily coin bonus. A static raw JSON payload, set outside this class, decides whether
 * the bonus should appear. Init builds DailyBonusData from that payload and adds one item per
 * gemsArray entry, telling each item whether its index is before, at, or the last one. It then
 * shows the current amount and clears the payload so the bonus is used once. CoinsDoubleReward
 * grants the current amount again and starts a rewarded ad.
 */
using SimpleJSON;
using UnityEngine;

public class DailyBonusViewCoins : DailyBonusView {

	public Sprite smallCoins;
	public Sprite mediumCoins;
	public Sprite bigCoins;
	public Sprite hugeCoins;
	public static DailyBonusViewCoins instance;

	public static JSONNode dataRaw;

	public void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// The double-reward button is hidden when home daily-coin ads are off; a null button is
		// left alone.
		if(HomeAdsPlacementManager.instance.dailyCoinsActive == false && doubleButton != null){
			doubleButton.SetActive(false);
		}
	}

	static public bool ShouldShowDailyBonus(){
		return DailyBonusViewCoins.dataRaw!=null;
	}

	public void Init(){
		
		this.isCoin = true;
		
		this.data = new DailyBonusData(dataRaw);
		for(int i = 0; i<data.gemsArray.Length; i++){
			var item = Instantiate(itemPrefab,this.itemsHolder);
			item.Init(data.gemsArray[i],i<data.currentBonusIndex, i==data.currentBonusIndex, i==(data.gemsArray.Length-1),false);
		}

		// Sprite thresholds are inclusive: 10 gives smallCoins, 30 gives mediumCoins, 100 gives
		// bigCoins and 101 gives hugeCoins.
		gemsImage.sprite = GetImageFromAmount(data.gemsArray[data.currentBonusIndex]);
		amountText.text = data.gemsArray[data.currentBonusIndex].ToString();

		// Clearing the payload makes ShouldShowDailyBonus return false until new data is set.
		dataRaw = null;
	}

	public Sprite GetImageFromAmount(int amount){
		if(amount <= 10){
			return this.smallCoins;
		}
		if (amount <= 50) {
			return this.mediumCoins;
		}
		if (amount <= 100) {
			return this.bigCoins;
		}
		return this.hugeCoins;
	}

	public void CoinsDoubleReward(){
		Home.AddRewards(data.gemsArray[data.currentBonusIndex],0,0);
		UnityAdsFTB.instance.ShowAd("rewardedVideo", UnityAdsType.DOUBLE_DAILY_REWARDS_COINS);
	}
}
