/// <summary>
/// Skill states numbered 1 to 4, so a zero value matches no state.
/// </summary>
public enum SkillStatus
{
    Available = 1,
    Equipped,
    Cooldown,
    Unavailable
}
