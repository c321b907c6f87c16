/*
 * Gives the object a random Z rotation from 0 to 360 degrees once, on Start.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	void Start () {
		transform.Rotate(new Vector3(0, 0, Random.Range(0f, 360f)));
	}
}
