/*
 * Reads one achievement entry from JSON into plain fields, with one RewardPRINOTRA for each element of
 * its reward array.
 */
using UnityEngine;
using SimpleJSON;

public class AchievementData
{

    public int id;
    public int progress;
    public int goal;
    public string title;
    public AchievementStatus status;
    public RewardPRINOTRA[] rewards;
    public JSONNode rewardData;
    public bool noProgress;

    public AchievementData(JSONNode data)
    {
        id = data["group"].AsInt;
        title = data["title"];
        progress = data["progreso"].AsInt;
        goal = data["quantity"].AsInt;
        // The integer is cast straight to the enum. The controller's log gives the expected values
        // as Pending 0, Claimed 1, Completed 2.
        status = (AchievementStatus)data["status"].AsInt;
        // Only a value of 1 marks the row as having no progress bar.
        noProgress = data["descendiente"].AsInt == 1;

        rewardData = data["reward"];
        rewards = new RewardPRINOTRA[data["reward"].Count];
        for(int i = 0; i < rewards.Length; ++i)
        {
            rewards[i] = new RewardPRINOTRA(data["reward"][i]);
        }


    }


}
