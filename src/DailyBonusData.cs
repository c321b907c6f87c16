using SimpleJSON;

/// <summary>
/// A daily login bonus as the login reply gives it: {"bonus":[amount per day], "current":index of
/// today}. The same shape serves the gems and the coins bonus.
/// </summary>
public class DailyBonusData
{
    public int[] gemsArray;
    public int currentBonusIndex;

    public DailyBonusData(JSONNode node)
    {
        JSONNode bonus = node["bonus"];
        gemsArray = new int[bonus.Count];
        for (int i = 0; i < bonus.Count; i++)
        {
            gemsArray[i] = bonus[i].AsInt;
        }
        currentBonusIndex = node["current"].AsInt;
    }
}
