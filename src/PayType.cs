/// <summary>
/// Payment kinds with explicit values out of declaration order: gems 1, coins 2, runes 3; zero
/// matches none.
/// </summary>
public enum PayType
{
    coins = 2,
    gems = 1,
    runes = 3,
}
