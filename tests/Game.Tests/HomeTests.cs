/*
 * Drives Home-scene features through the client objects a button would reach, found with Live, and
 * checks the outcome on both sides: the client's scenes, statics, PlayerPrefs and UI objects, and
 * the server's PlayerState read through Player. Waiting is in engine time: RunUntil steps until
 * its condition holds or its seconds run out, and RunSeconds or RunFrames give replies and scene
 * work time to land before a check. A test that restarts the app calls Engine.Reset and then Start
 * again. Where the login must see a prepared player, the test sets up the server's player before
 * Start.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

// Home jobs J22-J29, J31, J32: from the Home scene after the login, through the handlers a
// button would call, against the server stand-in.
public class HomeTests : GameRun
{
    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Compares against the Home held before the load, so the wait ends only once a new Home has
    /// started, not on the one already live. The two seconds after give the new scene time to
    /// settle before the caller checks it.
    /// </summary>
    static void ReloadHome()
    {
        Home old = Home.instance;
        SceneLoadingManager.instance.LoadHomeAsync();
        Assert.True(RunUntil(() => Home.instance != null && Home.instance != old, 10));
        Engine.RunSeconds(2);
    }

    // The server forgets this device's session, as after a server restart.
    static void ExpireSession()
    {
        // GetField returns null when Services has no non-public instance field named session, and
        // SetValue on that null then throws. A rename in Services therefore fails here with a
        // NullReferenceException, not as a quiet pass.
        typeof(Services).GetField("session", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Services.instance, "expired");
    }

    // ---- J22 friends ----------------------------------------------------------------------

    [Fact]
    public void J22_friends_screen_lists_the_facebook_friends_with_presence_and_none_without_facebook()
    {
        // With GameRun's default settings there is no Facebook user, so the friends list must
        // still be empty after six seconds, longer than the later presence poll.
        Start();
        Live<Home>().LoadFriends();
        Live<AnimationEvent>().GoFriends();
        Assert.True(RunUntil(() => Scene == "Friends", 5));
        Engine.RunSeconds(6);
        Assert.Empty(Live<FriendManager>().objetosAmigos);
        Input.PressKey(KeyCode.Escape);
        Assert.True(RunUntil(() => Scene == "Home", 5));

        // Ann is the user, Bea and Cal are her friends, and only Cal is online on Photon.
        Settings("fb-ann", "fb-bea:Bea,fb-cal:Cal", "fb-cal");
        Player.IdFB = "fb-ann"; // linked before: the start logs in to Facebook again
        // Restarts the game so that the start reads the new Facebook settings together with the
        // idFB already on the server's player.
        Engine.Reset();
        Start();
        Assert.True(FacebookFacade.IsCorrectFacebookUser());
        Live<Home>().LoadFriends();
        Live<AnimationEvent>().GoFriends();
        Assert.True(RunUntil(() => Scene == "Friends", 5));
        Engine.RunSeconds(1);
        FriendManager friends = Live<FriendManager>();
        // The names are sorted before comparing because this first listing is checked only for its
        // members. The settings' names come back in upper case.
        Assert.Equal(new[] { "BEA", "CAL" }, friends.objetosAmigos.Select(a => a.nombre.text).OrderBy(n => n));
        Engine.RunSeconds(5); // the presence poll
        Assert.Equal(new[] { "CAL", "BEA" }, friends.objetosAmigos.Select(a => a.nombre.text)); // online first
        // Only the online friend's challenge button is active. The counter reads 1 with two
        // friends listed, so it counts those online.
        Assert.True(friends.objetosAmigos[0].retar.gameObject.activeSelf && !friends.objetosAmigos[1].retar.gameObject.activeSelf);
        Assert.Equal("1", friends.numeroAmigos.text);
    }

    // ---- J23 redeem a code ----------------------------------------------------------------

    [Fact]
    public void J23_redeem_code_credits_the_server()
    {
        Start();
        // Reading the server's coins just before the request keeps the later check relative,
        // whatever the login already credited.
        int coins = Player.Coins;
        ProfileOverlayManager profile = Live<ProfileOverlayManager>();
        profile.ShowCodeBlock(true);
        profile.codeInput.text = "WELCOME";
        profile.ButtonSendCode();
        // Waits until the server has recorded the code, then gives the reply a second to reach the
        // client before checking the 500 coins, the absent error overlay and the gone spinner.
        Assert.True(RunUntil(() => Player.UsedCodes.Contains("WELCOME"), 5));
        Engine.RunSeconds(1);
        Assert.Equal(coins + 500, Player.Coins);
        Assert.Null(GameObject.Find("ErrorCodeOverlay(Clone)"));
        Assert.True(UIOverlaySpinner.instance == null);
    }

    /// <summary>
    /// An empty code must not start a request, and an unknown one must get an answer that leaves
    /// the gems alone and opens the error overlay.
    /// </summary>
    [Fact]
    public void Code_unknown_shows_the_error_and_empty_is_not_sent()
    {
        Start();
        ProfileOverlayManager profile = Live<ProfileOverlayManager>();
        profile.codeInput.text = "";
        profile.ButtonSendCode();
        // Unity objects are checked with == null, not Assert.Null. A destroyed UnityEngine.Object
        // equals null through its overloaded operator but is still a non-null reference.
        Assert.True(UIOverlaySpinner.instance == null);

        int gems = Player.Gems;
        profile.codeInput.text = "NOSUCHCODE";
        profile.ButtonSendCode();
        Engine.RunSeconds(1);
        Assert.True(UIOverlaySpinner.instance == null);
        Assert.Equal(gems, Player.Gems);
        Assert.NotNull(GameObject.Find("ErrorCodeOverlay(Clone)"));
    }

    // ---- J24 messages ---------------------------------------------------------------------

    [Fact]
    public void J24_messages_open_and_follow_one_to_its_section()
    {
        Start();
        // The three pending messages come from the login reply's pending_messages, which the
        // server fills with the count of its news.
        Assert.Equal(3, Home.pendingMessages);
        Live<Home>().LoadMessages();
        MessagesOverlayManager overlay = Live<MessagesOverlayManager>();
        Assert.True(RunUntil(() => overlay.messagesHolder.childCount == 3, 5));
        Assert.Equal(0, Home.pendingMessages);
        GameObject first = overlay.messagesHolder.GetChild(0).gameObject;
        Live<Home>().LoadMessages(); // reopened: the old rows leave the holder
        // Unity's overloaded equality makes this true once the old row is destroyed, even though
        // the test still holds the reference.
        Assert.True(RunUntil(() => first == null, 5));
        // One frame lets the replacement rows reach the holder before they are counted.
        Engine.RunFrames(1);
        Assert.Equal(3, overlay.messagesHolder.childCount);
        MessageUI recruit = overlay.messagesHolder.GetChild(1).GetComponent<MessageUI>();
        // The second row is the recruit message. Following it must switch the tab bar to the
        // recruit section and hide the overlay's main holder.
        Assert.Equal("New warriors joined the recruit.", recruit.bodyUI.text);
        recruit.GoTo();
        Engine.RunSeconds(1);
        Assert.Equal((int)Section.Recruit, TabBarManager.instance.currentSection);
        Assert.True(Home.instance.recruitSection.activeSelf);
        Assert.False(overlay.mainHolder.activeSelf);
    }

    // ---- J25 language ---------------------------------------------------------------------

    [Fact]
    public void J25_change_language_reloads_home_with_the_new_texts()
    {
        Start();
        // The English text is checked first, so the Spanish one later proves the texts were
        // replaced, not merely present.
        Assert.Equal("Online", I18NDictionary.Get("friends", "friend_online", "?"));
        Home before = Home.instance;
        ProfileOverlayManager profile = Live<ProfileOverlayManager>();
        // ChangeLanguageTo only picks the language and CambiarBtn applies it. The server's
        // Users/changeLanguage stores it on the player and answers with that language's texts.
        profile.ChangeLanguageTo("es");
        profile.CambiarBtn();
        Assert.True(RunUntil(() => Home.instance != null && Home.instance != before, 10));
        Assert.Equal("es", PlayerPrefs.GetString("Language"));
        Assert.Equal("es", Player.Language);
        Assert.Equal("En línea", I18NDictionary.Get("friends", "friend_online", "?"));
        Engine.Reset(); // a later start of the app keeps the language
        Start();
        // The login reply carries Catalogue.Texts for the player's stored language, so the Spanish
        // text must come back after the restart.
        Assert.Equal("es", Player.Language);
        Assert.Equal("En línea", I18NDictionary.Get("friends", "friend_online", "?"));
    }

    /// <summary>
    /// Picking es twice before applying still changes the language once. Picking and applying es
    /// again while it is current must leave the same Home object in place.
    /// </summary>
    [Fact]
    public void Language_manager_reloads_only_when_the_language_changes()
    {
        Start();
        LanguageManager languages = Live<LanguageManager>();
        languages.ChangeLanguageTo("es");
        languages.ChangeLanguageTo("es");
        languages.CambiarBtn();
        Assert.True(RunUntil(() => Player.Language == "es", 10));
        Engine.RunSeconds(2);
        Home reloaded = Home.instance;
        Live<LanguageManager>().ChangeLanguageTo("es");
        Live<LanguageManager>().CambiarBtn();
        Engine.RunSeconds(2);
        Assert.Same(reloaded, Home.instance);
        // The Spanish texts are still loaded after the reload that was skipped.
        Assert.Equal("Sobres", I18NDictionary.Get("home", "pop_packs", "?"));
    }

    // ---- J26 sound ------------------------------------------------------------------------

    [Fact]
    public void J26_sound_button_mutes_and_unmutes_the_menu_music()
    {
        Start();
        ProfileOverlayManager profile = Live<ProfileOverlayManager>();
        // The first press turns the master switch off, stored as 0, and the later press in this
        // test turns it back on.
        profile.SoundButton();
        Assert.Equal(0, PlayerPrefs.GetInt("master_sound"));
        Assert.False(SoundMenu.instance.audio.enabled);
        Assert.True(profile.soundOffButton.activeSelf);
        Engine.Reset(); // a later start of the app keeps the switch
        Start();
        // The restart built a new scene, so the profile is looked up again; the old reference
        // points at a destroyed object.
        profile = Live<ProfileOverlayManager>();
        Assert.False(SoundMenu.instance.audio.enabled);
        Assert.True(profile.soundOffButton.activeSelf);
        profile.SoundButton();
        Assert.Equal(1, PlayerPrefs.GetInt("master_sound"));
        Assert.True(SoundMenu.instance.audio.enabled);
        Assert.True(SoundManager.IsMusicActive());
        SoundMenu.instance.RestoreMusicVolume(); // nothing lowered yet
        SoundMenu.instance.ReduceMusicVolume();
        SoundMenu.instance.ReduceMusicVolume(); // lowered twice, restored once
        SoundMenu.instance.RestoreMusicVolume();
        // The volume must end at 1, so one restore undoes any number of lowerings and the early
        // restore did not move it elsewhere.
        Assert.Equal(1f, SoundMenu.instance.audio.volume);
    }

    /// <summary>
    /// Runs with the master switch on and off. Music and effects start as the master switch, and
    /// each switch stores the opposite value: 0 when it was on, 1 when it was off. Music is
    /// inactive at the end either way.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Match_options_follow_the_master_switch_and_store_music_and_effects(bool masterOn)
    {
        Start();
        if (!masterOn)
        {
            Live<ProfileOverlayManager>().SoundButton();
        }
        Live<Home>().LoadGame();
        Assert.True(RunUntil(() => Scene == "Game", 10));
        // The Game scene runs two frames before its OptionsManager is read.
        Engine.RunFrames(2);
        OptionsManager options = Live<OptionsManager>();
        Assert.Equal(masterOn, options.musicON);
        Assert.Equal(masterOn, options.effectsON);
        options.SwitchMusic();
        options.SwitchEffects();
        Assert.Equal(masterOn ? 0 : 1, PlayerPrefs.GetInt("sound_music"));
        Assert.Equal(masterOn ? 0 : 1, PlayerPrefs.GetInt("sound_effects"));
        Assert.False(SoundManager.IsMusicActive());
    }

    // ---- J27 Facebook ---------------------------------------------------------------------

    [Fact]
    public void J27_facebook_login_links_the_account_and_logs_out_and_without_a_user_is_cancelled()
    {
        Start();
        // No Facebook user is set yet, so the login answers cancelled. The account stays unlinked
        // and the connect button stays shown, while Conectado is still stored as 1.
        Live<Home>().FacebookButton();
        Engine.RunSeconds(1);
        Assert.False(User.instance.HasFacebook());
        Assert.False(FacebookFacade.IsLoggedIn());
        Assert.Equal(1, PlayerPrefs.GetInt("Conectado"));
        Assert.True(Live<ProfileOverlayManager>().facebookConnectButton.gameObject.activeSelf);

        // With a user set, the same button logs in, and the server's Users/login takes the idFB
        // field it is sent onto the player.
        Settings("fb-ann", null);
        Live<Home>().FacebookButton();
        Assert.True(RunUntil(() => User.instance.HasFacebook(), 5));
        Assert.Equal("fb-ann", Player.IdFB);
        Assert.Equal("fb-ann", User.instance.idFB);
        Assert.True(FacebookFacade.IsCorrectFacebookUser());
        ProfileOverlayManager profile = Live<ProfileOverlayManager>();
        profile.gameObject.SetActive(false);
        profile.gameObject.SetActive(true); // the profile opened again shows the account linked
        Assert.True(profile.facebookLogoutButton.gameObject.activeSelf && !profile.facebookConnectButton.gameObject.activeSelf);

        // A press while linked logs out. The server's Users/logout sets the player's idFB to an
        // empty string.
        Live<Home>().FacebookButton();
        Assert.True(RunUntil(() => !User.instance.HasFacebook(), 5));
        Assert.Equal("", Player.IdFB);
        Assert.False(FacebookFacade.IsLoggedIn());
    }

    // ---- J28 rate the app -----------------------------------------------------------------

    [Fact]
    public void J28_rate_prompt_shows_at_home_and_rating_opens_the_store()
    {
        Start();
        RateNuevo rate = Live<RateNuevo>();
        Assert.True(rate.enhorabuenaVotanos.activeSelf);
        // Rating removes the prompt within a frame and stores RateValorado as 1. The reload then
        // checks that it stays away on the next Home.
        rate.Votar();
        rate.IrARate();
        Engine.RunFrames(1);
        Assert.True(Live<RateNuevo>() == null);
        Assert.Equal(1, PlayerPrefs.GetInt("RateValorado"));
        ReloadHome();
        Assert.True(Live<RateNuevo>() == null);
    }

    /// <summary>
    /// Each answer is invoked by method name through reflection, so a renamed button method makes
    /// GetMethod return null and the Invoke throw. Either answer keeps the prompt away after a
    /// reload, but only MasTarde allows a review again once the configured days have passed.
    /// </summary>
    [Theory]
    [InlineData("MasTarde")]
    [InlineData("NoMostrarMas")]
    public void Rate_prompt_answered_stays_away_later_asks_again_after_the_configured_days(string button)
    {
        Start();
        typeof(RateNuevo).GetMethod(button).Invoke(Live<RateNuevo>(), null);
        ReloadHome();
        Assert.True(Live<RateNuevo>() == null);

        // Moves the stored later-time back by exactly Config.diasRate days, the edge at which a
        // later answer may ask again.
        PlayerPrefs.SetString("RateMasTarde", DateTime.UtcNow.AddDays(-Config.diasRate).Ticks.ToString());
        Assert.Equal(button == "MasTarde", FTBRateMyAppWrapper.instance.CanAskForReview());
    }

    // ---- J29 home tutorials ---------------------------------------------------------------

    [Fact]
    public void J29_line_up_tutorial_is_shown_once_and_marked_done_on_the_server()
    {
        // tutorialsDoneSession is static and outlives a test, so it is cleared before the start.
        HomeTutorialsManager.tutorialsDoneSession.Clear();
        Start();
        // The server's Users/tutorialDone adds a tutorial id only when it is not already in the
        // list.
        Assert.True(RunUntil(() => Player.TutorialsDone.Contains((int)HomeTutorialEnum.Lineup), 5));
        Assert.True(Live<HomeTutorialsManager>().lineupTuto.gameObject.activeSelf);
        Assert.Single(Player.TutorialsDone);
        ReloadHome();
        // After the reload the list holds 1 and 2: the line-up tutorial and the next one, in that
        // order.
        Assert.Equal(new[] { 1, 2 }, Player.TutorialsDone);
        User.instance.tutorialsData = null; // no server data: this session's tutorials still count
        ReloadHome();
        // With no server data, this session's set alone must keep the line-up tutorial hidden.
        Assert.False(Live<HomeTutorialsManager>().lineupTuto.gameObject.activeSelf);
    }

    [Fact]
    public void Tutorial_done_on_the_server_is_skipped_and_the_next_one_is_shown()
    {
        // The server's player already has the line-up tutorial done, so Home must skip it and show
        // the recruit one, whose id the server then appends.
        HomeTutorialsManager.tutorialsDoneSession.Clear();
        Player.TutorialsDone.Add((int)HomeTutorialEnum.Lineup);
        Start();
        Assert.True(RunUntil(() => Player.TutorialsDone.Contains((int)HomeTutorialEnum.Recruit), 5));
        Assert.Equal(new[] { 1, 2 }, Player.TutorialsDone);
        Assert.True(Live<HomeTutorialsManager>().recruitTuto.gameObject.activeSelf);
    }

    // ---- analytics, tips, sign-in, sharing -------------------------------------------------

    // What the game prints to the console while the action runs (the analytics stand-in logs
    // each event there).
    static string Printed(Action action)
    {
        // The console is swapped for a buffer only while the action runs and is restored in
        // finally, so a throwing action does not leave later tests writing into this buffer.
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter printed = new System.IO.StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    [Fact]
    public void Analytics_events_go_out_under_their_own_names_and_keys()
    {
        string printed = Printed(() =>
        {
            AnalyticsFTB.Event_Begin_Game_Friend(3, 100, 20, 5);
            AnalyticsFTB.Log_Arena();
            AnalyticsFTB.Event_Coins_Won_because_ads("T1", "gems_1", 1.5f);
        });
        Assert.Contains("Firebase event Event_Begin_Game_Friend {Division_Number=3, Coins_User_Number=100, Warriors_User_Number=20, Crystals_User_Number=5}", printed);
        Assert.Contains("Firebase event Arena {}", printed);
        // The call gives no currency, so CurrencyCode=EUR is added by the event itself.
        Assert.Contains("Firebase event Event_Coins_Won_because_ads {ID_payment=T1, Product_Buyed=gems_1, Revenue=1.5, CurrencyCode=EUR}", printed);
    }

    [Fact]
    public void Tip_shows_its_text_and_the_sign_in_buttons_follow_the_answer()
    {
        Start();
        // Loads 30 tips, consejo_1 to consejo_30, each with the text Tip and its number, so
        // whichever tip is picked starts with Tip.
        I18NDictionary.InitServer(SimpleJSON.JSON.Parse("{\"consejos\":{" + string.Join(",", Enumerable.Range(1, 30).Select(i => "\"consejo_" + i + "\":\"Tip " + i + "\"")) + "}}"));
        // Set before the tip component is created, so the check does not rest on the configured
        // chance.
        Config.percTipsApear = 100;
        ConsejoScript tip = new GameObject("Consejo").AddComponent<ConsejoScript>();
        GPGS_ButtonManager buttons = new GameObject("GPGS").AddComponent<GPGS_ButtonManager>();
        Engine.RunFrames(1); // the sign-in answers cancelled
        Assert.StartsWith("Tip ", tip.consejoText.text);
        // The main sign-in button is shown and the exit button hidden, the signed-out layout.
        Assert.True(buttons.mainButton.gameObject.activeSelf && !buttons.exitButton.gameObject.activeSelf);
    }

    [Fact]
    public void Friend_match_screen_shared_on_facebook_goes_back_home()
    {
        Start();
        Live<Home>().LoadGame();
        Assert.True(RunUntil(() => Scene == "Game", 10));
        Engine.RunFrames(2);
        new GameObject("FinalScreenFriends").AddComponent<FinalScreenFriends>().FacebookSharing(); // the share answers closed
        // The match scene must give way to Home within ten engine seconds.
        Assert.True(RunUntil(() => Scene == "Home", 10));
    }

    // ---- J31 local pushes -----------------------------------------------------------------

    [Fact]
    public void J31_local_pushes_are_scheduled_from_config_at_home()
    {
        Start();
        var pushes = NPBinding.NotificationService.ScheduledLocalNotifications;
        // A new account gets seven local notifications. The first is the free-tournament reminder,
        // due between 23 and 24 hours after now to allow for the time the start took.
        Assert.Equal(7, pushes.Count);
        Assert.Equal("Have you played your free tournament yet?", pushes[0].AlertBody);
        Assert.InRange((pushes[0].FireDate - DateTime.Now).TotalHours, 23, 24);
    }

    [Fact]
    public void Pushes_for_an_older_account_add_the_season_reminders_and_home_replaces_them()
    {
        // Takes four days (4 × 86400 seconds) off the registration date, the unit the server sends
        // it in. The account then gets 13 notifications without the free-tournament one, and a
        // reload must replace them, not add to them.
        Player.RegisterDate -= 4 * 86400;
        Start();
        Assert.Equal(13, NPBinding.NotificationService.ScheduledLocalNotifications.Count);
        Assert.DoesNotContain(NPBinding.NotificationService.ScheduledLocalNotifications, n => n.AlertBody.Contains("free tournament"));
        ReloadHome();
        Assert.Equal(13, NPBinding.NotificationService.ScheduledLocalNotifications.Count);
    }

    // ---- J32 skills -----------------------------------------------------------------------

    [Fact]
    public void J32_equip_a_skill_unequip_it_and_buy_its_cooldown()
    {
        // Uses the first card of line-up 1 at level 3, with 25 gems: enough for two 10-gem
        // cooldowns, with 5 left.
        int cardId = Player.LineUps[0][0];
        Player.Cards[cardId].Level = 3;
        Player.Gems = 25;
        Start();
        Live<Home>().LoadSelection();
        Engine.RunFrames(2);
        LineupController lineup = LineupController.instance;
        SkillCard skill = lineup.skillsSection.GetComponentsInChildren<SkillCard>()[0];
        // The first round also checks a refused purchase and a cancelled unequip dialog. The
        // second round first moves the card to the bench.
        for (int round = 0; round < 2; round++)
        {
            skill.OnClickCard();
            Assert.True(skill.equiparButton.activeSelf);
            skill.Usar();
            if (round == 0)
            {
                lineup.skillOverlay.PagarDesbloqueo(); // not cooling down: the server refuses, no gems taken
                Engine.RunSeconds(1);
                Assert.Equal(25, Player.Gems);
            }
            lineup.skillOverlay.AsignarSkill();
            Card(cardId).OnClickCard();
            // Tapping the card after assigning sends the line-up. The server's storeSelection sets
            // the card's Skill from its id:skill pair, here to skill 1.
            Assert.True(RunUntil(() => Player.Cards[cardId].Skill == 1, 5));
            Assert.Equal(SkillStatus.Equipped, skill.data.status);
            if (round == 1) // swapped out for a bench card first: its unequip still reaches the server
            {
                // Swaps in bench card 1201, and the line-up saved on the server must no longer
                // hold the card.
                Card(1201).SelectToSwapFrom();
                Card(cardId).OnClickCard();
                Assert.True(RunUntil(() => !Player.LineUps[0].Contains(cardId), 5));
            }

            Card(cardId).DesequiparSkill();
            if (round == 0) // the unequip dialog cancelled, then the skill's info: no unequip warning in it
            {
                lineup.skillOverlay.Cerrar();
                skill.Info();
                Assert.False(lineup.skillOverlay.descripcion2.gameObject.activeSelf);
                Card(cardId).DesequiparSkill();
            }
            lineup.skillOverlay.DesequiparSkill();
            // Unequipping sends skill 0 for the card. storeSelection, seeing a set skill change to
            // 0, starts a 24-hour cooldown keyed by the skill id, so key 1 appears.
            Assert.True(RunUntil(() => Player.SkillCooldowns.ContainsKey(1), 5));
            Assert.Equal(0, Player.Cards[cardId].Skill);
            Engine.RunFrames(2);
            Assert.Equal(SkillStatus.Cooldown, skill.data.status);
            Assert.Equal(0, User.instance.GetCard(cardId).skill);

            skill.OnClickCard();
            // Paying now succeeds. The server takes 10 gems and removes the cooldown, and the
            // client's gems must match the server's.
            lineup.skillOverlay.PagarDesbloqueo();
            Engine.RunSeconds(1);
            Assert.Equal(Player.Gems, User.instance.gems);
        }
        // 25 gems paid both cooldowns (10 each), the benched card's too.
        Assert.Equal(5, Player.Gems);
        // The second round's purchase removed the cooldown again.
        Assert.False(Player.SkillCooldowns.ContainsKey(1));
    }

    [Fact]
    public void Cooldown_from_the_server_needs_gems_and_a_lost_session_is_restored_before_buying()
    {
        // Skill 2 is cooling down only on the server, with 5 gems. The server refuses any cooldown
        // purchase under 10 gems with status 2.
        Player.SkillCooldowns[2] = DateTime.UtcNow.AddHours(5);
        Player.Gems = 5;
        Start();
        Live<Home>().LoadSelection();
        Engine.RunFrames(2);
        // Takes the second skill card, the one cooling down.
        SkillCard skill = LineupController.instance.skillsSection.GetComponentsInChildren<SkillCard>()[1];
        Assert.Equal(SkillStatus.Cooldown, skill.data.status);
        skill.skillOverlay = null; // not set on the card: the tap finds the line-up's overlay
        skill.OnClickCard();
        SkillOverlay overlay = LineupController.instance.skillOverlay;
        Assert.True(overlay.pagarBoton.activeSelf);
        overlay.PagarDesbloqueo();
        // The refusal shows the not-enough-gems message, and the skill stays on cooldown.
        Assert.True(RunUntil(() => NotEnoughResourcesView.instance.message.text == "Not enough gems", 5));
        Assert.Equal(SkillStatus.Cooldown, skill.data.status);

        Player.Gems = 50;
        bool restored = false;
        Services.instance.AddObserver(Services.Events.RestoreSession, () => restored = true);
        // With enough gems but an expired session, this payment ends in a session restore and
        // takes nothing.
        ExpireSession();
        overlay.PagarDesbloqueo();
        Assert.True(RunUntil(() => restored, 5));
        Assert.Equal(50, Player.Gems);
        Assert.Equal(SkillStatus.Cooldown, skill.data.status);
        // Once the session is restored, the same payment goes through: 50 less 10 leaves 40 on the
        // client.
        overlay.PagarDesbloqueo();
        Assert.True(RunUntil(() => skill.data.status == SkillStatus.Available, 5));
        Assert.Equal(40, User.instance.gems);
    }

    /// <summary>
    /// Runs a frame first so the card views reflect the latest change, then searches the line-up
    /// and then the bench. First throws when the card is in neither.
    /// </summary>
    static LineupCardController Card(int id)
    {
        Engine.RunFrames(1);
        LineupController lineup = LineupController.instance;
        return lineup.lineupSection.GetComponentsInChildren<LineupCardController>().Concat(lineup.benchSection.GetComponentsInChildren<LineupCardController>()).First(c => c.data.Id == id);
    }
}
