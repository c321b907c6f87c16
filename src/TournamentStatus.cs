/// <summary>
/// Tournament states with implicit values 0 to 3; unregistered is the default zero.
/// </summary>
public enum TournamentStatus
{
    unregistered,
    picking,
    started,
    finished
}
