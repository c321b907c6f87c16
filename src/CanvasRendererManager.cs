/*
 * Toggles the canvas cv between drawing through camera cam and drawing as a screen overlay.
 */
using UnityEngine;

public class CanvasRendererManager : MonoBehaviour
{

    public Camera cam;
    public Canvas cv;

    public CanvasRendererManager()
    {

    }


    public void ChangeToGameMode()
    {
        cv.renderMode = RenderMode.ScreenSpaceCamera;
        cv.worldCamera = cam;
    }

    public void ChangeToUIMode()
    {
        // worldCamera stays set, since overlay mode ignores it.
        cv.renderMode = RenderMode.ScreenSpaceOverlay;
    }

}
