/// <summary>
/// Home tutorial steps numbered 1 to 3, so a zero value matches no member.
/// </summary>
public enum HomeTutorialEnum
{
    Lineup=1,
    Recruit,
    Skills,
}
