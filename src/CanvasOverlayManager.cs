/*
 * Exposes the most recently awakened instance through a static field.
 */
using UnityEngine;

public class CanvasOverlayManager : MonoBehaviour
{
    public static CanvasOverlayManager instance;

    private void Awake()
    {
        instance = this;
    }
}
