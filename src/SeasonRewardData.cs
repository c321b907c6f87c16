/*
 * Parses one division entry from the server: its league number, the raw reward node, and one
 * RewardPRINOTRA for each element of the reward array, kept in the same order.
 */
using UnityEngine;
using SimpleJSON;

public class SeasonRewardData
{
    public int division;
    public JSONNode rewardData;
    public RewardPRINOTRA[] rewards;

    public SeasonRewardData(JSONNode data)
    {
        division = data["league"].AsInt;
        rewardData = data["reward"];
        rewards = new RewardPRINOTRA[data["reward"].Count];
        for (int i = 0; i < rewards.Length; i++)
            rewards[i] = new RewardPRINOTRA(data["reward"][i]);
    }
}
