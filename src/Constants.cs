/// <summary>
/// Named values the code switches on: the tribes as the global Team enum, and the card rarities as
/// the ints CardData.Rarity holds (1 common to 4 legendary; higher ones have no name here).
/// </summary>
public static class Constants
{
    public static class Team
    {
        public const global::Team CATAYS = global::Team.Catay;
        public const global::Team IMPERIUM = global::Team.Imperium;
        public const global::Team NORTENS = global::Team.Nortens;
        public const global::Team NUBIS = global::Team.Nubis;
    }

    public static class RarityCard
    {
        public const int COMMON = 1;
        public const int RARE = 2;
        public const int EPIC = 3;
        public const int LEGENDARY = 4;
    }
}
