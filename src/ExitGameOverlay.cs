/*
 * Shows and hides a quit prompt, keeping BackControlManager's popup flag in step with mainHolder's
 * visibility. Awake stores the static instance for other code to call.
 */
using UnityEngine;

public class ExitGameOverlay : MonoBehaviour
{
    public static ExitGameOverlay instance;

    public GameObject mainHolder;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
            // Escape closes the overlay only when BackControlManager allows the key.
            if (BackControlManager.CanProcessEscapeButton())
            {
                Hide();
            }
        }
    }

    public void Hide()
    {
        mainHolder.SetActive(false);
        BackControlManager.SetPopupActive(false);
    }

    public void Show()
    {
        BackControlManager.SetPopupActive(true);
        mainHolder.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
