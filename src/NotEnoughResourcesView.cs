using TMPro;
using UnityEngine;

/// <summary>
/// Popup shown when the player cannot pay: it names the currency that is short (gems, coins or
/// runes) and can send the player to the shop.
/// </summary>
public class NotEnoughResourcesView : MonoBehaviour
{
    public static NotEnoughResourcesView instance;

    public GameObject mainHolder;
    public TMP_Text message;
    public GameObject goToShopButton;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (mainHolder.activeSelf && Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton())
        {
            Hide();
        }
    }

    /// <summary>
    /// gems: gems are short, otherwise coins; runes overrides both. showShopButton offers the way to
    /// the shop.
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

        goToShopButton.SetActive(showShopButton);
        BackControlManager.SetPopupActive(true);
        mainHolder.SetActive(true);
    }

    public void Hide()
    {
        mainHolder.SetActive(false);
        BackControlManager.SetPopupActive(false);
    }

    public void GoToShop()
    {
        Hide();
        TabBarManager.instance.ChangeScreen((int)Section.Shop);
    }
}
