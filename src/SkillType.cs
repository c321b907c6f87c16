/// <summary>
/// Seven skill kinds numbered 1 to 7; zero matches none of them.
/// </summary>
public enum SkillType
{
    BlackHole = 1,
    BoostFlip,
    ComboFlip,
    Equals,
    HideNumbers,
    ProtectFlip,
    ShieldBreak

}
