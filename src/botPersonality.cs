/// <summary>
/// How the bot chats in a match; RemotePlayer picks 1 to 3 at random, normal is the start value.
/// </summary>
public enum botPersonality
{
    normal,
    agresivo,
    pesado,
    anormal
}
