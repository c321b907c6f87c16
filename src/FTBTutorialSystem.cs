/*
 * Sequences tutorial frames one at a time behind a shared dark overlay. Enabling the object
 * restarts at the first frame, and each frame reports back through EndFrame, which starts the next
 * frame or ends the tutorial after the last. The static isTutorialActive flag lets other UI skip
 * its own animations meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;

public class FTBTutorialSystem : MonoBehaviour
{
    /// <summary>
    /// The last awakened system; frames reach the overlay and the prefabs through it.
    /// </summary>
    public static FTBTutorialSystem instance = null;
    public GameObject darkBg;
    public FTBTutorialTextImageFrame textImageFramePrefab;
    public FTBHandPointerController handPrefab;
    public FTBTutorialFrame[] frames;

    private int currentFrame = 0;

    public static bool isTutorialActive = false;

    private void Awake()
    {
        instance = this;
    }

    public void Skip()
    {
        EndTutorial();
    }

    private void OnEnable()
    {
        StartTutorial();
    }

    public void StartTutorial()
    {
        isTutorialActive = true;
        currentFrame = 0;
        StartNextFrame();
    }

    public void StartNextFrame()
    {
        if(currentFrame < frames.Length)
        {
            frames[currentFrame].StartFrame();
        }
    }

    public void EndTutorial()
    {
        Debug.Log("ENDING TUTORIAL");
        isTutorialActive = false;
        // Hides the overlay; currentFrame keeps its value and is reset only by StartTutorial.
        darkBg.SetActive(false);
    }

    public void EndFrame()
    {
        currentFrame++;
        if(currentFrame >= frames.Length)
        {
            EndTutorial();
        }
        else
        {
            StartNextFrame();
        }
    }

    public GameObject GetPreviousFrameParent()
    {
        if(currentFrame > 0)
        {
            FTBTutorialFrame prevFrame = frames[currentFrame - 1];
            return prevFrame.element;
        }

        return null;
    }

    public FTBHandPointerController CreateHand()
    {
        return Instantiate(handPrefab,darkBg.transform);
    }
}
