using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows or hides its image depending on whether the player's league is the top division.
/// </summary>
[RequireComponent(typeof(Image))]
public class AlphaOnLegend : MonoBehaviour
{
    //On max division image will be visible if this is checked, and invisible if not checked
    public bool visibleOnLegend;

    void Start()
    {
        Image thisImage = GetComponent<Image>();
        if(thisImage == null)
        {
            return;
        }

        Color tempColor = thisImage.color;

        int legendAlpha = visibleOnLegend ? 1 : 0;
        int otherAlpha = visibleOnLegend ? 0 : 1;
        // The alpha is set only once, in Start, so it does not follow later league changes.
        tempColor.a = DivisionManager.instance.IsMaxDivision(User.instance.league) ? legendAlpha : otherAlpha;

        thisImage.color = tempColor;
    }
}
