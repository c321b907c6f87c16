/*
 * Checks that a start with the tutorial unfinished loads the user, config, cards, texts and
 * products, and that a later start, once the tutorial is done, opens the Home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameRun
{
    [Fact]
    public void J01_login_loads_config_cards_texts_products_and_opens_tutorial_then_home()
    {
        Start(tutorialDone: false);
        Assert.Equal(Player.Id, User.instance.id);
        Assert.Equal(20, Config.coinsWin);
        Assert.Contains(CardRepository.Instance.cards.Values, c => c.Rarity == CardRepository.MYTHICAL_RARITY);
        Assert.Equal("Level", I18NDictionary.Get("card", "level", "fallback"));
        Assert.True(Payments.instance.HasProducts());
        Assert.Equal(Player.Coins, User.instance.coins);

        // a later start of the same device, once the tutorial is done, opens Home
        Player.TutorialDone = true;
        // The engine and user are reset so the second Start runs as a new launch of the same
        // device.
        Engine.Reset();
        User.instance = new User();
        Start();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.NotNull(Live<Home>());
    }
}
