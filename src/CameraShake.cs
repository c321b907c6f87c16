/*
 * Shakes a set of transforms by random offsets that fade out, then restores their saved local
 * positions. Shake waits two seconds before shaking with unscaled magnitudes; ShakeNow starts at
 * once with magnitudes scaled by magnitudeScale and refuses to start while the libre flag is
 * false. Both coroutines save positions into the shared originalPositions array, so a start
 * overlapping another shake saves offset positions. HeaderHolder and Board objects get larger
 * multipliers than other objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform[] ObjectsToShake;
    /// <summary>
    /// Overwritten by Shake and ShakeNow for rarities 1 to 4; other rarities keep the previous
    /// duration and magnitude.
    /// </summary>
    public float duration = 0.5f;
    /// <summary>
    /// Multiplies ShakeNow's magnitudes only; Shake ignores it.
    /// </summary>
    public float magnitudeScale = 0.002f;
    float magnitude = 0.1f;
    /// <summary>
    /// Holds three positions, so ObjectsToShake must have at most three entries.
    /// </summary>
    Vector3[] originalPositions = new Vector3[3];
    /// <summary>
    /// False while a ShakeNow coroutine runs; ShakeNow returns without shaking when it is false.
    /// </summary>
    bool libre = true; // Variable para saber si se puede ejecutar una nueva vez

    /// <summary>
    /// Rarity 1 sets duration 0, so the loop never runs and only the restore happens after the
    /// delay.
    /// </summary>
    public void Shake(int rarity)
    {
        switch(rarity){
            case 1:  
                magnitude = 0;
                duration = 0;
            break;
            case 2:  
                magnitude = 0.03f;
                duration = 0.3f;
            break;
            case 3:  
                magnitude = 0.06f;
                duration = 0.3f;
            break;
            case 4:  
                magnitude = 0.08f;
                duration = 0.3f;
            break;
        }		

		// Not guarded by libre, so several delayed shakes can overlap.
		StartCoroutine(ShakeRoutine());
	}

    /// <summary>
    /// Delayed shake: waits, saves positions, applies random offsets every 0.03 seconds until
    /// duration elapses, then restores.
    /// </summary>
    IEnumerator ShakeRoutine()
    {
        // Positions are saved after this wait, not when Shake is called.
        yield return new WaitForSeconds(2);
		float elapsed = 0.0f;


        // Asigno las posiciones originales y genero un shake
        int savedIndex = 0;
        foreach (Transform o in ObjectsToShake)
        {
            originalPositions[savedIndex] = o.transform.localPosition;
            savedIndex++;
        }
        // elapsed grows by Time.deltaTime on each step, not by the 0.03-second wait.
        while (elapsed < duration)
		{
			elapsed += Time.deltaTime;		

			float percentComplete = elapsed / duration;			
			// Full strength for the first 75% of the duration, then a linear fade; at 87.5% the
			// damper is 1 - (3.5 - 3) = 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			// x and y are now within plus or minus magnitude times damper.
			x *= magnitude * damper;
			y *= magnitude * damper;

        // le doy el shake a cada elemento individualmente
            int shakeIndex = 0;
            foreach (Transform o in ObjectsToShake)
            {
                // Same random offset for all objects, scaled by 50 for HeaderHolder, by 1000 for
                // Board and by 1 otherwise; z is unchanged.
                if(o.gameObject.name == "HeaderHolder"){
                    o.transform.localPosition = new Vector3(originalPositions[shakeIndex].x + x*50, originalPositions[shakeIndex].y +y*50, originalPositions[shakeIndex].z);
                }else if(o.gameObject.name == "Board"){
                    o.transform.localPosition = new Vector3(originalPositions[shakeIndex].x + x*1000, originalPositions[shakeIndex].y +y*1000, originalPositions[shakeIndex].z);
                }else{
                    o.transform.localPosition = new Vector3(originalPositions[shakeIndex].x + x, originalPositions[shakeIndex].y +y, originalPositions[shakeIndex].z);
                }
                shakeIndex++;
            }

			yield return new WaitForSeconds(0.03f);
            // The delayed shake sets libre to true on each step, which lets ShakeNow start during
            // it.
            libre = true;
		}

        // Devuelvo a cada elemento a su posicion original
        int restoreIndex = 0;
        // Restores each object to the position saved before shaking, in the same order.
        foreach (Transform o in ObjectsToShake)
        {
            o.transform.localPosition = originalPositions[restoreIndex];
            restoreIndex++;
        }
        
    }

    /// <summary>
    /// Immediate shake; scaled magnitudes, each rarity lasting 0.3 seconds.
    /// </summary>
    public void ShakeNow(int rarity)
    {
        // Ignores the request while a previous ShakeNow is still running.
        if (!libre)
            return;

        switch(rarity){
            case 1:  
                // With the default scale of 0.002, rarity 1 gives 0.00006, which the Board's
                // multiplier of 1000 turns into 0.06.
                magnitude = 0.03f*magnitudeScale;
                duration = 0.3f;
            break;
            case 2:  
                magnitude = 0.05f*magnitudeScale;
                duration = 0.3f;
            break;
            case 3:  
                magnitude = 0.06f*magnitudeScale;
                duration = 0.3f;
            break;
            case 4:  
                magnitude = 0.08f*magnitudeScale;
                duration = 0.3f;
            break;
        }
        // Cleared here and set back only at the end of ShakeNowRoutine.
        libre = false;
        StartCoroutine(ShakeNowRoutine());
    }

    /// <summary>
    /// Same shake loop as ShakeRoutine without the initial delay.
    /// </summary>
    IEnumerator ShakeNowRoutine()
    {
        float elapsed = 0.0f;


        // Asigno las posiciones originales y genero un shake
        int savedIndex = 0;
        foreach (Transform o in ObjectsToShake)
        {
            originalPositions[savedIndex] = o.transform.localPosition;
            savedIndex++;
        }
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            // le doy el shake a cada elemento individualmente
            int shakeIndex = 0;
            foreach (Transform o in ObjectsToShake)
            {
                if (o.gameObject.name == "HeaderHolder")
                {
                    o.transform.localPosition = new Vector3(originalPositions[shakeIndex].x + x * 50, originalPositions[shakeIndex].y + y * 50, originalPositions[shakeIndex].z);
                }
                else if (o.gameObject.name == "Board")
                {
                    o.transform.localPosition = new Vector3(originalPositions[shakeIndex].x + x * 1000, originalPositions[shakeIndex].y + y * 1000, originalPositions[shakeIndex].z);
                }
                else
                {
                    o.transform.localPosition = new Vector3(originalPositions[shakeIndex].x + x, originalPositions[shakeIndex].y + y, originalPositions[shakeIndex].z);
                }
                shakeIndex++;
            }

            yield return new WaitForSeconds(0.03f);
        }

        // Devuelvo a cada elemento a su posicion original
        int restoreIndex = 0;
        foreach (Transform o in ObjectsToShake)
        {
            o.transform.localPosition = originalPositions[restoreIndex];
            restoreIndex++;
        }
        // Allows the next ShakeNow only after positions are restored.
        libre = true;

    }
}
