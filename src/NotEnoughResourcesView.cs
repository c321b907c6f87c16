using TMPro;
using UnityEngine;

/// <summary>
/// Popup shown when the player cannot pay: it names the currency that is short (gems, coins or
/// runes).
/// </summary>
public class NotEnoughResourcesView : MonoBehaviour
{
    public static NotEnoughResourcesView instance;

    public GameObject mainHolder;
    public TMP_Text message;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// gems: gems are short, otherwise coins; runes overrides both. The view has no shop button, so
    /// showShopButton changes nothing.
    /// </summary>
    public void Init(bool gems, bool showShopButton, bool runes)
    {
        if (runes)
        {
            message.text = I18NDictionary.Get("error", "error_not_enough_runes", "Runas insuficientes");
        }
        else if (gems)
        {
            message.text = I18NDictionary.Get("error", "error_not_enough_gems", "Gemas insuficientes");
        }
        else
        {
            message.text = I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes");
        }

        BackControlManager.SetPopupActive(true);
        mainHolder.SetActive(true);
    }

    public void Hide()
    {
        mainHolder.SetActive(false);
        BackControlManager.SetPopupActive(false);
    }
}
