/*
 * Waits 0.8 seconds, draws one card, blocks selection of every card and shows the explanation
 * overlay over a dark background. ClosedOverlay hides both and ends the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawSequence : SequenceBase
{
    // // // // // // Variables // // // // // // 
    public TutorialHandManager handManager;
    public GameObject drawOverlayObject;
    public GameObject darkBackground;

    // // // // // // Functions // // // // // // 
    public DrawSequence()
    {

    }

    public override void StartSequence()
    {
        Debug.Log("Im the Draw Sequence");
        StartCoroutine(StartDrawAnimation());
    }
    /// <summary>
    /// Call only after StartDrawAnimation finishes; calling it earlier ends the step before the
    /// draw, and the coroutine still shows the overlay afterwards.
    /// </summary>
    public void ClosedOverlay()
    {
        drawOverlayObject.SetActive(false);
        darkBackground.SetActive(false);
        EndSequence();
    }
    IEnumerator StartDrawAnimation()
    {
        yield return new WaitForSeconds(0.8f); // In order to perform the add properly

        // Draw
        handManager.DrawCardAnimated(0f);
        // BLOCK ALL CARD SELECTION SO NO POINT CARD SELECTION FIRST
        handManager.BlockSelectionExceptCard(-1);
        drawOverlayObject.SetActive(true);
        darkBackground.SetActive(true);
    }
}
