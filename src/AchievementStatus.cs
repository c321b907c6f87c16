public enum AchievementStatus
{
    Pending = 0,
    Completed = 1,
    Claimed = 2
}
