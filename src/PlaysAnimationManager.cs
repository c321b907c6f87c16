/*
 * Holds the double-flip, triple-flip and perfect effect objects, together with sound and
 * camera-shake references. Each of the three coroutines waits one second, plays the legacy
 * Animation component on its object, then waits two more seconds before ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaysAnimationManager : MonoBehaviour
{
    public GameObject doubleFlip;
    public GameObject tripleFlip;
    public GameObject perfect;

    public SoundGameManager sound;
    public CameraShake cameraShake;
    public CameraShakeUI cameraShakeUI;

    public void PlayAnimation(int flips, int rarity = 1)
    {
    }

    private IEnumerator PlayDoubleFlipRoutine()
    {
        yield return new WaitForSeconds(1);

        // GetComponent<Animation>() expects an Animation component on doubleFlip; the same holds
        // for the other two effect objects.
        doubleFlip.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2);
    }
    private IEnumerator PlayTripleFlipRoutine()
    {
        yield return new WaitForSeconds(1);

        tripleFlip.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(2);
    }
    private IEnumerator PlayPerfectFlipRoutine()
    {
        yield return new WaitForSeconds(1);

        perfect.GetComponent<Animation>().Play();

        yield return new WaitForSeconds(2);
    }

}
