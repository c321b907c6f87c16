/*
 * Base for tutorial steps: Start finds the TutorialSequenceManager, and EndSequence asks it to
 * begin the next sequence.
 */
using UnityEngine;

public abstract class SequenceBase : MonoBehaviour
{
	private TutorialSequenceManager sequenceManager;

	private void Start()
	{
		sequenceManager = Object.FindObjectOfType<TutorialSequenceManager>();
	}

	public void EndSequence()
	{
		Debug.Log("Sequence ended");
		sequenceManager.StartNextSequence();
	}

	public abstract void StartSequence();
}
