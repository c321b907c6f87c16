/*
 * Sets a flag on the game manager and has its remote player play a card; Finish later clears that
 * flag and marks the sequences finished before ending the step.
 */
using UnityEngine;

public class BotSecondPlaySequence : SequenceBase {

    public static BotSecondPlaySequence instance; 
    public TutorialGameManager gameManager;

    /// <summary>
    /// Each Awake overwrites instance, so it points at the copy that woke most recently.
    /// </summary>
    private void Awake() { 
        instance = this;
    }
       
    public override void StartSequence() {

        Debug.Log ("Im the Bot Second Play Sequence");

        gameManager.isBotSecondPlaySequence = true;

        gameManager.remotePlayer.PlayCard ();
    }

    public void Finish(){
    
        gameManager.isBotSecondPlaySequence = false;

        gameManager.SetAsSequencesFinished ();

        EndSequence ();
    }
}
