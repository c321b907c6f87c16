/*
 * Drives the meta screens around a match by calling the handlers their buttons would call and
 * stepping the engine between calls. The screens covered are album line-up editing, the
 * collection, achievements, daily missions, the daily login bonus, season rewards and rewards
 * flying into the header. Each test first sets the server record in Player, then calls Start so
 * the login begins from that record. Afterwards it checks the client's User singleton and the live
 * scene objects against Player, once RunUntil or engine steps have let the replies arrive.
 * ReloadHome and OpenAlbum are the shared ways back to Home or into the Selection scene.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Meta jobs J16-J21 and J30: from the Home scene after the login (the album line-up editor in the
// Selection scene), through the handlers a button would call, against the server stand-in.
public class MetaTests : GameRun
{
    /// <summary>
    /// Read fresh on each access, so a RunUntil predicate sees a scene change while it waits.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Whole days since the Unix epoch in UTC: integer division by 86400 seconds drops the part of
    /// today already passed, so 172800 seconds gives day 2.
    /// </summary>
    static long Today => DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;

    static void ReloadHome()
    {
        // The current Home is kept so the wait below ends only on the new instance the reload
        // creates, not on the one already loaded.
        Home old = Home.instance;
        SceneLoadingManager.instance.LoadHomeAsync();
        // A wait that times out fails the test here, inside the helper, rather than leaving the
        // caller to inspect a stale Home.
        Assert.True(RunUntil(() => Home.instance != null && Home.instance != old, 10));
        // Lets the new Home run its first two seconds before callers inspect the overlays it
        // opens.
        Engine.RunSeconds(2);
    }

    // Opens the album line-up editor, as VisionFichas.GoSelection and WelcomeLineUpMessage.Close do.
    static albumController OpenAlbum()
    {
        // Loads the scene by name rather than through Home; the two frames let the scene's objects
        // start before its controller is looked up.
        SceneManager.LoadScene("Selection");
        Engine.RunFrames(2);
        return Live<albumController>();
    }

    // ---- J16 line-up ----------------------------------------------------------------------

    [Fact]
    public void J16_album_edit_is_stored_and_goes_back_home()
    {
        // The starting record has one pending pack, which the open below brings to zero.
        Start();
        // The first pack starts the line-up tutorial: closing its tokens welcomes the player to the album.
        TabBarManager.instance.ChangeScreen((int)Section.Shop);
        Engine.RunFrames(2);
        Packs.instance.OpenPack();
        Assert.True(RunUntil(() => User.instance.pendingPacks == 0, 10));
        Packs.instance.ActivarBotones(); // the door animation's event
        Packs.instance.CerrarPuertas();
        Live<WelcomeLineUpMessage>().Close();
        Engine.RunFrames(2);
        // Closing the welcome message has loaded Selection, the album editor.
        Assert.Equal("Selection", Scene);
        albumController album = Live<albumController>();
        album.selectionTutorial.PhaseTwo(); // its step that takes a card out
        LineUpCardUI slot = album.lineUpCards[0];
        int removed = slot.data.Id;
        // A tap on a line-up slot removes its card, so the count drops from the starting 12 to 11
        // of the 16 places.
        slot.OnClick();
        Assert.Equal("11/16", album.vacancyText.text);
        album.selectionTutorial.PhaseFour(); // its step that puts one in
        // The first bench card's id is saved now, because the page refills after the tap that adds
        // it.
        CardUI bench = album.pageCards[0].GetComponent<CardUI>();
        int added = bench.getCardData().Id;
        album.pageCards[0].GetComponent<SelectionCardController>().PointerUp(); // a tap on the card
        // One card out and one in brings the count back to 12/16, and the tutorial has moved on to
        // phase 5.
        Assert.Equal("12/16", album.vacancyText.text);
        Assert.Equal(5, album.selectionTutorial.phase);
        Assert.Same(User.instance.GetCard(added), User.instance.lineUpCards[added]); // the owned card, at its level
        Assert.NotEqual(added, album.pageCards[0].GetComponent<CardUI>().getCardData().Id); // it left the bench

        // Leaving the album sends the edited line-up; the checks below read the server's first
        // line-up once Home is back.
        album.GoMainMenu();
        Assert.True(RunUntil(() => Scene == "Home", 5));
        Engine.RunSeconds(1);
        Assert.Contains(added, Player.LineUps[0]);
        Assert.DoesNotContain(removed, Player.LineUps[0]);
        // Ids are sorted on both sides, so the client's line-up and the stored list must hold the
        // same ids in any order.
        Assert.Equal(User.instance.lineUpCards.Keys.OrderBy(id => id), Player.LineUps[0].OrderBy(id => id));
    }

    [Fact]
    public void Album_drag_held_past_the_threshold_turns_one_page()
    {
        // Owning every catalogue card fills the album past one page.
        foreach (Server.CardDef card in Server.Catalogue.Cards)
        {
            Player.AddCard(card.Id);
        }
        Player.LineUps[0].RemoveRange(8, 4); // 26 cards outside the line-up: three album pages
        Start();
        albumController album = OpenAlbum();
        Assert.Equal("1 / 3", album.paginationText.text);
        // The touch begins at x 700 and then moves to x 500, where it stays for 30 frames.
        Input.AddTouch(new Vector2(700, 900), TouchPhase.Began);
        Engine.Step();
        for (int frame = 0; frame < 30; frame++) // dragged left a fifth of the screen and held there
        {
            Input.AddTouch(new Vector2(500, 900), TouchPhase.Moved);
            Engine.Step();
        }
        // Page 2 of 3 shows that the held drag turned exactly one page, not one per frame held.
        Assert.Equal("2 / 3", album.paginationText.text);
    }

    [Fact]
    public void Lineup_limit_is_16_in_the_album_and_a_full_12_swaps_on_the_lineup_screen()
    {
        Start();
        // LoadSelection opens the line-up screen, whose LineupController is separate from the
        // album controller used later.
        Live<Home>().LoadSelection();
        Engine.RunFrames(2);
        LineupCardController[] bench = LineupController.instance.benchSection.GetComponentsInChildren<LineupCardController>();
        LineupCardController[] lined = LineupController.instance.lineupSection.GetComponentsInChildren<LineupCardController>();
        Assert.Equal(12, lined.Length);
        // Selecting a bench card arms a swap, and clicking a lined-up card completes it: the
        // server list keeps 12 cards, with the bench card in and the clicked card out.
        bench[0].SelectToSwapFrom();
        Assert.True(LineupController.IsSwapActive());
        lined[0].OnClickCard();
        Assert.True(RunUntil(() => Player.LineUps[0].Contains(bench[0].data.Id), 5));
        Assert.DoesNotContain(lined[0].data.Id, Player.LineUps[0]);
        Assert.Equal(12, Player.LineUps[0].Count);

        // The album takes more than 12: five additions raise the line-up from 12 to 16.
        albumController album = OpenAlbum();
        for (int i = 0; i < 5; i++)
        {
            // pageCards[0] is read again on each pass, because an added card leaves the page and
            // the next bench card takes its place.
            album.AddCardLineUp(album.pageCards[0].GetComponent<CardUI>());
        }
        Assert.Equal(16, User.instance.lineUpCards.Count);
        Assert.Equal("16/16", album.vacancyText.text);
        // Cards are still left outside the line-up, so 16 stops here as the album's limit and not
        // for lack of cards.
        Assert.True(album.HasCardsNotLinedUp());
        album.GoMainMenu();
        Assert.True(RunUntil(() => Player.LineUps[0].Count == 16, 5));
    }

    // ---- J17 collection -------------------------------------------------------------------

    [Fact]
    public void J17_collection_tribe_pages_card_info_and_history()
    {
        // Card 1101 is given a skill before login, so the collection loads it as a skill card.
        Player.Cards[1101].Skill = 1;
        Start();
        Live<Home>().LoadCollection();
        Engine.RunFrames(2);
        CollectionController collection = CollectionController.instance;
        // The text shows the server's owned card count over the repository's whole catalogue,
        // joined by " / ".
        Assert.Equal(Player.Cards.Count + " / " + CardRepository.Instance.cards.Count, collection.ownedText.text);
        // Null entries are empty places on the page; every tile on the first page belongs to team
        // 1 only.
        CollectionCardController[] tiles = collection.page.pageCards.Where(c => c != null).ToArray();
        Assert.All(tiles, t => Assert.Equal(new[] { 1 }, t.data.Teams));
        CollectionOverlayController overlay = UIManager.instance.cardOverlay;

        // Closing first lets the next check show that a tap on an unowned card does not open the
        // overlay.
        overlay.Close();
        tiles.First(t => !t.data.IsOwned()).OnClickCard();
        Assert.False(overlay.gameObject.activeSelf);
        // An owned card short of the copies needed to upgrade: a tap on it opens the overlay.
        CollectionCardController tile = tiles.First(t => t.data.IsOwned() && t.data.counter < t.data.neededToUpgrade);
        tile.OnClickCard();
        Assert.True(overlay.gameObject.activeSelf);
        Assert.Equal(tile.data.Id, overlay.cardObj.getCardData().Id);
        Material shine = overlay.cardObj.border.material; // the skill card's shine
        // The flash position is read before the card is shown again; one second later the old
        // material still holds that value, so its animation has stopped.
        float flash = shine.GetFloat("_FlashPosition");
        tile.OnClickCard(); // shown again with a new shine: the old one stops
        Engine.RunSeconds(1);
        Assert.Equal(flash, shine.GetFloat("_FlashPosition"));

        // Opening the history hides the overlay, and closing the history shows the overlay again.
        overlay.OpenCardHistory();
        Assert.False(overlay.gameObject.activeSelf);
        Assert.Equal(tile.data.Name, UIManager.instance.cardHistory.name.text);
        Assert.Equal(tile.data.description, UIManager.instance.cardHistory.text.text);
        UIManager.instance.cardHistory.Close();
        Assert.True(overlay.gameObject.activeSelf);

        // The team enum is passed as the page index; every tile on the Nubis page belongs to more
        // than one team.
        collection.SelectPage((int)Team.Nubis);
        Assert.All(collection.page.pageCards.Where(c => c != null), t => Assert.True(t.data.Teams.Count > 1));
    }

    // ---- J18 achievements -----------------------------------------------------------------

    [Fact]
    public void J18_claim_an_achievement_credits_it_and_moves_the_row_to_claimed()
    {
        Start();
        Live<Home>().LoadAchievements();
        AchievementsController achievements = AchievementsController.instance;
        // Single requires the starting record to have exactly one completed achievement, which
        // sits under the claim section.
        AchievementUI row = achievements.achievementsUIList.Single(a => a.info.status == AchievementStatus.Completed);
        Assert.Equal(achievements.claimSection.transform, row.transform.parent);
        // group keeps the id, because the server's status list is indexed by id - 1.
        int coins = User.instance.coins, group = row.info.id;

        row.ClaimReward();
        Assert.True(RunUntil(() => Player.AchievementStatus[group - 1] == 1, 5)); // claimed
        Engine.RunFrames(2);
        AchievementUI claimed = achievements.achievementsUIList.Single(a => a.info.id == group);
        Assert.Equal(AchievementStatus.Claimed, claimed.info.status);
        Assert.Equal(achievements.completedSection.transform, claimed.transform.parent);
        // With its only row moved, the claim section hides.
        Assert.False(achievements.claimSection.activeSelf);
        // The first reward's quantity goes to coins, and the client and server balances end equal.
        Assert.Equal(coins + row.info.rewards[0].quantity, User.instance.coins);
        Assert.Equal(Player.Coins, User.instance.coins);
        Assert.True(UIOverlaySpinner.instance == null);
    }

    // ---- J19 daily missions ---------------------------------------------------------------

    [Fact]
    public void J19_missions_replace_one_claim_each_then_the_final_reward()
    {
        Player.MissionProgress[1] = 2; // the second mission is done, the third is not
        Start();
        // A loss and then a win: only the win advances mission 0, whose type counts won matches.
        foreach (bool won in new[] { false, true }) // stored as GameManager.StoreMatchResult does, counted as its final screen does
        {
            var stats = new DailyRewardsManager.MatchStatisticsForRewards { localScore = won ? 4 : 1, awayScore = won ? 1 : 4 };
            int played = Player.MatchesPlayed;
            // The wait on MatchesPlayed makes sure the server has stored the match before the
            // client counts mission progress.
            Services.instance.storeMatchResult(stats, "bot", "k", 0);
            Assert.True(RunUntil(() => Player.MatchesPlayed > played, 5));
            User.instance.dailyRewardsData.ProgressMissions(stats);
            Assert.Equal(won ? 1 : 0, Player.MissionProgress[0]); // type 1: a won match
            Assert.Equal(Player.MissionProgress[0], User.instance.dailyRewardsData.missions[0].quantity);
        }
        int coins = Player.Coins, userCoins = User.instance.coins, copies = Player.Cards[1201].Quantity;
        Live<DailyRewardsHomeButton>().OpenRewardsOverlay();
        DailyRewardOverlayController overlay = DailyRewardOverlayController.instance;
        // The overlay opens on the block for the mission just finished; Reload switches it to the
        // mission list.
        Assert.True(overlay.Finished1Block.activeSelf); // the mission the win just did
        overlay.Reload();
        Assert.True(overlay.MisionesBlock.activeSelf);
        // The progress text reads done over needed, with the done part wrapped in a color tag.
        Assert.Equal("<#ffffffaa>1</color>/1", overlay.mision1.txProgreso.text);
        Assert.Equal("X 100", overlay.mision1.txReward.text);

        overlay.ShowReemplazar();
        overlay.ReplaceSlot(0); // the first unfinished mission: the third
        // The replaced slot now holds a type 1 mission on the client and on the server.
        Assert.True(RunUntil(() => User.instance.dailyRewardsData.missions[2].type == 1, 5));
        Assert.Equal(1, Player.MissionType[2]);
        Assert.True(overlay.MisionesBlock.activeSelf);
        Assert.True(UIOverlaySpinner.instance == null);

        Player.MissionProgress[2] = 1; // as a played match counts it
        ItemListadoMisiones[] rows = { overlay.mision1, overlay.mision2, overlay.mision3 };
        // Each of the three rows must be claimed before the final reward button turns on, so it is
        // checked as still off before every claim.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(overlay.recogerBtn.interactable);
            rows[i].CollectReward();
            Assert.True(RunUntil(() => User.instance.dailyRewardsData.missions[i].recogida, 5));
        }
        Assert.True(overlay.recogerBtn.interactable);
        // Claiming the rows credits no coins on the server.
        Assert.Equal(coins, Player.Coins);

        // The final reward adds 200 coins and one copy of card 1201 on both sides, and empties the
        // mission list.
        overlay.GetReward();
        Assert.True(RunUntil(() => User.instance.dailyRewardsData.missions.Count == 0, 5));
        Engine.RunFrames(2);
        Assert.Equal(coins + 200, Player.Coins);
        Assert.Equal(userCoins + 200, User.instance.coins); // the matches' coins are the final screen's
        Assert.Equal(copies + 1, Player.Cards[1201].Quantity);
        Assert.Equal(Player.Cards[1201].Quantity, User.instance.GetCard(1201).counter);
        // With no missions left, the overlay shows its waiting block.
        Assert.True(overlay.WaitingBlock.activeSelf);

        // The manager object is kept so its replacement can be detected by reference.
        DailyRewardsManager waiting = User.instance.dailyRewardsData;
        waiting.nextDay = DateTime.Now.AddSeconds(-1); // the next day comes while the overlay waits
        Engine.RunFrames(2); // the request, then its reply
        DailyRewardsManager renewed = User.instance.dailyRewardsData;
        Assert.NotSame(waiting, renewed);
        Engine.RunFrames(2);
        Assert.Same(renewed, User.instance.dailyRewardsData); // asked once, not once a frame
        Assert.True(overlay.WaitingBlock.activeSelf);
        Assert.True(UIOverlaySpinner.instance == null);
    }

    // ---- J20 daily login bonus ------------------------------------------------------------

    [Fact]
    public void J20_daily_coin_and_gem_bonuses_show_once_on_a_later_day_and_fly_into_the_header()
    {
        // The last login was yesterday, so this login falls on a later day and earns the bonuses.
        Player.LastLoginDay = Today - 1;
        PlayerPrefs.SetInt("DailyPrimeraVez", 1); // a device that has seen Home before
        int coins = Player.Coins, gems = Player.Gems;
        Start();
        DailyBonusViewCoins view = Live<DailyBonusViewCoins>();
        // The two bonus views are told apart by isCoin; the gem view is the one where it is false.
        DailyBonusView gemsView = UnityEngine.Object.FindObjectsOfType<DailyBonusView>().Single(v => !v.isCoin);
        // The coin view's amount comes from its own data's gemsArray at currentBonusIndex.
        int bonus = view.data.gemsArray[view.data.currentBonusIndex];
        int gemsBonus = gemsView.data.gemsArray[gemsView.data.currentBonusIndex];
        Assert.Equal(bonus.ToString(), view.amountText.text);
        Assert.Equal(gemsBonus.ToString(), gemsView.amountText.text);
        // The server credits both bonuses at login, before either Collect is called.
        Assert.Equal(coins + bonus, Player.Coins);
        Assert.Equal(gems + gemsBonus, Player.Gems);

        // After Collect the client's coins lag the server's and climb until the two meet.
        view.Collect();
        Assert.True(User.instance.coins < Player.Coins); // the coins fly into the header
        Assert.True(RunUntil(() => User.instance.coins == Player.Coins, 10));
        Engine.RunSeconds(2);
        Assert.Equal(Player.Coins, User.instance.coins);
        Assert.Equal(Player.Gems, User.instance.gems);
        gemsView.Collect();
        Assert.True(User.instance.gems < Player.Gems); // and so do the gems
        Assert.True(RunUntil(() => User.instance.gems == Player.Gems, 10));
        Engine.RunSeconds(2);
        Assert.Equal(Player.Gems, User.instance.gems);
        Assert.Equal(User.instance.coins.ToString(), UserHeaderInfo.instance.coins.text);
        Assert.Equal(User.instance.gems.ToString(), UserHeaderInfo.instance.gems.text);
        // After a reload no bonus view appears, because the day's bonus has already been given.
        ReloadHome();
        Assert.Null(Live<DailyBonusView>());
    }

    // ---- J21 seasons ----------------------------------------------------------------------

    [Fact]
    public void J21_an_ended_season_gives_its_gift_and_prize_once_and_the_reward_list_shows_the_leagues()
    {
        Player.League = 12;
        Player.Stars = 2;
        Player.SeasonEnd = 1; // the season of the last login has ended
        int coins = Player.Coins, gems = Player.Gems, runes = Player.Runes;
        Start();
        // The new season resets the stars to 0 while the league stays at 12.
        Assert.Equal((12, 0), (User.instance.league, User.instance.stars)); // a new season's stars
        SeasonRewardCtrl gift = Live<SeasonRewardCtrl>(); // for league 12: 9 gems, 450 coins, 2 runes
        Assert.Equal((450, 0), (gift.cantidadCoins, gift.cantidadEstrellas));
        // Exactly one prize view is opened for the ended season.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SeasonPrizeController>());
        SeasonPrizeController prize = Live<SeasonPrizeController>();
        Assert.Equal("12", prize.divNumber.GetComponent<TMPro.TextMeshProUGUI>().text);
        prize.ClaimReward(); // the prize before the gift is opened
        Assert.True(RunUntil(() => Live<SeasonPrizeController>() == null, 5));
        // The gift's opening sequence: charge, open, the end event of the animation, then the
        // continue button that appears.
        gift.ChargeReward();
        gift.Abrir_Recompensa_1();
        gift.Fin_animacion_explosion(1); // the opening animation's event
        Assert.True(gift._boton_Continuar.activeSelf);
        gift.Continuar();
        // Console output is redirected while ComenzarTemporada runs, so the line it writes can be
        // searched, and is then restored.
        var events = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(events);
        gift.ComenzarTemporada();
        Console.SetOut(console);
        Assert.Contains("Division_Number_Price_End_Season=" + User.instance.maxLeague + ", Legend_Division=,", events.ToString()); // not a legend
        Engine.RunFrames(2);
        Assert.Equal(12, User.instance.league);
        // Coins gain 450 from the gift and 900 from the prize; gems gain 9 from each; runes gain 2
        // from the gift.
        Assert.Equal((coins + 450 + 900, gems + 9 + 9, runes + 2), (Player.Coins, Player.Gems, Player.Runes));
        Assert.Equal((Player.Coins, Player.Gems, Player.Runes), (User.instance.coins, User.instance.gems, User.instance.runes));
        // After a reload neither view returns, so each is given once.
        ReloadHome();
        Assert.Null(Live<SeasonPrizeController>());
        Assert.Null(Live<SeasonRewardCtrl>());

        Live<Home>().LoadSeasonRewards();
        SeasonRewardOverlayController list = SeasonRewardOverlayController.instance;
        Assert.True(list.mainHolder.activeSelf);
        // The list shows leagues 1 to 20 in order.
        Assert.Equal(Enumerable.Range(1, 20), list.seasonRewardsUIList.Select(r => r.srData.division));
        list.Hide();
        User.instance.league = 20; // the lowest league: the list scrolls to its end
        Live<Home>().LoadSeasonRewards();
        // Three seconds let the scroll to the end finish; one step after the user's scroll, the
        // position is still 0.5, so the list no longer forces it.
        Engine.RunSeconds(3);
        list.scroll.verticalNormalizedPosition = 0.5f; // then the user scrolls
        Engine.Step();
        Assert.Equal(0.5f, list.scroll.verticalNormalizedPosition);
    }

    [Fact]
    public void J21_legend_overlay_opens_once()
    {
        Start();
        // At league 1 with 5 stars, one more star moves the player to league 0, the legend league.
        User.instance.league = 1;
        User.instance.stars = 5;
        User.instance.IncreaseStars(); // the win that reaches the legend league
        Assert.Equal(0, User.instance.league);
        Home.OpenLegendReachedWhenAtHome(); // as FinalScreenLegend.BackHome does
        ReloadHome();
        // One overlay appears after the reload; after Hide and a second reload there is none.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<LegendReachedOverlay>());
        Live<LegendReachedOverlay>().Hide();
        ReloadHome();
        Assert.Null(Live<LegendReachedOverlay>());
    }

    // ---- server refusals --------------------------------------------------------------------

    [Fact]
    public void Claims_the_server_refuses_change_no_balance()
    {
        Start();
        Live<Home>().LoadAchievements();
        AchievementsController achievements = AchievementsController.instance;
        // The server refuses a claim for a pending achievement: it stays pending on the client and
        // 0 on the server.
        AchievementUI pending = achievements.achievementsUIList.First(a => a.info.status == AchievementStatus.Pending);
        int coins = User.instance.coins, gems = User.instance.gems;
        pending.ClaimReward();
        Engine.RunSeconds(1);
        Assert.Equal(AchievementStatus.Pending, achievements.achievementsUIList.Single(a => a.info.id == pending.info.id).info.status);
        Assert.Equal(0, Player.AchievementStatus[pending.info.id - 1]);

        // Asks Home to show a league 5 season prize on its next load, though the server owes none.
        Home.OpenSeasonRewardWhenAtHome(5); // no prize is due on the server
        ReloadHome();
        // The refused claim leaves the prize view open, with no spinner left behind.
        Live<SeasonPrizeController>().ClaimReward();
        Engine.RunSeconds(1);
        Assert.NotNull(Live<SeasonPrizeController>());
        Assert.True(UIOverlaySpinner.instance == null);
        Assert.Equal((coins, gems), (User.instance.coins, User.instance.gems));
        Assert.Equal((coins, gems), (Player.Coins, Player.Gems));
    }

    // ---- J30 rewards fly into the header --------------------------------------------------

    [Fact]
    public void J30_queued_rewards_fly_into_the_header_and_balances_end_right()
    {
        Start();
        User user = User.instance;
        // 135 coins and 7 gems are credited up front; the queued rewards of 100 and 35 coins and 7
        // gems then fly in to meet those totals.
        int coins = user.coins + 135, gems = user.gems + 7;
        user.coins = coins; // credited first, as the final screens do
        user.gems = gems;
        Home.AddRewards(100, 7, 0);
        Home.AddRewards(35);
        Home old = Home.instance;
        SceneLoadingManager.instance.LoadHomeAsync();
        Assert.True(RunUntil(() => Home.instance != old, 5));
        // After the reload the header starts below the credited balance and rises to it as the
        // queued rewards arrive.
        Assert.True(user.coins < coins);
        Assert.True(RunUntil(() => user.coins == coins && user.gems == gems, 10));
        Engine.RunSeconds(2);
        Assert.Equal((coins, gems), (user.coins, user.gems));
        Assert.Equal(coins.ToString(), UserHeaderInfo.instance.coins.text);
        Assert.False(Home.rewardsCollected);
    }
}
