using UnityEngine;
using UnityEngine.SceneManagement;

public class WelcomeLineUpMessage : MonoBehaviour 
{
	public void Close()
	{
        // Stops Photon's incoming message dispatch, then loads the "Selection" scene.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Selection");
    }
}
