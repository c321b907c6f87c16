/// <summary>
/// Thirteen filter kinds numbered from 1, so a default zero matches no member.
/// </summary>
public enum Filter
{
    Tribe = 1,
    Rarity,
    LevelMax,
    LevelMin,
    TopNumber,
    BottomNumber,
    LeftNumber,
    RightNumber,
    Imperium,
    Nortens,
    Catay,
    Nubis,
    Vesta
}
