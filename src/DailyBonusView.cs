using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily login bonus in gems (DailyBonusViewCoins is the coins one). It shows the days of the
/// bonus and today's amount; the server has already credited it, so collecting only lets the
/// amount fly into the header through Home.AddRewards.
/// </summary>
public class DailyBonusView : MonoBehaviour
{
    /// <summary>
    /// Set from the login reply; shown once, then cleared.
    /// </summary>
    public static JSONNode dataRaw;

    public DailyBonusData data;
    public bool isCoin = false;

    public DailyBonusItem itemPrefab;
    public Transform itemsHolder;
    public Image gemsImage;
    public TMP_Text amountText;
    public GameObject doubleButton;

    public static bool ShouldShowDailyBonus()
    {
        return dataRaw != null;
    }

    public void Init()
    {
        isCoin = false;
        data = new DailyBonusData(dataRaw);
        for (int i = 0; i < data.gemsArray.Length; i++)
        {
            DailyBonusItem item = Instantiate(itemPrefab, itemsHolder);
            item.Init(data.gemsArray[i], i < data.currentBonusIndex, i == data.currentBonusIndex, i == data.gemsArray.Length - 1, true);
        }
        amountText.text = data.gemsArray[data.currentBonusIndex].ToString();
        dataRaw = null;
    }

    /// <summary>
    /// Collect button: today's amount goes to the coins or the gems of the header, and the view
    /// closes.
    /// </summary>
    public void Collect()
    {
        int amount = data.gemsArray[data.currentBonusIndex];
        if (isCoin)
        {
            Home.AddRewards(amount, 0, 0);
        }
        else
        {
            Home.AddRewards(0, amount, 0);
        }

        if (Home.instance != null)
        {
            Home.instance.TriggerRewards();
        }
        Destroy(gameObject);
    }
}
