/*
 * Shows the welcome overlay when the sequence starts; ClosedOverlay starts the tutorial match
 * through the game manager, then ends the sequence.
 */
using UnityEngine;

public class WelcomeSequence : SequenceBase
{
    // // // // // // Variables // // // // // // 
    public GameObject welcomeOverlay;
    public TutorialGameManager gm;
    // // // // // // Functions // // // // // // 
    public override void StartSequence()
    {
        welcomeOverlay.SetActive(true);
    }
    public void ClosedOverlay()
    {
        // Actually start our tutorial match flow

        gm.StartMatchTutorial();


        Debug.Log("Ending sequence");

        EndSequence();
    }

}
