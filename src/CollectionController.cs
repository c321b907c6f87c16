using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Collection screen: one page of cards per tribe through CollectionPage (page index i shows the
/// cards of team i + 1; the last page shows the cards of several tribes), with the count of the
/// cards the user owns.
/// </summary>
public class CollectionController : MonoBehaviour
{
    public static CollectionController instance;

    public GameObject cardPrefab;
    public ScrollRect scroll;
    public CollectionPage page;
    public TMP_Text ownedText;

    public int currentPage = 0;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        recarga();
    }

    /// <summary>
    /// Recounts the owned cards and refills the current page, after a sale or when the screen opens.
    /// </summary>
    public void recarga()
    {
        BuildAndSortLocalList();
        FillPageCurrent();
    }

    public void BuildAndSortLocalList()
    {
        ownedText.text = User.instance.collection.Count + " / " + CardRepository.Instance.cards.Count;
    }

    public void FillPageCurrent()
    {
        page.FillPage((Team)currentPage);
    }

    /// <summary>
    /// The sell-repeated button: the dialog with the spare copies by rarity that the sale takes (reward
    /// cards keep theirs).
    /// </summary>
    public void SellRepeated()
    {
        int[] spares = new int[7];
        foreach (CardData card in User.instance.collection.Values)
        {
            if (!card.IsReward)
            {
                spares[card.Rarity] += card.counter;
            }
        }
        UIOverlayManager.CreateTextOverlaySellRepeat("", spares.Sum() > 0, spares[5], spares[4], spares[3], spares[2], spares[1]);
    }

    /// <summary>
    /// Tribe tab: 0 to 3 are the four tribes, 4 the cards of several tribes.
    /// </summary>
    public void SelectPage(int pageIndex)
    {
        currentPage = pageIndex;
        FillPageCurrent();
    }
}
