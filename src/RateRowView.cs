/*
 * A single rate line that sets the title, the icon and the chance text with "%" appended, so "2.5"
 * shows as "2.5%".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RateRowView : MonoBehaviour
{
    [SerializeField]
    public Image icon;

    [SerializeField]
    public TMP_Text title;

    [SerializeField]
    public TMP_Text rate;

    public void Init(string title, string rate, Sprite iconSprite)
    {
        this.title.text = title;
        this.rate.text = rate + "%";
        icon.sprite = iconSprite;
    }
}
