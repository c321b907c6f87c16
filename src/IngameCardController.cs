/*
 * Drives one in-game card from entry through hand placement to being dragged onto the board. After
 * Init, the card eases toward its hand slot each frame and becomes usable only once it snaps
 * there. A touch hold opens the skill info panel, while a drag follows the touch and keeps the
 * board's selected cell in sync with whatever Cell lies under the finger. On release the card is
 * played on that cell if the rules allow, or sent back to the hand. The static
 * HandManager.isDraggingCard flag is set while a drag is active and cleared on release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class IngameCardController : MonoBehaviour
{
    public bool rotable;
    
    public float speed;
    
    public Vector2 dragAdjust;

    protected HandManager handManager;
    protected GameManager gameManager;
    protected bool dragging;

    protected Player owner;
    public CardUI card;
    private bool isBlocked = false;

    private Animator animador;
    private RectTransform handPosition;
    private bool readyToUse = false;
    private bool goingToHand = false;

    private float selectionScale = 0.6f;

    public CardUI cardPrefab;

    /// <summary>
    /// Reuses an existing CardUI and instantiates cardPrefab as a child only when none is assigned,
    /// so calling this again rebinds data without creating a second card.
    /// </summary>
    public void Init(Player _owner, CardData cd)
    {
        owner = _owner;
        if(card == null)
        {
            card = Instantiate(cardPrefab, transform);
        }
        card.Init(owner, cd, this);
    }


    /// <summary>
    /// Fields are stored before OnEnterEnd runs, because it starts the move to handPosition and
    /// calls handManager.DrawCardToHand.
    /// </summary>
    public void Init(GameManager _gameManager, HandManager _handManager, RectTransform _handPosition)
    {
        handManager = _handManager;
        gameManager = _gameManager;
        SetHandPosition(_handPosition);
        OnEnterEnd();
    }
    

    public void SetHandPosition(RectTransform _handPosition)
    {
        handPosition = _handPosition;
    }

    void Update()
    {
        if (rotable)
        {
            float rot = Mathf.Abs(this.transform.eulerAngles.y % 360);
            bool faceup = (rot < 90f || rot > 270f);

        }
        // Each frame covers a fraction deltaTime*speed of the remaining gap, for example 0.016*10
        // = 0.16, so the motion slows as it nears the slot and then snaps exactly onto it.
        if (goingToHand)
        {
            if(IsCloseToFinalPosition())
            {
                transform.position = handPosition.position;
                transform.rotation = handPosition.rotation;
                transform.localScale = handPosition.localScale;
                goingToHand = false;
                // Dragging is allowed only from this point, since BeginDrag checks readyToUse.
                readyToUse = true;
            }
            else
            {
                float t_Speed = Time.deltaTime * speed;
                transform.position = Vector3.Lerp(transform.position, handPosition.position, t_Speed);
                transform.rotation = Quaternion.Lerp(transform.rotation, handPosition.rotation, t_Speed);
                transform.localScale = Vector3.Lerp(transform.localScale, handPosition.localScale, t_Speed);
            }
        }

        if (dragging)
        {
            // With no touch, the card stays where it was and the cell selection is left unchanged
            // for this frame.
            if (Input.touchCount <= 0)
            {
                return;
            }
            var position = Input.GetTouch(0).position;
            transform.position = position + dragAdjust;
            // Scale eases toward selectionScale (0.6) while the card is held.
            float scale = Mathf.Lerp(transform.localScale.x, selectionScale, Time.deltaTime * speed);
            transform.localScale = new Vector3(scale, scale, scale);

            PointerEventData m_PointerEventData = new PointerEventData(EventSystem.current);

            m_PointerEventData.position = position;

            List<RaycastResult> results = new List<RaycastResult>();
            

            EventSystem.current.RaycastAll(m_PointerEventData, results);

            bool resolvedRaycast = false;
            if (results.Count > 0)
            {
                // Takes the first raycast hit that carries a Cell and selects it with this card's
                // data. Hits without a Cell are skipped.
                foreach (var result in results)
                {
                    Cell cell = result.gameObject.GetComponent<Cell>();
                    if (cell == null)
                    {
                        continue;
                    }
                    gameManager.GetBoardManager().SetSelectedCell(cell, card.getCardData());
                    resolvedRaycast = true;
                    break;
                }
            }
            else if (BoardManager.instance.GetSelectedCell() != null)
            {
                BoardManager.instance.SetSelectedCell(null);
            }

            // Clears any selection when no Cell was under the touch, so releasing over empty space
            // plays nothing.
            if(!resolvedRaycast)
            {
                if (BoardManager.instance.GetSelectedCell() != null)
                    BoardManager.instance.SetSelectedCell(null);
            }
        }
    }

    public void SetOwner(Player _owner)
    {
        owner = _owner;
    }

    public Player GetOwner()
    {
        return owner;
    }

    public void StartEntradaConFlip()
    {
    }

    public void StartEntradaSinFlip()
    {
        OnEnterEnd();
    }

    public void OnEnterEnd()
    {
        MoveToHand();
        handManager.DrawCardToHand();
    }

    public void MoveToHand()
    {
        goingToHand = true;
        readyToUse = false;
    }

    protected bool IsCloseToFinalPosition()
    {
        // This is a squared distance, so a threshold of 0.1 means within about 0.316 units of the
        // slot.
        float f_Dist = Mathf.Abs((transform.position - handPosition.position).sqrMagnitude);
        if(f_Dist < 0.1f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Ignored while the card is still travelling to the hand.
    /// </summary>
    public void BeginDrag()
    {
        if(readyToUse)
        {
            SelectCard();
        }
    }

    public void PointerDown()
    {
        // Schedules InfoSkill by name after 0.5 s. SelectCard and PointerUp cancel it, so the
        // panel appears only for a hold that is not turned into a drag.
        Invoke("InfoSkill", 0.5f);
    }

    /// <summary>
    /// The info panel is hidden and the hover event is sent even when the card is blocked. Only
    /// UnselectCard checks isBlocked.
    /// </summary>
    public void PointerUp()
    {
        CancelInvoke("InfoSkill");
        card.cuadroSkill.SetActive(false);
        NetworkManager.instance.SendTileDisHoverEv();
        UnselectCard();
    }

    public virtual void SelectCard()
    {
        // Cancelled before the isBlocked check, so starting a drag always suppresses the pending
        // info panel.
        CancelInvoke("InfoSkill");
        card.cuadroSkill.SetActive(false);
        if (!isBlocked)
        {
            if(gameManager.IsTutorial())
            {
                DoOnSelectTutorialSteps();
            }

            dragging = true;
            // Moves the card last among its siblings so it renders above the other hand cards.
            transform.SetAsLastSibling();
            gameManager.PlayCardMovementSound();
            HandManager.isDraggingCard = true;
        }
    }

    

    void InfoSkill()
    {
        card.ActiveInfoSkill();
    }

    private void DoOnSelectTutorialSteps()
    {
        var currentSequence = gameManager.GetTutorialSequence();
        if(currentSequence == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            var script = FindObjectOfType<DragDropSequence>();
            script.DisableHandSprite();
        }
    }

    public virtual void UnselectCard()
    {
        if(isBlocked) return;

        dragging = false;
        // Because of short-circuiting, BoardManager.PlayCard is attempted only when CanPlayCard
        // passes. A false result from either returns the card to the hand.
        if (!CanPlayCard() || !gameManager.GetBoardManager().PlayCard(card))
        {
            MoveToHand();
        }
        else if (gameManager.IsTutorial())
        {
            DoOnUnselectTutorialSteps();
        }
        HandManager.isDraggingCard = false;
    }

    private void DoOnUnselectTutorialSteps()
    {
        var currentSequence = gameManager.GetTutorialSequence();
        if(currentSequence == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            var script = FindObjectOfType<DragDropSequence>();
            script.FinishedPlayingCard();
        }
        if(currentSequence == TutorialSequenceManager.TutorialSequences.FLIP)
        {
            var script = FindObjectOfType<FlipSequence>();
            script.FinishedPlayingCard();
        }
    }

    /// <summary>
    /// Returns false without a GameManager and true outside the tutorial. In the tutorial a
    /// selected cell is required: DRAG_DROP accepts only row 1, column 1, FLIP accepts only row 0,
    /// column 2, and any other sequence is allowed.
    /// </summary>
    private bool CanPlayCard()
    {
        if(gameManager == null)
        {
            return false;
        }
        else if(!gameManager.IsTutorial())
        {
            return true;
        }
        else
        {
            var selectedCell = gameManager.GetBoardManager().GetSelectedCell();
            if(selectedCell == null)
            {
                return false;
            }
            var currentSequence = gameManager.GetTutorialSequence();
            if(currentSequence == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
            {
                return selectedCell.row == 1 && selectedCell.column  ==1;
            }
            if(currentSequence == TutorialSequenceManager.TutorialSequences.FLIP)
            {
                return selectedCell.row == 0 && selectedCell.column  ==2;
            }
        }
        return true;
    }

    public void SetCardBlocked(bool _isBlocked)
    {
        isBlocked = _isBlocked;
    }
}
