/*
 * Fills one division row. Division 0 gets the legend look and any other division shows its number.
 * The background is highlighted when the row matches the player's current league, and one reward
 * item is added for each parsed reward.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SeasonRewardUI : MonoBehaviour 
{
   public Image background;
   public Image smudge;
   public Sprite legendSmudge;
   public TMP_Text divisionNumber;
   public GameObject rewardsHolder;
   public GameObject division;
   public GameObject legendText;
   public SeasonRewardData srData;

    public void Init(SeasonRewardData data) 
    {
        srData = data;
        if (data.division==0)
        {
            smudge.sprite = legendSmudge;
            division.SetActive(false);
            legendText.SetActive(true);
        }
        else
        {
            divisionNumber.SetText(data.division.ToString());
        }
        
        // The background is only ever enabled here, so it must start disabled for the other rows
        // to stay plain.
        if (data.division == User.instance.league)
            background.enabled = true;

        for (int i = 0; i < data.rewards.Length; i++)
            RewardHelper.addRewardToContainer(rewardsHolder, data.rewards[i]);
    }
}
