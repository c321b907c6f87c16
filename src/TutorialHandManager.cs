/*
 * Hand manager for the tutorial. It moves cards between scripted tutorial positions and normal
 * hand positions, lights up cards or one card's number, hides or shows them, and locks all but one
 * slot. Slots can be null after a card is played, and the show, hide, glow, lock and move helpers
 * skip null slots. Destroying a card empties its slot, reorders the hand and draws a replacement
 * except during the drag-drop step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialHandManager : HandManager {

    public List<RectTransform> posicionesTutorial;


    // Update is called once per frame
    void Update () {
		// Draws the first card in the first frame that finds the flag unset, then sets it so later
		// frames do nothing.
		if(!_Primera_carta_robada){
			DrawCardToHand ();
			_Primera_carta_robada = true;
		}
    }

    /// <summary>
    /// posicionesTutorial is indexed by slot, so it needs at least as many entries as the hand has
    /// slots.
    /// </summary>
    RectTransform CalculateTutorialSequenceCardPosition(int i)
    {
        return posicionesTutorial[i];
    }

    private IEnumerator MoveCardsToTutorialPositionCoroutine()
    {
        for (int slot = 0; slot < cards.Count; slot++)
        {
            if (cards[slot] != null)
            {
                cards[slot].SetHandPosition(CalculateTutorialSequenceCardPosition(slot));
                cards[slot].MoveToHand();
            }
            // The wait happens for empty slots too, so the stagger stays 0.3 seconds per slot.
            yield return new WaitForSeconds(0.3f);
        }
    }

    public void MoveCardsToTutorialPosition()
    {
        StartCoroutine(MoveCardsToTutorialPositionCoroutine());
    }

    public void MoveCardsToHand()
    {
        StartCoroutine(MoveCardsToHandCoroutine());
    }

    private IEnumerator MoveCardsToHandCoroutine()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] != null)
            {
                cards[i].SetHandPosition(CalculateCardHandPosition(i));
                cards[i].MoveToHand();
            }
            yield return new WaitForSeconds(.2f);
        }
    }


    public void GlowCardsInHand()
    {
        foreach (IngameCardController t in cards)
        {
            if (t != null)
            {
                t.card.ShowCardGlow();
            }
        }
    }

    public void DisableGlowCardsInHand()
    {
        foreach (IngameCardController t in cards)
        {
            if (t != null)
            {
                t.card.HideCardGlow();
            }
        }
    }

    /// <summary>
    /// The slot must lie within cards, as it is indexed without a range check.
    /// </summary>
    public void GlowCardSkill(int slot)
    {
        if (cards[slot] != null)
        {
            cards[slot].card.ShowCardGlowNumber();
        }
    }

    public void DisableGlowCardSkill(int slot)
    {
        if (cards[slot] != null)
        {
            cards[slot].card.HideCardGlowNumber();
        }
    }

    /// <summary>
    /// Passing -1, or any index with no card, locks every card.
    /// </summary>
    public void BlockSelectionExceptCard(int cardIndex)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] != null && i != cardIndex)
            {
                cards[i].SetCardBlocked(true);
            }
            else if (cards[i] != null)
            {
                cards[i].SetCardBlocked(false);
            }
        }
    }

    public void HideCards()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] != null)
            {
                cards[i].gameObject.SetActive(false);
            }
        }
    }

    public void ShowCards()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] != null)
            {
                cards[i].gameObject.SetActive(true);
            }
        }
    }

    public void UnBlockSelectionAllCards()
    {
        foreach (IngameCardController t in cards)
        {
            if (t != null)
            {
                t.SetCardBlocked(false);
            }
        }
    }
    /// <summary>
    /// Finds the first slot whose controller matches the card, destroys the card object and empties
    /// that slot.
    /// </summary>
    public override void DestroyCard(CardUI c)
    {
        var removedSlot = -1;
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i].Equals(c.ingameController))
            {
                Destroy(c.gameObject);
                cards[i] = null;
                removedSlot = i;
                break;
            }
        }
        ReorderHandTutorial();
        if (gameManager.GetTutorialSequence() != TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            DrawCardAnimated(standardDrawDelay);
        }
    }
}
