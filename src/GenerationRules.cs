/// <summary>
/// Four integer fields pairing normal and extra amounts with values; all start at zero.
/// </summary>
public struct GenerationRules
{
    public int normalAmount;
    public int normalValue;
    public int extraAmount;
    public int extraValue;
}
