/*
 * Animates its own local position and scale from start to end values over effectTime seconds,
 * shaping the progress with posCurve and scaleCurve. FliersController sets these fields before
 * each leg and then calls StartMoving.
 */
using System.Collections;
using UnityEngine;

public class Flier : MonoBehaviour
{
    [HideInInspector] public int value;
    public float effectTime = 1f;
    public AnimationCurve posCurve;
    public AnimationCurve scaleCurve;
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 startScale = new Vector3(1, 1, 1);
    public Vector3 endScale = new Vector3(1, 1, 1);

    public void StartMoving()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        transform.localPosition = startPos;
        transform.localScale = startScale;
        var time = 0f;
        var percent = 0f;
        var lastTime = Time.realtimeSinceStartup;
        do
        {
            time = time + Time.deltaTime;
            // Progress is clamped to 0 to 1, and LerpUnclamped lets curve values above 1 overshoot
            // past endPos or endScale.
            percent = Mathf.Clamp01(time / effectTime);
            var tempPos = Vector3.LerpUnclamped(startPos, endPos, posCurve.Evaluate(percent));
            var tempScale = Vector3.LerpUnclamped(startScale, endScale, scaleCurve.Evaluate(percent));
            transform.localPosition = tempPos;

            transform.localScale = tempScale;

            yield return null;
        } while (percent < 1);

        // Snaps to the exact end values after the last frame.
        transform.localPosition = endPos;

        transform.localScale = endScale;

        yield return null;
    }
}
