/*
 * Shows a tutorial text in a label, shows or hides the skip button, and passes a skip on to the
 * running tutorial system.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FTBTutorialTextImageFrame : MonoBehaviour
{
    public TextMeshProUGUI tt;
    public GameObject skipButton;

    public void Init(string text, bool canSkipTutorial = false)
    {
        tt.text = text;
        skipButton.SetActive(canSkipTutorial);
    }

    public void Skip()
    {
        FTBTutorialSystem.instance.Skip();
    }
}
