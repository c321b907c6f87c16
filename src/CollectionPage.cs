/*
 * Builds one scrollable collection page for a team. FillPage destroys any cards spawned earlier,
 * keeps the repository cards that belong to the team, instantiates a prefab for each, initialises
 * it and then scrolls to the top. Awake must run first so the parent ScrollRect is cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionPage : MonoBehaviour {

    private ScrollRect scroll;
    public CollectionCardController[] pageCards;    

    public void Awake()
    {
        // Cached once here, because SetScrollAtTop dereferences it after every fill.
        scroll = GetComponentInParent<ScrollRect>();
    }

    public void FillPage(Team t)
    {
        // Destroying the old instances before reallocating keeps repeated FillPage calls from
        // leaving orphaned card objects under this page.
        if (pageCards != null)
        {
            for (int i = 0; i < pageCards.Length; i++)
            {
                if (pageCards[i] != null)
                {
                    Destroy(pageCards[i].gameObject);
                    pageCards[i] = null;
                }
            }
        }

        pageCards = new CollectionCardController[200];

        // Filling starts at index 1, so slot 0 stays null.
        int j = 1;
        foreach (int cardId in CardRepository.Instance.cards.Keys)
        {
            if (CardRepository.Instance.cards[cardId].Teams.Count == 1)
            {
                // Team ids in Teams are one higher than the enum value: for a team whose enum
                // value is 2, only cards with Teams[0] == 3 pass.
                if (CardRepository.Instance.cards[cardId].Teams[0] != (int)t + 1)
                {
                    continue;
                }
            }
            else
            {
                // Cards listed under several teams appear only on the Nubis page.
                if(t != Team.Nubis)
                {
                    continue;
                }
            }

            pageCards[j] = Instantiate(CollectionController.instance.cardPrefab, transform).GetComponent<CollectionCardController>();
            pageCards[j].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            if (CardRepository.Instance.cards[cardId].IsReward) {
                CardData newData = new CardData();
                newData.CopyValues(CardRepository.Instance.cards[cardId]);
                newData.UpdateAsRewardCard();                
            }


            // A copy the user owns is shown in place of repository data, and the collection wins
            // when both dictionaries hold the id.
            if (User.instance.collection.ContainsKey(cardId) || User.instance.lineUpCards.ContainsKey(cardId))
            {
                pageCards[j].Init(User.instance.collection.ContainsKey(cardId) ? User.instance.collection[cardId] : User.instance.lineUpCards[cardId]);
            }
            else
            {
                pageCards[j].Init(CardRepository.Instance.GetCardData(cardId));
            }

            j++;
        }

        SetScrollAtTop();
    }

    private void SetScrollAtTop()
    {
        scroll.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Returns the array size (200), not the number of cards placed.
    /// </summary>
    public int GetCardsPerPage()
    {
        return pageCards.Length;
    }
}
