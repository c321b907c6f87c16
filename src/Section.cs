/// <summary>
/// Five sections with explicit values 0 to 4; Collection is the default zero.
/// </summary>
public enum Section
{
    Collection = 0,
    Home = 1,
    Lineup = 2,
    Shop = 3,
    Recruit = 4
}
