/*
 * One card entry in the gacha info list. Init shows the card's name and an info sprite chosen by
 * rarity (rarity 1 uses index 0), and takes the preview card from the popup in the scene. Pressing
 * the row shows that preview filled with this card, and releasing hides it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GachaInfoRow : MonoBehaviour
{
    [SerializeField]
    public TMP_Text title;
    public CardData cd;

    public CardUI carta;

    private bool drag;

    [SerializeField]
    public Image info;

    public void Init(CardData player)
    {
        cd = player;
        title.text = player.Name;
        info.sprite = CardUIHelper.instance.infoButtonImages[cd.Rarity - 1];
        carta = FindObjectOfType<GachaInfoPopUpView>().cartaUI;
    }

    public void OnPointerDown()
    {
        // The single preview is re-initialised on each press, so it always shows the row that was
        // pressed last.
        carta.Init(cd, false, false);
        carta.gameObject.SetActive(true);

    }
    public void OnPointerUp()
    {
        carta.gameObject.SetActive(false);

    }

}
