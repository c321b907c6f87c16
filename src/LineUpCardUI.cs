using UnityEngine;

/// <summary>
/// One slot of a line-up strip (team selection, tournament): shows its card, or the empty slot when
/// it has none. On the team selection screen a tap takes the card out of the line-up.
/// </summary>
public class LineUpCardUI : MonoBehaviour
{
    public CardData data;
    public CardUI cardUI;
    public GameObject emptySlot;

    public void Init(CardData cd)
    {
        data = cd;
        UpdateInterfaceData();
    }

    public void UpdateInterfaceData()
    {
        bool hasCard = data != null;
        emptySlot.SetActive(!hasCard);
        cardUI.gameObject.SetActive(hasCard);
        if (hasCard)
        {
            cardUI.Init(data, false, false);
        }
    }

    public void OnClick()
    {
        GameObject album = GameObject.Find("AlbumController");
        if (album == null)
        {
            return;
        }

        albumController controller = album.GetComponent<albumController>();
        if (controller != null && controller.canRemoveCardsFromLineUp())
        {
            controller.RemoveCardLineUp(this);
        }
    }
}
