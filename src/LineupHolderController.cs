/*
 * Holder component whose enable hook is empty, so activating it does nothing.
 */
using DG.Tweening;
using UnityEngine;

public class LineupHolderController : MonoBehaviour
{
    private void OnEnable()
    {
    }
}
