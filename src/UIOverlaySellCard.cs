/*
 * The caller sets the card with iniciaCarta and the price with priceCard; venderCarta then asks
 * CollectionServices to destroy that card id, logs the sale with the stored price and removes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sell-one-card dialog: shows the card and the coins it brings, and sells one copy when confirmed.
/// </summary>
public class UIOverlaySellCard : MonoBehaviour
{
    public Text message;
    public Text coins;
    public CardUI card;
    public System.Action CallBackFunction;

    private int idCarta;
    private int precio;

    public void Close()
    {
        // Only Close runs the callback; cancelAction and venderCarta remove the dialog without it.
        if (CallBackFunction != null)
        {
            CallBackFunction();
        }

        Destroy(this.gameObject);
    }

    public void SetCallBack(System.Action newCallback)
    {
        CallBackFunction = newCallback;
    }

    public void priceCard(int price)
    {
        precio = price;
        coins.text = price.ToString();
    }

    public void iniciaCarta(int id)
    {
        idCarta = id;
        message.text = I18NDictionary.Get("collection", "sell_card", "¿Vender una copia de esta carta?");
        CardData cardData = User.instance.GetCard(id);
        // An id missing from the collection leaves the card view as it was.
        if (cardData != null)
        {
            card.Init(cardData, false, false);
        }
    }

    public void cancelAction()
    {
        Destroy(this.gameObject);
    }

    public void venderCarta()
    {
        CollectionServices.GetInstance().DestroyCard(idCarta);
        // precio stays 0 unless priceCard ran first.
        AnalyticsFTB.Event_Player_Sold(1, precio, 1);
        cancelAction();
    }
}
