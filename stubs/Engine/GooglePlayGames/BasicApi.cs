// Stand-in for Google Play Games' BasicApi: PlayGamesClientConfiguration and its Builder, Gravity, and the invitation and match delegate types.
namespace GooglePlayGames.BasicApi
{
    public enum Gravity
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT,
        CENTER_HORIZONTAL
    }

    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation, bool shouldAutoAccept);

    public struct PlayGamesClientConfiguration
    {
        public bool IsRequestingIdToken;

        /// <summary>
        /// Only the ID-token request is kept; the plugin's other builder options are absent.
        /// </summary>
        public class Builder
        {
            private bool requestIdToken;

            public Builder RequestIdToken()
            {
                requestIdToken = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsRequestingIdToken = requestIdToken };
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }

    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
