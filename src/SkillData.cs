using System;
using SimpleJSON;

/// <summary>
/// One skill of the player, read from the server's list entry
/// {id, name, desc, status (SkillStatus), lvlmin, cardEquippedId, cost, timeLeft (seconds of cooldown)}.
/// The cooldown ends at a local deadline; once it has passed GetTimer puts the skill back to
/// Available.
/// </summary>
public class SkillData
{
    public int id;
    public string name;
    public string desc;
    public SkillStatus status;
    public int lvlmin;
    public int cardEquippedId;
    public int cost;
    public DateTime cooldownEnd;

    public SkillData(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"].Value;
        desc = data["desc"].Value;
        status = (SkillStatus)data["status"].AsInt;
        lvlmin = data["lvlmin"].AsInt;
        cardEquippedId = data["cardEquippedId"].AsInt;
        cost = data["cost"].AsInt;
        cooldownEnd = DateTime.Now.AddSeconds(data["timeLeft"].AsDouble);
    }

    public SkillType skillType
    {
        get { return (SkillType)id; }
    }

    public string GetTimer()
    {
        if (status == SkillStatus.Cooldown && cooldownEnd.IsTimedOut())
        {
            status = SkillStatus.Available;
        }
        return cooldownEnd.RemainingToCompactString();
    }

    public string getCost()
    {
        return cost.ToString();
    }
}
