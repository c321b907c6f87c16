/*
 * Builds a coin pack's confirmation text from localized fragments plus the item's price, amount
 * and optional bonus, then buys and hides. Init must run before ConfirmPurchase, because
 * ConfirmPurchase calls Buy on the stored item.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class CoinPurchaseConfirmation : MonoBehaviour
{
    [SerializeField] public TMP_Text description;
    [SerializeField] public ShopCoinsItem item;

    public void Init(ShopCoinsItem newItem)
    {
        item = newItem;
        // Each Get call passes a section, a key and a fallback text, and the fragments are joined
        // with single spaces around the numbers.
        string descriptionText = I18NDictionary.Get("coin_confirmation", "do_you_want_to_spend", "¿Quieres gastar") + " " +
            newItem.priceData + " " + I18NDictionary.Get("coin_confirmation", "spend_gems_to_get", "gemas para conseguir") + " " +
            newItem.amountData + " " + I18NDictionary.Get("coin_confirmation", "earn_coins", "monedas?");

        // The bonus sentence is appended only when bonusData is nonzero; a bonus of 0 leaves just
        // the spend question.
        if (newItem.bonusData != 0)
        {
            descriptionText += " " + I18NDictionary.Get("coin_confirmation", "you_will_also_get", "Conseguírás además") +
                " " + newItem.bonusData + " " + I18NDictionary.Get("coin_confirmation", "earn_extra_coins", "monedas extra.");
        }

        description.SetText(descriptionText);
    }

    public void ConfirmPurchase()
    {
        item.Buy();
        // The dialog stays visible for 0.1 seconds after Buy before the coroutine deactivates it.
        StartCoroutine(WaitAndHide());
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public IEnumerator WaitAndHide()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }
}
