using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs its frames one after another; the last created instance becomes the global one.
/// </summary>
public class FTBTutorialSystem : MonoBehaviour
{
    public static FTBTutorialSystem instance = null;
    public GameObject darkBg;
    public FTBTutorialTextImageFrame textImageFramePrefab;
    public FTBHandPointerController handPrefab;
    public FTBTutorialFrame[] frames;

    private int i = 0;

    public static bool isTutorialActive = false;

    private void Awake()
    {
        instance = this;
    }

    public void Skip()
    {
        EndTutorial();
    }

    /// <summary>
    /// Enabling the object restarts the tutorial from the first frame.
    /// </summary>
    private void OnEnable()
    {
        StartTutorial();
    }

    public void StartTutorial()
    {
        isTutorialActive = true;
        i = 0;
        StartNextFrame();
    }

    public void StartNextFrame()
    {
        if(i < frames.Length)
        {
            frames[i].StartFrame();
        }
    }

    public void EndTutorial()
    {
        Debug.Log("ENDING TUTORIAL");
        isTutorialActive = false;
        // Hiding the dimmer also hides anything that was lifted onto it.
        darkBg.SetActive(false);
    }

    public void EndFrame()
    {
        i++;
        if(i >= frames.Length)
        {
            EndTutorial();
        }
        else
        {
            StartNextFrame();
        }
    }

    /// <summary>
    /// Returns null when the first frame is current.
    /// </summary>
    public GameObject GetPreviousFrameParent()
    {
        if(i > 0)
        {
            FTBTutorialFrame prevFrame = frames[i - 1];
            return prevFrame.element;
        }

        return null;
    }

    public FTBHandPointerController CreateHand()
    {
        FTBHandPointerController go =  Instantiate(handPrefab,darkBg.transform);

        return go.GetComponent<FTBHandPointerController>();
    }
}
