/// <summary>
/// Nine reward kinds numbered implicitly from 0 to 8, with Stars as the default.
/// </summary>
public enum RewardTypes
{
	Stars,
    Coins,
    Gems,
    Runes,
    FreeTournamentAccess,
    RandomCard,
    Player,
    gacha,
    FreeCoinAfterWin
}
