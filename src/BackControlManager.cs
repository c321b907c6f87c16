/*
 * Static gate for the back key: Escape is refused while a payment is in progress or a season
 * reward controller instance exists, and a separate popup flag is stored but not consulted here.
 */
using UnityEngine;

public class BackControlManager : MonoBehaviour
{
    static bool popupActive = false;

    public static void SetPopupActive(bool active)
    {
        popupActive = active;
    }

    public static bool GetPopupActive()
    {
        return popupActive;
    }


    public static bool CanProcessEscapeButton()
    {
        //Si estamos pagando no queremos poder retroceder de pantalla
        if (Payments.instance.IsPaying())
        {
            return false;
        }

        if(SeasonRewardCtrl.instance != null)
        {
            return false;
        }

        return true;
    }
}
