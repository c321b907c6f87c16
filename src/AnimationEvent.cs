using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimationEvent : MonoBehaviour
{
	public void GoFriends()
	{
		// Pauses Photon message dispatch so that no messages are handled while the scene loads.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene("Friends");
	}
}
