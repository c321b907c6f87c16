using TMPro;
using UnityEngine;

/// <summary>
/// One day of the daily bonus strip: its amount, and whether it was already collected, is today's
/// or is the last day.
/// </summary>
public class DailyBonusItem : MonoBehaviour
{
    public TMP_Text amountText;
    public GameObject collectedMark;
    public GameObject todayMark;
    public GameObject lastDayMark;
    public GameObject gemIcon;
    public GameObject coinIcon;

    public void Init(int amount, bool collected, bool today, bool lastDay, bool gem)
    {
        amountText.text = amount.ToString();
        collectedMark.SetActive(collected);
        todayMark.SetActive(today);
        lastDayMark.SetActive(lastDay);
        gemIcon.SetActive(gem);
        coinIcon.SetActive(!gem);
    }
}
