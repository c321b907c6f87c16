/*
 * Plays the tournament welcome sequence: Init places one card visual per position from the sorted
 * lineup, starts the Animator and, if sound effects are on, plays the welcome sound while music is
 * lowered for the clip's length. CreateLineUp forwards a slot index to
 * TournamentController.FillSpecificLineUp, and DestroyWelcome removes the object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

#pragma warning disable CS0618 // Type or member is obsolete

public class WelcomeToTheTournament : MonoBehaviour
{

    public GameObject[] positions;

    public GameObject cardInstantiate;

    public TournamentController TGM;

    public AudioSource soundWelcome;

    public void Init(List<KeyValuePair<int, CardData>> cards)
    {
        var sortedCards = new List<KeyValuePair<int, CardData>>(cards);
        // Uses the same rarity, power and name order as the controller, so positions match the
        // lineup slots.
        sortedCards = sortedCards.OrderByDescending(x => x.Value.Rarity)
                .ThenByDescending(x => x.Value.Power)
                .ThenBy(x => x.Value.Name).ToList();

        for (int i = 0; i < positions.Length; i++)
        {
            // Positions beyond the number of cards stay empty.
            if (i < sortedCards.Count)
            {
                GameObject card = Instantiate(cardInstantiate);

                card.GetComponent<CardUI>().Init(sortedCards.ElementAt(i).Value, true, true);
                card.transform.SetParent(positions[i].transform, false);
                card.transform.localPosition = Vector3.zero;
            }
        }
        GetComponent<Animator>().enabled = true;
        if (SoundManager.IsEffectsActive())
        {
            soundWelcome.Play();
            SoundMenu.instance.ReduceMusicVolume(soundWelcome.clip.length);
        }
    }

    public void CreateLineUp(int i)
    {
        TGM.FillSpecificLineUp(i);
    }
    public void DestroyWelcome()
    {
        Destroy(gameObject);
    }
}
