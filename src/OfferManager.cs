using System;
using UnityEngine;

/// <summary>
/// The offer chest: its items show once the chest has opened. GetRemainingTime gives the seconds
/// left on the running offer (0 when none runs).
/// </summary>
public class OfferManager : MonoBehaviour
{
    public GameObject items;

    public void ShowItems()
    {
        items.SetActive(true);
    }

    public static double GetRemainingTime()
    {
        if (User.instance.offersData == null)
        {
            return 0;
        }

        double seconds = (ShopManager.offerTimeRight - DateTime.Now).TotalSeconds;
        return seconds > 0 ? seconds : 0;
    }
}
