/*
 * Pauses Photon message handling, hides the game overlay, then loads home asynchronously.
 */
using UnityEngine;

public class FinalScreenCongratulations : MonoBehaviour
{
	public void GoHome()
	{
		PhotonNetwork.isMessageQueueRunning = false;
		GameManager.instance.canvasOverlay.gameObject.SetActive(false);
		SceneLoadingManager.instance.LoadHomeAsync();
	}
}
