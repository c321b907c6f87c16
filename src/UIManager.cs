using UnityEngine;

/// <summary>
/// Opens the card popups of Home: the card overlay (info and level-up) and the card history. Each
/// hides the other, so closing the history reopens the overlay on the same card.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public CollectionOverlayController cardOverlay;
    public CollectionPlayerHistoryController cardHistory;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// With isLvlUp the overlay shows the level-up panel when the card has the experience for it;
    /// otherwise it shows the card's info.
    /// </summary>
    public void OpenCardOverlay(CardData data, bool isLvlUp)
    {
        cardHistory.gameObject.SetActive(false);
        cardOverlay.gameObject.SetActive(true);
        cardOverlay.Init(data, isLvlUp, true);
        // The collection is a screen of Home, not the "Collection" scene the card looks for: opened
        // from it, a tap on the card sells a copy.
        cardOverlay.cardObj.isColeccion = CollectionController.instance != null && CollectionController.instance.isActiveAndEnabled;
    }

    public void OpenCardHistory(CardData data)
    {
        cardOverlay.gameObject.SetActive(false);
        cardHistory.gameObject.SetActive(true);
        cardHistory.Init(data);
    }
}
