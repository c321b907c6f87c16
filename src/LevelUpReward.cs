using UnityEngine;

/// <summary>
/// Last part of the season reward: the stars step and then the finish step, whose button starts the
/// new season (SeasonRewardCtrl.ComenzarTemporada).
/// </summary>
public class LevelUpReward : MonoBehaviour
{
    public GameObject starsSection;
    public GameObject finishSection;

    public void HideStarsAndStartFinishSection()
    {
        starsSection.SetActive(false);
        finishSection.SetActive(true);
    }
}
