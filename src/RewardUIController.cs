using UnityEngine;

/// <summary>
/// Reward of one tournament round on the tournament path: locked (padlock animation) while the
/// round is to be played, then marked won or lost.
/// </summary>
public class RewardUIController : MonoBehaviour
{
    public Animator padlockAnimator;
    public GameObject padlock;
    public GameObject wonMark;
    public GameObject lostMark;

    public void ActivatePadlockAnimation()
    {
        padlock.SetActive(true);
        padlockAnimator.enabled = true;
        wonMark.SetActive(false);
        lostMark.SetActive(false);
    }

    public void SetAsWon()
    {
        padlockAnimator.enabled = false;
        padlock.SetActive(false);
        wonMark.SetActive(true);
        lostMark.SetActive(false);
    }

    public void SetAsLost()
    {
        padlockAnimator.enabled = false;
        padlock.SetActive(true);
        wonMark.SetActive(false);
        lostMark.SetActive(true);
    }
}
