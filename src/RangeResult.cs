/// <summary>
/// Pair of integers, value and amount, both zero in a default instance.
/// </summary>
public struct RangeResult
{
    public int value;
    public int amount;
}
