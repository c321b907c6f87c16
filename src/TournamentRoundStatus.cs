/// <summary>
/// Round outcomes with implicit values 0 to 2; notPlayed is the default zero.
/// </summary>
public enum TournamentRoundStatus
{
    notPlayed,
    lost,
    won
}
