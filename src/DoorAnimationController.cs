using UnityEngine;

/// <summary>
/// One door of the pack screen. Setup puts it back closed, where it stood when the screen was
/// built, and rewinds its animation, so the next pack opens from the start.
/// </summary>
public class DoorAnimationController : MonoBehaviour
{
    public Animator animator;

    private Vector3 closedPosition;
    private bool closedPositionKept = false;

    void Awake()
    {
        KeepClosedPosition();
    }

    void KeepClosedPosition()
    {
        if (!closedPositionKept)
        {
            closedPosition = transform.localPosition;
            closedPositionKept = true;
        }
    }

    public void Setup()
    {
        KeepClosedPosition();
        transform.localPosition = closedPosition;
        animator.Rebind();
    }
}
