using UnityEngine;

/// <summary>
/// Base of the components that adapt a value to the screen's shape: GetNewValue gives the value
/// for a 16:9 screen, the one for a 4:3 screen, or a blend of both for a shape between them (the
/// game runs upright, so the ratio is width / height).
/// </summary>
public abstract class AbstractRatio : MonoBehaviour
{
    const float RATIO_16_9 = 9f / 16f;
    const float RATIO_4_3 = 3f / 4f;

    protected abstract void ApplyNewValues();

    protected float GetNewValue(float value16_9, float value4_3)
    {
        float ratio = Screen.height > 0 ? (float)Screen.width / Screen.height : RATIO_16_9;
        float t = Mathf.Clamp01((ratio - RATIO_16_9) / (RATIO_4_3 - RATIO_16_9));
        return value16_9 + (value4_3 - value16_9) * t;
    }
}
