/*
 * A MonoBehaviour whose Start and Update hooks contain no code.
 */
using UnityEngine;

public class AnimationPuertaEvent : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}
}
