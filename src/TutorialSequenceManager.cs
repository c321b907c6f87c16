/*
 * Runs the tutorial sequences in array order, with the game manager starting the first. Each
 * StartNextSequence records an analytics step for the one just finished, deactivates it, then
 * activates and starts the next. Once the index passes the end it only logs.
 */
using UnityEngine;

public class TutorialSequenceManager : MonoBehaviour {

    public enum TutorialSequences
    {
        NONE,
        DRAG_DROP,
        FLIP,
        BOT_SECOND_PLAY
    }

    public SequenceBase[] sequences;

    private int currentSequenceId;

    // Use this for initialization
    public void Start () { 
        currentSequenceId = 0;
	}

    public void StartFirstSequence()
    {
        sequences[currentSequenceId].StartSequence();
    }

    public void StartNextSequence()
    {
        if (currentSequenceId >= sequences.Length)
        {
            Debug.Log("No more sequences: " + sequences.Length);
            return;
        }

        // When the sequence at index 1 finishes, an extra welcome step is recorded before the
        // regular one.
        if (currentSequenceId == 1)
        {
            AnalyticsFTB.Event_Finish_Tutorial_Step("1Sequence-Welcome", 0, 0);
        }

        AnalyticsFTB.Event_Finish_Tutorial_Step(sequences[currentSequenceId].ToString(), 0, 0);

        Debug.Log("Starting next sequence");
        // We remove the last sequence object as it has to be deactivated
        sequences[currentSequenceId].gameObject.SetActive(false);

        currentSequenceId++;

        if (currentSequenceId < sequences.Length)
        {
            sequences[currentSequenceId].gameObject.SetActive(true);
            sequences[currentSequenceId].StartSequence();
            
        }
        else
        {
            Debug.Log("No more sequences: " + sequences.Length);
        }
    }

}
