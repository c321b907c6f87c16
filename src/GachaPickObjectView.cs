/*
 * Shows one slot of a gacha pull: the picked card when one is known, otherwise the scroll image of
 * the slot's team.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GachaPickObjectView : MonoBehaviour
{
    public Image scrollImg;
    public CardUI card;
    public int tribe;

    public void SetStatus(int team, int cardId)
    {
        CardData cardData = null;
        tribe = team;
        // Ids of 0 or less mean nothing is picked; an owned card comes from the user's collection,
        // and any other card from the repository.
        if (cardId > 0)
        {
            if (User.instance.collection.ContainsKey(cardId))
                cardData = User.instance.GetCard(cardId);
            else
                cardData = CardRepository.Instance.GetCardData(cardId);
        }
        if (cardData != null)
        {
            scrollImg.gameObject.SetActive(false);
            card.Init(cardData, false, false);
            card.gameObject.SetActive(true);
        }
        else
        {
            // Teams are 1-based, so team 1 uses scrollsByTeam[0].
            scrollImg.sprite = GachaProgressView.instance.scrollsByTeam[team-1];
            scrollImg.gameObject.SetActive(true);
            card.gameObject.SetActive(false);
        }
    }
}
