using UnityEngine;

public class rectTransformRedimensioner : MonoBehaviour
{
    public float myBaseWidth; //Anchura del RectTransform cuando tiene 0 estrellas mostradas.
    public float starSize; //extra X que necesita por cada estrella.
    public float leyendaExtraSize; //cuanto (anchura) necesita cuando muestra la leyenda.

    public void SetupStars(int numStars)
    {
        // Width grows linearly; for example 3 stars with starSize 20 and myBaseWidth 100 give 160.
        Setup(numStars*starSize);
    }

    public void SetupLegend(float size)
    {
        Setup(size+leyendaExtraSize);
    }

    private void Setup(float sizeDeltaX)
    {
        float value = sizeDeltaX + myBaseWidth;
        RectTransform rt = GetComponent<RectTransform>();

        // Only the width changes; height is kept, and the object must have a RectTransform.
        rt.sizeDelta = new Vector2(value, rt.sizeDelta.y);
    }
}
