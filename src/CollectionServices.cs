/*
 * Singleton that sends card-collection requests to the "Coleccion" service through
 * Services.instance.GetService and applies each reply in a matching callback that updates
 * User.instance and the collection screens. Two fields carry state from request to reply:
 * cardIDSell holds the id from the latest DestroyCard for DestroyCardCB, and cdTemp holds the
 * collection copy found by LevelUpCard for LevelUpCardCB. So each callback relies on its request
 * method having run first. Coins from destroy replies are added to the local balance, while the
 * level-up reply replaces it.
 */
using UnityEngine;
using SimpleJSON;
public class CollectionServices
{

    private static CollectionServices instance;
    private int cardIDSell;
    public bool fakeJSON;
    private CardData cdTemp;

    /// <summary>
    /// Created lazily on first call with plain new, since the class is not a MonoBehaviour; later
    /// calls return the same object.
    /// </summary>
    public static CollectionServices GetInstance()
    {
        if (instance == null)
        {
            instance = new CollectionServices();
        }
        return instance;
    }

    public void DestroyCard(int cardID)
    {
        WWWForm form = new WWWForm();
        form.AddField("players", cardID);
        var service = "Coleccion";
        var method = "destroyCard";
        // Kept so DestroyCardCB can find the sold card once the reply arrives.
        cardIDSell = cardID;
        Services.instance.GetService(service, method, form, DestroyCardCB);
    }

    public void DestroyRepeatedCards()
    {
        WWWForm form = new WWWForm();
        var service = "Coleccion";
        var method = "destroyRepeatedCards";
        Services.instance.GetService(service, method, form, DestroyRepeatedCardsCB);
    }

    public void CompletedAction()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", 1);
        var service = "Coleccion";
        var method = "getBonusCard";
        Services.instance.GetService(service, method, form, CompletedActionCB);
    }

    public void LevelUpCard(CardData cd)
    {
        
        // The level-up works on the user's own copy from the collection, not on the passed object;
        // if the id is absent the overlay closes, the error is reported and no spinner or request
        // is started.
        User.instance.collection.TryGetValue(cd.Id, out cdTemp);

        if (cdTemp == null)
        {
            CollectionOverlayController.instance.Close();
            FabricReporting.ReportarError("Level up warrior", "Id warrior: " + cd.Id);
            Debug.LogError("ERROR: no se ha podido subir de nivel la carta");
            return;
        }
        UIOverlayManager.CreateTimedSpinner(0f);
        WWWForm form = new WWWForm();
        form.AddField("idWarrior", cd.Id);
        var service = "Coleccion";
        var method = "levelWarriorUp";
        Services.instance.GetService(service, method, form, LevelUpCardCB); 
    }

    public void LevelUpCardCB(JSONNode response)
    {
        // Removed before the status check so the spinner also goes away on failure.
        UIOverlayManager.DestroySpinner();
        
        // With fakeJSON set, the server reply is replaced by a fixed success reply that then takes
        // the normal path.
        if (fakeJSON)
        {
            response = JSON.Parse("{\r\n  \"status\": \"0\", \r\n \"coins\":\"8000\" \r\n}");
        }
        
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            Debug.LogError("ERROR: " + (string)response["reason"]);
            CollectionOverlayController.instance.evolving = false;
            return;
        }
        CollectionOverlayController.instance.continueSignal = true;
        cdTemp.LevelUp();
        CollectionOverlayController.instance.newCardData = cdTemp;

        // Either or both static cardToLvlUp fields may be set, and each one that is set gets its
        // card updated from cdTemp.
        if (CollectionCardController.cardToLvlUp != null)
        {
            User.instance.LevelUpCardOfUser(CollectionCardController.cardToLvlUp.GetData(), cdTemp);
        }
        if (LineupCardController.cardToLvlUp != null)
        {
            User.instance.LevelUpCardOfUser(LineupCardController.cardToLvlUp.data, cdTemp);
        }
        // A missing coins value keeps the local balance; a 0 (the last coins spent) sets it.
        if (response["coins"] != null)
        {
            User.instance.coins = response["coins"].AsInt;
        }
        CollectionOverlayController.instance.evolving = true;
        CollectionOverlayController.instance.buyBtn.interactable = false;
        CollectionOverlayController.instance.StartCoroutine(CollectionOverlayController.instance.AnimacionDestello());
        TabBarManager.instance.RefreshBadgeNotifications();
    }

    public void DestroyCardCB(JSONNode response)
    {
        // The coins value is a gain added to the balance: 500 coins held and "40" in the reply
        // gives 540. int.Parse throws if the value is not a number.
        string coins = response["Coleccion"]["coins"].Value;
        User.instance.coins = User.instance.coins + int.Parse(coins);

        UserHeaderInfo.instance.UpdateCoins();

        // If the sold card is no longer found the coins stay credited, but the counter and the
        // collection reload are skipped.
        CardData cardData = User.instance.GetCard(cardIDSell);
        if (cardData == null)
            return;
        cardData.ReduceCounter();
        CollectionController.instance.recarga();
    }

    public void DestroyRepeatedCardsCB(JSONNode response)
    {
        string coins = response["Coleccion"]["coins"].Value;
        User.instance.SetCardAsMinimalQuantity();
        User.instance.coins = User.instance.coins + int.Parse(coins);

        UserHeaderInfo.instance.UpdateCoins();

        CollectionController.instance.recarga();
    }

    public void CompletedActionCB(JSONNode response)
    {
        //Comprobar si la llamada no ha salido correctamente.
        if (!Services.IsCorrectStatus(response["status"].AsInt))
            return;
        
        int rewardCardId = response["Coleccion"]["player"].AsInt;
        // A player id of zero or less means the reply carries no reward card.
        if (rewardCardId <= 0)
            return;
        
        User.instance.AddPlayer(rewardCardId, false);
        UIOverlayManager.CreateRewardMessage(rewardCardId);
    }
}
