/// <summary>
/// Division outcome with signed values, so casting to int yields -1, 0 or 1.
/// </summary>
public enum DivisionChange
{
    Demotion = -1,
    Remain = 0,
    Promotion = 1
}
