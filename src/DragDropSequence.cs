/*
 * Guides the player through dragging a card onto board cell (1,1). After one second it shows a
 * pointer hand and highlights that cell. It then raises the drag-drop flag and leaves only hand
 * slot 3 playable. FinishedPlayingCard shows the protected overlay a second later, and
 * ClosedOverlay drops the flag and ends the sequence.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DragDropSequence : SequenceBase
{

    public TutorialHandManager handManager;
    public TutorialBoardManager boardManager;
    public TutorialGameManager gameManager;
    public GameObject protectedOverlayObject;
    public GameObject darkBackground;
    Cell objectiveCell;
    public GameObject handSpriteObject;

    public override void StartSequence()
    {
        Debug.Log("Im the Drag and drop Sequence");

        objectiveCell = boardManager.GetCell(1,1);
        StartCoroutine(StartDragDropAnimation());
    }

    private IEnumerator StartDragDropAnimation()
    {
        yield return new WaitForSeconds(1f);
        handSpriteObject.SetActive(true);

        // The cell is selected before isDragDropSequence is set because TutorialBoardManager
        // ignores selection changes while the game reports DRAG_DROP. Setting the flag first would
        // leave nothing highlighted.
        boardManager.SetSelectedCell(objectiveCell);
        gameManager.gameStarted = true;
        gameManager.isDragDropSequence = true;
        handManager.BlockSelectionExceptCard(3);
    }

    public void ClosedOverlay()
    {
        darkBackground.SetActive(false);
        protectedOverlayObject.SetActive(false);
        // The flag is cleared before ClearSelectedCell for the same reason: while it is still up,
        // the board would skip the clear.
        gameManager.isDragDropSequence = false;
        boardManager.ClearSelectedCell();
        EndSequence();
    }

    public void ReactivateHandSprite()
    {
        handSpriteObject.SetActive(true);
    }

    public void DisableHandSprite()
    {
        handSpriteObject.SetActive(false);
    }

    public void FinishedPlayingCard()
    {
        objectiveCell.SetUnselected();
        StartCoroutine(ShowProtected());
        DisableHandSprite();
    }

    IEnumerator ShowProtected()
    {
        yield return new WaitForSeconds(1f);
        darkBackground.SetActive(true);
        protectedOverlayObject.SetActive(true);
    }
}
