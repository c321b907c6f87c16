/*
 * Keeps the local player's hand as fixed slots, one for each entry in handPositions. A draw takes
 * the first slot that is null or holds a deactivated card. It reuses a deactivated card object or
 * instantiates the prefab, initialises it, then either enters it at once or, after a delay, with a
 * flip. Played cards are deactivated rather than destroyed, so later draws can reuse them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class HandManager : MonoBehaviour
{
    public const float standardDrawDelay = 2.5f;
    public IngameCardController cardPrefab;
    public GameManager gameManager;
    public RectTransform[] handPositions;
    public RectTransform initialPosition;


    public List<IngameCardController> cards;
    protected bool _Primera_carta_robada = false;

    public SoundGameManager sound;

    void Awake()
    {
        // One null entry per position, so any index FindFirstEmptySlot returns is also valid for
        // handPositions.
        cards = new List<IngameCardController>();

        for (int i = 0; i < handPositions.Length; i++)
        {
            cards.Add(null);
        }
    }

    void Update()
    {
        
        // Draws exactly one card, as soon as the game has started, or on the first frame when no
        // GameManager is assigned. The flag stops later frames from drawing again.
        if (!_Primera_carta_robada && (gameManager == null || gameManager.gameStarted))
        {

            DrawCardToHand();
            _Primera_carta_robada = true;
        }

    }

    /// <summary>
    /// Gives a position in the hand card positions
    /// </summary>
    /// <returns>The card hand position.</returns>
    /// <param name="i">The card position index in the hand.</param>
    public RectTransform CalculateCardHandPosition(int i)
    {
        return handPositions[i];
    }

	public static bool isDraggingCard = false;


    protected int FindFirstEmptySlot()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            // A deactivated card counts as an empty slot, because played cards are only
            // deactivated. The method returns -1 when every slot holds an active card.
            if (cards[i] == null || !cards[i].gameObject.GetActive())
            {
                return i;
            }
        }
        return -1;
    }

    int GetSlotAndDrawCardFirstStep()
    {
        int i = FindFirstEmptySlot();

        if (i < 0) { return -1; }

        cards[i] = InstanciarCarta();


        if(gameManager != null)
        {
            // Card data is drawn from the user player only when a GameManager exists. The second
            // Init then gives the card its manager, this hand and its slot position.
            cards[i].Init(gameManager.userPlayer, gameManager.userPlayer.DrawCard());
        }
        
        cards[i].Init(gameManager, this, CalculateCardHandPosition(i));

        return i;
    }

    public void DrawCardAnimated(float delay = standardDrawDelay)
    {

        if (gameManager.userPlayer.IsHandEmpty()) { return; }

        int i = GetSlotAndDrawCardFirstStep();
        if (i < 0) { return; }

        cards[i].transform.localScale = Vector3.one;

       

        StartCoroutine(InitDrawAnim(cards[i], delay));
    }

    public void DrawCardToHand()
    {
        if (gameManager != null && gameManager.userPlayer.IsHandEmpty()) { return; }

        int i = GetSlotAndDrawCardFirstStep();
        if (i < 0) { return; }

        cards[i].StartEntradaSinFlip();
    }

    protected IngameCardController InstanciarCarta() {
        int i = -1;

        // Looks for a pooled card: the first non-null entry whose object is inactive.
        for (int j = 0; j < cards.Count; j++)
        {
            if(cards[j] != null && !cards[j].gameObject.GetActive())
            {
                i = j;
                break;
            }
        }

        if(i == -1)
        {
            IngameCardController c = Instantiate<IngameCardController>(cardPrefab);
            c.transform.SetParent(transform);
            c.GetComponent<RectTransform>().position = initialPosition.position;
            return c;
        }
        else
        {
            cards[i].gameObject.SetActive(true);
            cards[i].transform.SetParent(transform);
            cards[i].GetComponent<RectTransform>().position = initialPosition.position;
            return cards[i];
        }
    }
    
    IEnumerator InitDrawAnim(IngameCardController card, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Checked after the wait, so a card whose delay runs past the end of the game never starts
        // its entry.
        if (!gameManager.gameEnded)
        {
            card.StartEntradaConFlip();
        }
    }

    public virtual void DestroyCard(CardUI c)
    {
        int index = -1;

        for (int j = 0; j < cards.Count; j++)
        {
            if (cards[j].Equals(c.ingameController))
            {
                // Deactivated instead of destroyed, so InstanciarCarta can reuse the object.
                c.ingameController.gameObject.SetActive(false);
                index = j;
                break;
            }
        }

        if (index > -1)
        {
            ReorderHand(index);
        }

        DrawCardAnimated(standardDrawDelay);
    }

    public void ReorderHandTutorial()
    {
        // The cards close up to the left, so the next card takes the slot of the one played.
        cards.RemoveAll(c => c == null);
        // Pads the list back to one entry per position so indices keep matching handPositions. For
        // example, with 4 positions [A,null,C,D] becomes [A,C,D,null].
        while (cards.Count < handPositions.Length)
        {
            cards.Add(null);
        }
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] != null)
            {
                cards[i].SetHandPosition(CalculateCardHandPosition(i));
                cards[i].MoveToHand();
            }
        }
    }

    public void ReorderHand(int cartaLanzada)
    {
    }

    /// <summary>
    /// Devuelve aleatoriamente una de las cartas de la mano.
    /// </summary>
    public IngameCardController GetRandomCard()
    {
        // The integer overload excludes the upper bound, so r is a valid index, but the slot it
        // picks may hold null or a deactivated card.
        int r = UnityEngine.Random.Range(0, cards.Count);
        return cards[r];
    }
}
