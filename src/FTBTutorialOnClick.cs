using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Calls its frame's ClickDone when the host object is clicked.
/// </summary>
public class FTBTutorialOnClick : MonoBehaviour
{
    FTBTutorialFrame parentFrame;

    //Listener to know if a frame view is clicked
    public void Init(FTBTutorialFrame frame)
    {
        this.parentFrame = frame;
    }

    /// <summary>
    /// Awake runs during AddComponent, before Init, so parentFrame is only read later, when a click
    /// happens.
    /// </summary>
    private void Awake()
    {
        Button button = GetComponent<Button>();
        if (button == null)
        {
            return;
        }
        // The listener outlives this component, so once it is destroyed a click no longer ends
        // its frame.
        button.onClick.AddListener(() => {
            if (this != null)
            {
                parentFrame.ClickDone(); 
            }
        });
    }

    /// <summary>
    /// Unity only calls this for a component that implements IPointerClickHandler, which this class
    /// does not declare.
    /// </summary>
    private void OnPointerClick(PointerEventData eventData)
    {
        parentFrame.ClickDone();
    }
}
