/*
 * Plays an entrance animation each time the object is enabled: the background image fades its
 * alpha up to a target while the holder pops in, unless a tutorial is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundAnimation : MonoBehaviour
{
    [Header("GameObjects to animate")]
    public Image backGround;
    public Flier holder;
    [Header("Time")]
    public float duration = 0.6f;
    [Tooltip("How much the duration should scale for the background fadein animation.")]
    public float bgDurScaler = 1;
    [Tooltip("How much the duration should scale for the holder popin animation.")]
    public float holderDurScaler = 1;
    [Header("Transparency")]
    [Tooltip("If left at -1 it will take the currently set alpha valua as max.")]
    public float maxAlpha = -1;
    [HideInInspector]
    public bool animate = true;

    void OnEnable()
    {
        //Si estamos en tuto no animamos nada
        animate = !FTBTutorialSystem.isTutorialActive;

        if (animate)
        {
            if (backGround != null)
            {
                // The current alpha is captured only on the first enable, because maxAlpha then
                // stops being -1; later enables reuse that value as the target.
                if (maxAlpha == -1)
                {
                    maxAlpha = backGround.color.a;
                }
                StartCoroutine(FadeInBackground());
            }

            if (holder != null)
            {
                holder.effectTime = duration * holderDurScaler;
                holder.StartMoving();
            }
        }
    }

    //Sets the alpha value of the Image
    public IEnumerator FadeInBackground()
    {
        float time = 0f;
        float effectTime = duration * bgDurScaler;
        float percent = 0f;

        // Alpha rises linearly from 0 to 1 over effectTime, the loop stops once it reaches
        // maxAlpha, and the alpha is then set exactly to maxAlpha. Example: duration 0.6,
        // bgDurScaler 1 and maxAlpha 0.5 give an alpha of 0.5 after about 0.3 s. The first step
        // already adds one frame's delta, so the alpha never shows 0.
        do
        {
            time += Time.deltaTime;
            percent = Mathf.Clamp01(time / effectTime);
            Color col = backGround.color;
            col.a = percent;
            backGround.color = col;
            yield return null;
        } while (percent < maxAlpha);

        Color color = backGround.color;
        color.a = maxAlpha;
        backGround.color = color;
        yield return null;
    }
}
