/*
 * Header row for a rarity group in the info popup; Init sets its label text and rarity icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GachaInfoTitle : MonoBehaviour
{
    [SerializeField]
    public Image icon;

    [SerializeField]
    public TMP_Text title;

    public void Init(string title, Sprite img)
    {
        this.title.text = title;
        icon.sprite = img;
    }
}
