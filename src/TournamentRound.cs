/// <summary>
/// Tournament rounds in play order with implicit values 0 to 2; quarterFinals is the default.
/// </summary>
public enum TournamentRound 
{
    quarterFinals,
    semiFinals,
    final
}
