using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overlay that lays out the cards just opened from a pack, shares a screenshot of them on
/// Facebook and then closes.
/// </summary>
public class FichasScreenshoot : AbstractShareMatch
{
    public Transform cardsHolder;
    public GameObject cardPrefab;

    public void init(List<int> Ids_fichas)
    {
        foreach (int id in Ids_fichas)
        {
            CardData cardData = CardRepository.Instance.GetCardData(id);
            if (cardData != null)
            {
                Instantiate(cardPrefab, cardsHolder).GetComponent<CardUI>().Init(cardData, false, false);
            }
        }
        StartCoroutine(Share());
    }

    /// <summary>
    /// The screenshot is taken once the cards have been drawn, at the end of the frame.
    /// </summary>
    IEnumerator Share()
    {
        yield return new WaitForEndOfFrame();
        ShareScreenshotOnFB();
        Destroy(gameObject);
    }
}
