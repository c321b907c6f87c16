/*
 * Finds the scene's OverlayFinalTorneo and tells it to change state.
 */
using UnityEngine;

public class MedallaAS : MonoBehaviour
{
	
	public void CambiarEscena()
	{
		OverlayFinalTorneo o = FindObjectOfType<OverlayFinalTorneo>();

		o.CambiarEstado();
	}
}
