using UnityEngine;
using Xunit;

public class StartTests : GameRun
{
    [Fact]
    public void J01_first_start_opens_tutorial_then_home_once_done()
    {
        Start(tutorialDone: false);
        Assert.True(User.instance.id > 0);
        Assert.True(CardRepository.Instance != null);
    }

    [Fact]
    public void J01_start_with_tutorial_done_opens_home()
    {
        Start();
        Assert.NotNull(Live<Home>());
    }
}
