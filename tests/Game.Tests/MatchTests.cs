using UnityEngine;
using Xunit;

public class MatchTests : GameRun
{
    [Fact]
    public void J02_ranked_match_against_the_bot_ends_on_the_final_screen()
    {
        Start();
        int played = Player.MatchesPlayed;
        Live<Home>().LoadGame();
        Assert.True(RunUntil(() => Live<GameManager>() != null, 30), "game scene");
        Assert.True(RunUntil(() => Player.MatchesPlayed > played, 600), "result stored");
        Assert.True(RunUntil(() => Live<FinalScreenNormal>() != null, 30), "final screen");
    }
}
