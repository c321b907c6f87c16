/*
 * Fills one achievement row from AchievementData. It shows either the title with a progress bar or
 * a plain title, then the button or stamp that matches the status, then the reward icons.
 * ClaimReward sends a claim for the row's id.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class AchievementUI : MonoBehaviour
{
    public GameObject claimButton;
    public GameObject cantClaimButton;
    public GameObject claimedImage;
    public GameObject rewardsHolder;
    public GameObject barHolder;
    public TMP_Text titleText;
    public TMP_Text progressText;
    public TMP_Text noProgressTitle;
    public Image progressBar;
    public Sprite pendingBar;
    public Sprite completedBar;
    public Color rewardTextColor;

    public AchievementData info;

    public void Init(AchievementData data)
    {
        info = data;

        // No-progress and already claimed achievements show only the plain title, with the bar
        // hidden.
        if(data.noProgress || data.status == AchievementStatus.Claimed)
        {
            barHolder.SetActive(false);
            noProgressTitle.SetText(data.title);
            noProgressTitle.gameObject.SetActive(true);
        }

        else
        {
            titleText.SetText(data.title);
            titleText.gameObject.SetActive(true);

            // Progress 3 with goal 10 shows "3/10" and fills the bar to 0.3. The float casts keep
            // integer division from truncating the ratio to 0.
            float fillRatio = (float)data.progress / (float)data.goal;
            progressText.SetText(data.progress + "/" + data.goal);
            progressBar.fillAmount = fillRatio;
        }
        
        // The bar sprite is only swapped for Completed and Pending, so a Claimed row keeps the
        // prefab's sprite behind its hidden bar.
        switch (data.status)
        {
            case (AchievementStatus.Claimed):
                claimedImage.SetActive(true);
                break;
            case (AchievementStatus.Completed):
                claimButton.SetActive(true);
                progressBar.sprite = completedBar;
                break;
            case (AchievementStatus.Pending):
                cantClaimButton.SetActive(true);
                progressBar.sprite = pendingBar;
                break;
        }

        for(int i = 0; i < info.rewards.Length; ++i)
        {
            RewardHelper.addRewardToContainer(rewardsHolder, info.rewards[i], 1.0f);
        }

        // Collects every RewardUI under the holder, including any that were already there, and
        // shifts each one's layout 20 units left.
        RewardUI[] rewards = rewardsHolder.GetComponentsInChildren<RewardUI>();
        for(int i = 0; i < rewards.Length; ++i)
        {
            rewards[i].GetComponent<HorizontalLayoutGroup>().padding.left = -20;
        }
    }

    public void ClaimReward()
    {
        ServicesAchievements.ReceiveReward(info.id);
    }

}
