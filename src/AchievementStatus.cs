/// <summary>
/// Achievement states with fixed integer values; Pending is 0, the enum default.
/// </summary>
public enum AchievementStatus
{
    Pending = 0,
    Claimed = 1,
    Completed = 2
}
