/*
 * Board used in the tutorial. It ignores cell selection changes during the drag-drop step, and in
 * the flip step it turns off camera shake shortly after a play is highlighted. It also exposes the
 * fixed cells the tutorial bot plays into.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TutorialBoardManager : BoardManager {

    public override void SetSelectedCell(Cell newSelected, CardData cardData = null)
    {
        if(gameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            return;
        }

        base.SetSelectedCell(newSelected, cardData);
    }

    public override void ClearSelectedCell()
    {
        if (gameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.DRAG_DROP)
        {
            return;
        }

        base.ClearSelectedCell();
    }

    public override void HighlightPlay(PlayerToken pt, Cell attackerCell, Cell defenderCell)
    {
        // Each play is highlighted twice, once from the attacker and once with the roles swapped,
        // so the defending cell must hold a token.
        StartCoroutine(CloserToCameraAndFreeze(pt, defenderCell.getPlayerToken()));

        base.HighlightPlay(pt, attackerCell, defenderCell);
        base.HighlightPlay(defenderCell.getPlayerToken(), defenderCell, attackerCell);
        
    }

    public IEnumerator CloserToCameraAndFreeze(PlayerToken pt, PlayerToken et)
    {
        if(gameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.FLIP)
        {
            yield return new WaitForSeconds(.75f);
            FindObjectOfType<CameraShake>().duration = 0;
        }
        else
        {
            yield return null;
        }
    }

    /// <summary>
    /// Cell (0,1), which TutorialBotAI returns during the FLIP step.
    /// </summary>
    public Cell GetFlipSequenceCell()
    {
        return cellMatrix[0, 1];
    }

    public Cell GetBotSecondPlaySequenceCell()
    {
        return cellMatrix[1, 2];
    }
}
