/*
 * Lets a button remove the error overlay by destroying its whole GameObject.
 */
using UnityEngine;

public class ErrorCodeOverlayController : MonoBehaviour
{
	public void CloseOverlay()
	{
        Destroy(this.gameObject);
	}

}
