/*
 * Sets the object's local scale equally on all three axes to GetNewValue's result for the 16:9 and
 * 4:3 values, starting at Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RatioScale : AbstractRatio {

    public float scale16_9 = 1f;
    public float scale4_3 = 1f;

    protected override void ApplyNewValues()
    {
        float final_value = GetNewValue(scale16_9, scale4_3);
        this.transform.localScale = new Vector3(final_value, final_value, final_value);
    }

    void Start () {
        ApplyNewValues();
    }
}
