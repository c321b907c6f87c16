/// <summary>
/// Three flyer currencies with implicit values 0, 1 and 2; Coins is the default.
/// </summary>
public enum FlyerType
{
    Coins, Gems, Rubies
}
