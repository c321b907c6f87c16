/*
 * Shakes three UI transforms by the same random fading offset, two seconds after Shake is called,
 * then puts them back. Rarity sets the strength and duration, scaled by magnitudeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShakeUI : MonoBehaviour
{
    public RectTransform campo;
    public Transform canvasOverlay;
    public Transform cartas;
    public float duration = 0.5f;
    /// <summary>
    /// Multiplies the magnitudes of rarities 2 to 4.
    /// </summary>
    public float magnitudeScale = 1;
    float magnitude = 0.1f;

    /// <summary>
    /// Rarity 1 zeroes the duration so nothing moves; other values outside 1 to 4 keep the previous
    /// settings.
    /// </summary>
    public void Shake(int rarity)
    {
        switch(rarity){
            case 1:  
                magnitude = 0;
                duration = 0;
            break;
            case 2:  
                magnitude = 0.3f*magnitudeScale;
                duration = 0.5f;
            break;
            case 3:  
                magnitude = 0.6f*magnitudeScale;
                duration = 0.5f;
            break;
            case 4:  
                magnitude = 1f*magnitudeScale;
                duration = 0.6f;
            break;
        }		

		StartCoroutine(ShakeRoutine());
	}

	/// <summary>
	/// Offsets are applied once per frame until duration has elapsed.
	/// </summary>
	IEnumerator ShakeRoutine()
    {
        // Positions are read after this delay, so they reflect where the objects are at that
        // moment.
        yield return new WaitForSeconds(2);
		float elapsed = 0.0f;

		// Saved in locals, so each coroutine restores its own snapshot.
		Vector3 originalNodePos = campo.localPosition;
		Vector3 originalNodePosCanvas = canvasOverlay.localPosition;
		Vector3 originalNodePosCartas = cartas.localPosition;
		while (elapsed < duration) {
			elapsed += Time.deltaTime;		

			float percentComplete = elapsed / duration;			
			// Full strength until 75% of the duration, then fades linearly to zero.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;

			campo.localPosition = new Vector3(originalNodePos.x + x, originalNodePos.y +y, originalNodePos.z);
			canvasOverlay.localPosition = new Vector3(originalNodePosCanvas.x + x, originalNodePosCanvas.y +y, originalNodePosCanvas.z);
			cartas.localPosition = new Vector3(originalNodePosCartas.x + x, originalNodePosCartas.y +y, originalNodePosCartas.z);
			// Yields one frame between offsets.
			yield return null;
		}

		// Restores exact original positions after the loop.
		campo.localPosition = originalNodePos;
		canvasOverlay.localPosition = originalNodePosCanvas;
		cartas.localPosition = originalNodePosCartas;
    }
}
