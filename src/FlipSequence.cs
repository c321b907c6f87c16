/*
 * Walks the player through flipping a card. isFlipSequence is raised before the bot plays, so code
 * that checks GetTutorialSequence, such as the bot's cell choice and the board's camera handling,
 * sees FLIP during that play. Three seconds later only hand slot 3 is playable and cell (0,2) is
 * highlighted. Once the player's card lands, an overlay appears and the game freezes after five
 * seconds unless the overlay is closed first. Closing it restores time, draws a card, unblocks the
 * hand and ends the sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlipSequence : SequenceBase
{
    public TutorialHandManager handManager;
    public TutorialGameManager gameManager;
    public TutorialBoardManager boardManager;
    public GameObject drawOverlayObject;
    public GameObject darkBackground;
    public GameObject handSpriteObject;
    Cell objectiveCell;
    /// <summary>
    /// Tells StopGame the overlay is still open. ClosedOverlay clears it, so a pending StopGame
    /// call does nothing.
    /// </summary>
    bool canStopTheGame = false;

    public override void StartSequence()
    {
        Debug.Log("Im the Flip Sequence");

        objectiveCell = boardManager.GetCell(0, 2);
        StartCoroutine(StartFlipAnimation());
    }

    public void ClosedOverlay()
    {
        canStopTheGame = false;
        Time.timeScale = 1f;
        gameManager.isFlipSequence = false;
        drawOverlayObject.SetActive(false);
        FinishFlipSequence();
    }

    private IEnumerator StartFlipAnimation()
    {
        gameManager.isFlipSequence = true;
        gameManager.remotePlayer.PlayCard();
        yield return new WaitForSeconds(3f);
        handManager.BlockSelectionExceptCard(3);
        boardManager.SetSelectedCell(objectiveCell);
        ReactivateHandSprite();
    }

    void FinishFlipSequence()
    {
        gameManager.isFlipSequence = false;
        handManager.DrawCardAnimated(2.5f);
        handManager.UnBlockSelectionAllCards();
        EndSequence();
    }

    public void FinishedPlayingCard()
    {
        objectiveCell.SetUnselected();
        DisableHandSprite();
        canStopTheGame = true;
        Invoke("StopGame", 5f);
        drawOverlayObject.SetActive(true);
    }

    void StopGame()
    {
        if (!canStopTheGame)
        {
            Debug.Log("Couldn't StopGame");
            return;
        }

        // Stopping the Timer
        Time.timeScale = 0f;
        Debug.Log("StopGame");
        canStopTheGame = false;
    }

    public void ReactivateHandSprite()
    {
        handSpriteObject.SetActive(true);
        handSpriteObject.GetComponent<Animator>()
            .SetTrigger("StartFlipSecuence");
    }

    public void DisableHandSprite()
    {
        handSpriteObject.SetActive(false);
    }

}
