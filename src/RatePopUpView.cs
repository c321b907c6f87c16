/*
 * Lists drop rates per rarity, highest index first. For each rarity it adds a special row and then
 * a normal row, each only when its chance string is not "0". Unlike the info popup, all rows are
 * built at once inside Init. Icons come from the fav or normal array by zero-based index, and
 * Close destroys the popup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RatePopUpView : MonoBehaviour
{

    [SerializeField]
    public Transform rowsHolder;

    [SerializeField]
    public RateRowView rowPrefab;

    [SerializeField]
    public Sprite[] normalRarityIcons;

    [SerializeField]
    public Sprite[] favRarityIcons;

    public void Init(GachaData data)
    {
        // With two entries, i is 1 then 0, so rarity 2 rows appear above rarity 1 rows.
        // specialChances must be at least as long as normalChances.
        for (int i = data.normalChances.Length - 1; i >= 0; i--)
        {
            if(data.specialChances[i] != "0")
            {
                RateRowView row = Instantiate(rowPrefab, rowsHolder);
                row.Init(I18NDictionary.Get("rarity", "title_" + (i + 1), "Rareza_" + (i + 1)) + " " + data.specialLabel, data.specialChances[i], GetSpriteForRarity(i, true));
            }
            if(data.normalChances[i] != "0")
            {
                RateRowView normalRow = Instantiate(rowPrefab, rowsHolder);
                normalRow.Init(I18NDictionary.Get("rarity", "title_" + (i + 1), "Rareza_" + (i + 1)), data.normalChances[i], GetSpriteForRarity(i, false));
            }
            
        }
    }

    Sprite GetSpriteForRarity(int rarity, bool isFav = false)
    {
        if (isFav)
        {
            return favRarityIcons[rarity];
        }
        else
        {
            return normalRarityIcons[rarity];
        }
    }


    public void Close()
    {
        Destroy(this.gameObject);
    }
}
