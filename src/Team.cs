/// <summary>
/// Four teams numbered 1 to 4, with values unlike the same-named Filter members, so casting between
/// them mismatches.
/// </summary>
public enum Team
{
    Catay= 1,
    Imperium,
    Nortens,
    Nubis,
}
