using UnityEngine;

/// <summary>
/// Sits on the overlay canvas; activeOverlays counts the overlays open on it, so the home
/// tutorials wait while one is shown.
/// </summary>
public class OverlayManager : MonoBehaviour
{
    public static OverlayManager instance;

    public int activeOverlays
    {
        get
        {
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }

    void Awake()
    {
        instance = this;
    }
}
