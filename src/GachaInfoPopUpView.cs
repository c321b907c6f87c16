/*
 * Builds a list of card rows for one gacha, grouped by rarity and ordered from the highest rarity
 * index down. For each rarity it adds a special-group title and that group's cards when the
 * special chance is not "0". It then adds a normal-group title and every card of that rarity from
 * the card repository when the normal chance is not "0". The rows are built in a coroutine that
 * waits one frame after each group, which spreads the instantiation over several frames. Init must
 * be called with the data after the popup is created, and the rows use this view's cartaUI as
 * their shared preview card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaInfoPopUpView : MonoBehaviour
{

    [SerializeField]
    public CardUI cartaUI;

    [SerializeField]
    public Transform rowsHolder;

    [SerializeField]
    public GachaInfoRow rowPrefab;

    [SerializeField]
    public GachaInfoTitle titlePrefab;

    [SerializeField]
    public Sprite[] normalRarityIcons;

    [SerializeField]
    public Sprite[] favRarityIcons;

    private GachaData data;

    public void Init(GachaData data)
    {
        this.data = data;
        StartCoroutine(InstantiateRows());
    }

    private IEnumerator InstantiateRows()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        // Counting down puts the highest rarity first. With three entries, i is 2, 1 and 0, which
        // means rarities 3, 2 and 1. specialChances must have at least as many entries as
        // normalChances.
        for (int i = data.normalChances.Length - 1; i >= 0; i--)
        {
            // Chances are strings, so a group is skipped only when its text is exactly "0".
            if (data.specialChances[i] != "0")
            {
                GachaInfoTitle specialTitle = Instantiate(titlePrefab, rowsHolder);
                specialTitle.Init(I18NDictionary.Get("rarity", "title_" + (i + 1), "Rareza_" + (i + 1)) + " " + data.specialLabel, GetSpriteForRarity(i, true));
                InstantiateSpecialListByRarity(i + 1);
            }

            yield return wait;

            if (data.normalChances[i] != "0")
            {
                GachaInfoTitle normalTitle = Instantiate(titlePrefab, rowsHolder);
                normalTitle.Init(I18NDictionary.Get("rarity", "title_" + (i + 1), "Rareza_" + (i + 1)), GetSpriteForRarity(i, false));
                InstantiateNormalListByRarity(i + 1);
            }
            yield return wait;
        }
    }

    private void InstantiateSpecialListByRarity(int rarity)
    {
        // rarity is 1-based, so rarity 3 reads specials[2]. That list holds card ids, which are
        // resolved through the card repository.
        for(int i = 0; i< data.specials[rarity - 1].Count; i++)
        {
            GachaInfoRow infoRow = Instantiate(rowPrefab, rowsHolder);

            infoRow.Init(CardRepository.Instance.GetCardData(data.specials[rarity - 1][i]));
        }
    }

    private void InstantiateNormalListByRarity(int rarity)
    {
        var list = CardRepository.Instance.GetPlayerByRarity(rarity);
        for (int i = 0; i < list.Count; i++)
        {
            GachaInfoRow infoRow = Instantiate(rowPrefab, rowsHolder);

            infoRow.Init(list[i]);
        }
    }

    /// <summary>
    /// rarity here is the zero-based loop index i, not the 1-based rarity number.
    /// </summary>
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
