/*
 * Drives the tournament entry popup. On Start it fetches the tournament payment product and fills
 * three reward labels from Tournament's reward list. It then shows either a locked view naming the
 * minimum league or the paid view with coin and real-money prices. Paying with coins checks the
 * balance or the free-tournament flag, shows a spinner and registers. Paying with money buys the
 * product through Payments and passes the server response to RegisterWithPaymentCB. The static
 * instance points to whichever popup awoke last.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;

public class PopupOverlay : MonoBehaviour
{

    public static PopupOverlay instance; // singleton-like pattern


    public Text realmoneyPriceText;
    public Text coinsPriceText;
    public Text recompensa1;
    public Text recompensa2;
    public Text recompensa3;

    public GameObject btnFree;
    public Button btnCoins, btnMoney;

    //Este producto se utiliza solo para el overlay del torneo.
    private PRINOTRAProduct temporalProduct;

    public GameObject lockedBlock;
    public Text lockedMessage;

    // Coins necesarias para participar en el torneo
    private int coinsNecesarios;

    void Awake()
    {
        // se debe asignar cuando el objeto está activado
        instance = this;
    }

    void Start()
    {
        // Product and rewards are set before the access check, so the locked view also has its
        // reward labels. temporalProduct must exist before ConfigurePayTournamentView reads its
        // localized price.
        ConfigureTemporalProduct();
        ConfigureRewards();

        if (!User.instance.CanAccessTournament())
        {
            ConfigureLockedTournamentView();
            return;
        }

        ConfigurePayTournamentView();
    }

    private void ConfigureLockedTournamentView()
    {
        // The localized text, or its Spanish fallback, is followed directly by
        // Config.tournamentMinLeague.
        lockedMessage.text = I18NDictionary.Get("torneo", "texto_lock", "Se desbloquea en la división ") + Config.tournamentMinLeague;
        lockedBlock.gameObject.SetActive(true);
        btnCoins.gameObject.SetActive(false);
        btnMoney.gameObject.SetActive(false);
    }

    private void ConfigureFreeTournamentView()
    {
        btnFree.gameObject.SetActive(true);
        btnCoins.gameObject.SetActive(false);
        btnMoney.gameObject.SetActive(false);
    }

    private void ConfigurePayTournamentView()
    {
        btnFree.gameObject.SetActive(false);
        btnCoins.gameObject.SetActive(true);
        btnMoney.gameObject.SetActive(true);
        realmoneyPriceText.text = temporalProduct.GetLocalizedPrice();
        coinsPriceText.text = Config.tournamentRegisterPrice.ToString();
    }

    /// <summary>
    /// Obtiene el producto de pago del torneo.
    /// </summary>
    private void ConfigureTemporalProduct()
    {
        Payments payments = Payments.instance;
        temporalProduct = payments.GetTournamentPaymentBundle();
    }

    private void ConfigureRewards()
    {
        List<RewardPRINOTRA> rewards = Tournament.GetRewardList();
        // Needs at least three entries added through Tournament.AddReward, or indexing throws
        // ArgumentOutOfRangeException; each label reads quantity, a space, then name.
        recompensa1.text = rewards[0].GetQuantity() + " " + rewards[0].GetName();
        recompensa2.text = rewards[1].GetQuantity() + " " + rewards[1].GetName();
        recompensa3.text = rewards[2].GetQuantity() + " " + rewards[2].GetName();
    }

    //Compra del torneo con coins
    public void PagarCoins()
    {
        coinsNecesarios = Config.tournamentRegisterPrice;
        // With a price of 100 and 80 coins, the error overlay appears unless FreeTournament is
        // set, which skips the balance check.
        if (User.instance.coins >= coinsNecesarios || User.instance.FreeTournament)
        {
            UIOverlayManager.CreateTimedSpinner(0);
            // Ha superado la comprobación de las monedas
            ServicesTournament.GetInstance().Register();
        }
        else
        {
            // No tiene suficientes monedas para inscribirse en el torneo
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error", "error_not_enough_coins", "Coins insuficientes"), null);
        }
    }

    //Compra del torneo con Dolar
    public void PagarDinero()
    {
        // Payments calls ProcessFinishProductBought with the product and the server's JSON
        // response when the purchase completes.
        Payments.instance.BuyProduct(temporalProduct, ProcessFinishProductBought, false);
    }

    public void CerrarOverlay()
    {
        // Destroys the whole popup GameObject, not just this component.
        UnityEngine.GameObject.Destroy(gameObject);
    }

    public void ProcessFinishProductBought(PRINOTRAProduct product, SimpleJSON.JSONNode response)
    {
        // The purchase response is forwarded so registration is tied to the real-money payment
        // rather than a coin charge.
        ServicesTournament.GetInstance().RegisterWithPaymentCB(response);
    }
}
