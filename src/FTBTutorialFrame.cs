/*
 * Runs one step of a guided tutorial: after optional waits, it resolves the target element, lifts
 * it or its parent above the dark overlay, can show a text panel, hides listed objects and places
 * a pointing hand. The system starts a frame through StartFrame, and a click caught by an
 * FTBTutorialOnClick listener calls ClickDone. EndFrame then undoes those changes before telling
 * the system to move on. State captured while lifting (the placeholder copy, sibling index and
 * saved scale) is what the end routine restores from, so the end must run on the same instance
 * that started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FTBTutorialFrame : MonoBehaviour
{
    //Public
    public GameObject element = null;
    public GameObject elementParent = null;
    public GameObject objectToWaitForActivation = null;
    public FTBTutorialFrame parentFrame = null;
    public bool searchElementByName = false;
    public bool useFrameAsParent = false;
    public bool highlightParent = false;
    public bool waitOneFrame = false;
    public bool waitSeconds = false;
    public bool clickAnywhereToComplete = false;
    public bool isImageAndTextFrame = false;
    public bool waitUntilAnObjectIsActive = false;
    public bool canSkipTutorial = false;
    public string dynamicElementName;
    public string text;
    public string textSection;
    public string textKey;
    public GameObject[] objectsToDisable;

    //Private
    private GameObject lastCopy = null;
    private GameObject placeholder = null;
    public float secondsToWait;
    public HandOrientation orientation;
    private int iterator = 0;
    /// <summary>
    /// The lifted object's original index among its siblings, used to put it back in the same
    /// order.
    /// </summary>
    private int siblingIdx;
    private GameObject liftedObject;
    /// <summary>
    /// The scale applied while the object sits under the overlay, computed by CalculateScale;
    /// savedScale holds the local scale to restore afterwards.
    /// </summary>
    private Vector3 liftedScale;
    private Vector3 savedScale;
    private GameObject imageFrame = null;
    private FTBHandPointerController hand = null;

    public void StartFrame()
    {
        StartCoroutine(StartFrameRoutine());
    }

    /// <summary>
    /// Any active frame lets Escape skip the whole tutorial, unless BackControlManager currently
    /// blocks the back key.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton())
        {
            FTBTutorialSystem.instance.Skip();
        }
    }

    private System.Collections.IEnumerator StartFrameRoutine()
    {
        // The overlay is hidden during the wait and shown again once the object is active;
        // objectToWaitForActivation must be assigned when this flag is set.
        if (waitUntilAnObjectIsActive)
        {
            FTBTutorialSystem.instance.darkBg.SetActive(false);
            yield return new WaitUntil(() => objectToWaitForActivation.activeInHierarchy);
            FTBTutorialSystem.instance.darkBg.SetActive(true);
        }
        if (waitOneFrame)
        {
            yield return new WaitForEndOfFrame();
        }
        if (waitSeconds)
        {
            yield return new WaitForSeconds(secondsToWait);
        }

        // Order matters: the element must be found before it is lifted, the text frame is created
        // inside HighLightObjects before SetText uses it, and the hand is placed at the element's
        // position after it has moved. A frame whose element is not found has already ended.
        if (!FindElement())
        {
            yield break;
        }
        HighLightObjects(); 
        SetText();
        DisableObjects();
        SetHandPointer();
    }

    void SetHandPointer()
    {
        if(element == null)
        {
            return;
        }

        hand = FTBTutorialSystem.instance.CreateHand();
        // The hand is created under the overlay at the element's world position, which is read
        // after the element has been lifted.
        hand.Init(element.transform.position, orientation, 10f);

    }

    void DisableObjects()
    {
        // Null entries are skipped. EnableObjects later activates the same array, so an entry that
        // was already inactive ends up active after the frame.
        for(int i = 0; i < objectsToDisable.Length;i++)
        {
            if(objectsToDisable[i] != null)
            {
                objectsToDisable[i].SetActive(false);
            }
        }
    }

    void EnableObjects()
    {
        for (int i = 0; i < objectsToDisable.Length; i++)
        {
            if (objectsToDisable[i] != null)
            {
                objectsToDisable[i].SetActive(true);
            }
        }
    }

    void SetText()
    {
        if (isImageAndTextFrame)
        {
        
            // The looked-up text overwrites the field, so a later run of this frame passes the
            // already looked-up value as the third argument.
            text = I18NDictionary.Get(textSection, textKey, text);
            
            // imageFrame exists here only because HighLightObjects instantiated it under this same
            // flag.
            imageFrame.GetComponent<FTBTutorialTextImageFrame>().Init(text,canSkipTutorial);
        }
    }

    private void HighLightObjects()
    {
        if (highlightParent)
        {
            liftedObject = elementParent;
        }
        else
        {
            liftedObject = element;
        }
        
        if(liftedObject != null)
        {
            savedScale = liftedObject.transform.localScale;
            // A copy is left in the original parent to stand in for the lifted object, and its
            // parent is where the object returns in EndFrameRoutine.
            placeholder = Instantiate(liftedObject, liftedObject.transform.parent);
            siblingIdx = liftedObject.transform.GetSiblingIndex();


            // Keeping the world position leaves the object in place on screen; the local scale
            // that re-parenting produced is then replaced with liftedScale.
            liftedObject.transform.SetParent(FTBTutorialSystem.instance.darkBg.transform, true);
            CalculateScale();
            liftedObject.transform.localScale = liftedScale;
            // Instantiate appends the copy as the last child, so it is moved to the index the
            // original held.
            placeholder.transform.SetSiblingIndex(siblingIdx);
            // The click listener always goes on element, even when the parent is the one lifted.
            element.AddComponent<FTBTutorialOnClick>().Init(this);
        }

        if (clickAnywhereToComplete || isImageAndTextFrame)
        {
            // A listener on the overlay itself lets a click anywhere on it end the frame.
            FTBTutorialSystem.instance.darkBg.AddComponent<FTBTutorialOnClick>().Init(this);
        }

        if (isImageAndTextFrame)
        {
            imageFrame = Instantiate(FTBTutorialSystem.instance.textImageFramePrefab.gameObject, FTBTutorialSystem.instance.darkBg.transform);
        }
    }

    bool FindElement()
    {
        if (searchElementByName)
        {
            if (useFrameAsParent && parentFrame!=null)
            {
                // Reuses the element resolved by the linked frame, so that frame must have run
                // before this one.
                elementParent = parentFrame.element;
            }

            if (elementParent == null)
            {
                Debug.LogError("Tutorial error, parent frame element not found");
                FTBTutorialSystem.instance.EndFrame();
                return false;
            }

            // Transform.Find matches a direct child name or a slash-separated path, not any deeper
            // descendant.
            Transform found = elementParent.transform.Find(dynamicElementName);


            if (found != null)
            {
                element = found.gameObject;
            }
            
            // An element assigned earlier survives a failed search, so this error is raised only
            // when there was none.
            if (element == null)
            {
                Debug.LogError("Tutorial error, element: #" + dynamicElementName + "# not found");
                FTBTutorialSystem.instance.EndFrame();
                return false;
            }
        }
        // Without a name search, the element from the inspector is used as it is, possibly null.
        return true;
    }


    public void ClickDone()
    {
        EndFrame();
    }

    void CalculateScale()
    {
        Transform scaleParent;
        if (!highlightParent)
        {
            scaleParent = element.transform.parent;
            liftedScale = element.transform.localScale;
        }
        else
        {
            scaleParent = elementParent.transform.parent;
            liftedScale = elementParent.transform.localScale;
        }
        
        // The loop runs at most once, so the result is the object's local scale times its
        // immediate parent's local scale only. Example: local (1,1,1) under a parent scaled
        // (0.8,0.8,1) gives (0.8,0.8,1).
        for(int i = 0;i< 1 && scaleParent!= null;scaleParent = scaleParent.parent, i++)
        {
            liftedScale = Vector3.Scale(liftedScale, scaleParent.localScale);
        }
    }

    public void EndFrame()
    {
        StartCoroutine(EndFrameRoutine());
    }

    private System.Collections.IEnumerator EndFrameRoutine()
    {
        if(liftedObject!= null)
        {
            // The object returns to the original parent with its saved index and scale; Destroy
            // takes effect at the end of the frame.
            liftedObject.transform.SetParent(placeholder.transform.parent, true);
            Destroy(placeholder);
            liftedObject.transform.SetSiblingIndex(siblingIdx);
            liftedObject.transform.localScale = savedScale;
            // The listener was added to element rather than to the lifted object, so it is removed
            // from there.
            FTBTutorialOnClick onClick = element.GetComponent<FTBTutorialOnClick>();
            Destroy(onClick);
        }

        if (clickAnywhereToComplete || isImageAndTextFrame)
        {
            // The dimmer listener that HighLightObjects added is removed for both kinds of frame.
            FTBTutorialOnClick onClick = FTBTutorialSystem.instance.darkBg.GetComponent<FTBTutorialOnClick>();
            Destroy(onClick);
        }

        if (isImageAndTextFrame)
        {
            Destroy(imageFrame);
        }

        // Cleanup runs before the system is told to advance, because the system's EndFrame may
        // start the next frame at once.
        EnableObjects();
        DestroyHand();
        FTBTutorialSystem.instance.EndFrame();
        yield return new WaitForEndOfFrame();
    }

    void DestroyHand()
    {
        if(hand != null)
        {
            Destroy(hand.gameObject);
        }
    }

}
