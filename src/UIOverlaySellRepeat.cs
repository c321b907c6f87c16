/*
 * Confirmation dialog for selling repeated cards. SetValues shows the count and coin subtotal for
 * each rarity and stores the overall count and coins. venderCartas then asks the collection
 * service to destroy the repeated cards, reports the sale to analytics and destroys the dialog.
 * Close runs the optional callback before destroying, and cancelAction destroys without it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlaySellRepeat : MonoBehaviour
{
    public delegate void Object();

    public Text message;
    public Button btnAccept;
    public Button btnCancel;
    public System.Action CallBackFunction;

    //SELL
    public Text numberMitica;
    public Text coinsMitica;
    public Text numberLegend;
    public Text coinsLegend;
    public Text numberSuperstar;
    public Text coinsSuperstar;
    public Text numberStar;
    public Text coinsStar;
    public Text numberPro;
    public Text coinsPro;
    public Text coins;

    private int jugadoresParaVender;
    private int monedasConseguidas;

    public void Close()
    {
        // With no callback set, the dialog is simply destroyed.
        if (CallBackFunction != null)
        {
            CallBackFunction();
        }

        Destroy(this.gameObject);
    }

    public void SetMessage(string msg, bool hasRepeated)
    {
        // Only hasRepeated picks which localized text is shown.
        if (hasRepeated)
        {
            message.text = I18NDictionary.Get("collection", "collection_are_you_sure", "Are you sure you want to sell your repeated cards?");
        }
        else
        {
            message.text = I18NDictionary.Get("collection", "collection_no_repeated_cards", "You have no repeated cards.");
        }
    }


    public void SetCallBack(System.Action newCallback)
    {
        CallBackFunction = newCallback;
    }

    public void cancelAction()
    {
        Destroy(this.gameObject);
    }

    //SELL
    public void SetValues(int mitica, int legend, int superstar, int star, int pro)
    {
        numberMitica.text = mitica.ToString();
        numberLegend.text = legend.ToString();
        numberSuperstar.text = superstar.ToString();
        numberStar.text = star.ToString();
        numberPro.text = pro.ToString();

        // Stored so venderCartas can tell whether anything is for sale and report the count.
        jugadoresParaVender = mitica + legend + superstar + star + pro;

        var rarity = RarityDontDestroy.instance;

        var miticaprice = rarity.GetPrice(RarityDontDestroy.Types.Mitica);
        var legendprice = rarity.GetPrice(RarityDontDestroy.Types.Legend);
        var superstarPrice = rarity.GetPrice(RarityDontDestroy.Types.Superstar);
        var starPrice = rarity.GetPrice(RarityDontDestroy.Types.Star);
        var proPrice = rarity.GetPrice(RarityDontDestroy.Types.Pro);

        // Each subtotal is the count times the unit price: 3 Pro cards at a price of 10 show 30.
        coinsMitica.text = (mitica * miticaprice).ToString();
        coinsLegend.text = (legend * legendprice).ToString();
        coinsSuperstar.text = (superstar * superstarPrice).ToString();
        coinsStar.text = (star * starPrice).ToString();
        coinsPro.text = (pro * proPrice).ToString();

        // The sum of the five subtotals, shown in the total field and sent to analytics.
        monedasConseguidas =
            (mitica * miticaprice) + (legend * legendprice) + (superstar * superstarPrice) + (star * starPrice) +
            (pro * proPrice);
        coins.text = monedasConseguidas.ToString();
    }

    public void venderCartas()
    {
        // With nothing to sell, this does nothing and the dialog stays open.
        if (jugadoresParaVender > 0)
        {
            CollectionServices.GetInstance().DestroyRepeatedCards();

            AnalyticsFTB.Event_Player_Sold(jugadoresParaVender, monedasConseguidas, jugadoresParaVender);

            // Ends through cancelAction, so a callback set with SetCallBack is not run after a
            // sale.
            cancelAction();
        }
    }
}
