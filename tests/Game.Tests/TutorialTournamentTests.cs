using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J04 tutorial match, J05 friend match, J06 tournament: from the scene a button opens, through the
// handlers the buttons and the drag call, against the server and Photon stand-ins.
public class TutorialTournamentTests : GameRun
{
    static string Scene => SceneManager.GetActiveScene().name;

    // A finger lets go of the hand card in that slot over the cell (the raycast's part selects the cell).
    static void Drag(int slot, int row, int column)
    {
        IngameCardController card = Live<HandManager>().cards[slot];
        card.BeginDrag();
        BoardManager.instance.SetSelectedCell(BoardManager.instance.GetCell(row, column), card.card.getCardData());
        card.PointerUp();
    }

    // The user plays the first card of the hand on the first empty cell on each of their turns.
    static void PlayUserTurns()
    {
        GameManager gm = Live<GameManager>();
        BoardManager board = BoardManager.instance;
        while (RunUntil(() => gm.gameEnded || (GameManager.turn > 0 && gm.IsPlayerTurn(gm.userPlayer) && !board.clearingBoard && board.GetFirstEmptyCell() != null), 90) && !gm.gameEnded)
        {
            int slot = Live<HandManager>().cards.FindIndex(c => c != null && c.gameObject.activeSelf);
            Cell cell = board.GetFirstEmptyCell(); // a draw clears the board for overtime
            Drag(slot, cell.row, cell.column);
            Assert.NotNull(cell.getPlayerToken());
        }
    }

    static void Tap()
    {
        Input.AddTouch(Vector2.zero, TouchPhase.Began);
        Engine.RunSeconds(2);
    }

    static T Wait<T>(System.Func<T, bool> ready) where T : Object
    {
        Assert.True(RunUntil(() => Live<T>() != null && ready(Live<T>()), 60), typeof(T).Name);
        Engine.RunSeconds(0.5f); // its Start has run
        return Live<T>();
    }

    // ---- J04 tutorial ---------------------------------------------------------------------

    [Fact]
    public void J04_first_start_tutorial_played_through_ends_in_home_marked_done()
    {
        Start(tutorialDone: false);
        int gems = Player.Gems;
        BoardManager board = BoardManager.instance;
        TutorialGameManager gm = Live<TutorialGameManager>();
        for (int i = 0; i < 3; i++)
        {
            Tap(); // the intro's pages
        }
        Assert.True(RunUntil(() => Live<InitSequence>() == null, 5)); // the intro step is over
        Live<WelcomeSequence>().ClosedOverlay();
        Engine.RunSeconds(7); // the hand is shown
        Live<HandSequence>().ClosedOverlay();
        Engine.RunSeconds(2); // a card is drawn
        Live<DrawSequence>().ClosedOverlay();
        Assert.True(RunUntil(() => gm.isDragDropSequence, 5));
        Drag(3, 1, 1);
        Assert.NotNull(board.GetCell(1, 1).getPlayerToken());
        TutorialHandManager hand = Live<TutorialHandManager>();
        hand.HideCards(); // the played card's slot is empty until the next draw
        Assert.All(hand.cards.Where(c => c != null), c => Assert.False(c.gameObject.activeSelf));
        hand.ShowCards();
        Engine.RunSeconds(2);
        Live<DragDropSequence>().ClosedOverlay();
        Assert.True(RunUntil(() => board.GetCell(0, 1).getPlayerToken() != null, 5)); // the scripted bot's play
        Assert.Equal(gm.remotePlayer, board.GetCell(0, 1).getPlayerToken().owner);
        Engine.RunSeconds(4);
        Drag(3, 0, 2);
        Assert.NotNull(board.GetCell(0, 2).getPlayerToken());
        Engine.RunSeconds(2); // the overlay is read while the turn passes
        Live<FlipSequence>().ClosedOverlay();
        Assert.True(RunUntil(() => board.GetCell(1, 2).getPlayerToken() != null, 10));
        Assert.True(RunUntil(() => gm.IsPlayerTurn(gm.userPlayer), 10));
        Cell free = board.GetFirstEmptyCell();
        board.SetSelectedCell(free, hand.cards[0].card.getCardData()); // a card dragged over it
        Assert.NotSame(free.marcoTuto, free.marcoGlowSprite.sprite); // the card's tribe frame
        PlayUserTurns();
        Wait<FinalScreenTutorial>(s => true);
        for (int i = 0; i < 4; i++)
        {
            Tap();
        }
        Assert.True(RunUntil(() => Scene == "Home", 10));
        Assert.True(Player.TutorialDone);
        Assert.True(User.instance.tutorialFinished);
        Assert.Equal(gems + Config.gemsRewardInTutorial, Player.Gems); // what the end screen shows
        Assert.Equal(Player.Gems, User.instance.gems);

        Live<Home>().LoadTutorial(); // Home's own entry opens it again
        Assert.True(RunUntil(() => Live<TutorialGameManager>() != null, 5));
    }

    // ---- home tutorial frames --------------------------------------------------------------

    [Fact]
    public void Tutorial_frames_a_missing_element_ends_its_frame_untouched_and_a_click_ends_only_the_current_frame()
    {
        FTBTutorialSystem system = new GameObject("Tutorial").AddComponent<FTBTutorialSystem>();
        UnityEngine.UI.Button dimmer = system.darkBg.AddComponent<UnityEngine.UI.Button>();
        GameObject panel = new GameObject("Panel"), hidden = new GameObject("Hidden");
        FTBTutorialFrame[] frames = Enumerable.Range(0, 6).Select(i => new GameObject("Frame" + i).AddComponent<FTBTutorialFrame>()).ToArray();
        foreach (FTBTutorialFrame frame in frames)
        {
            frame.element = frame.elementParent = null; // as a scene leaves them
            frame.textSection = "tutorial";
            frame.textKey = "gems";
        }
        frames[0].isImageAndTextFrame = frames[4].isImageAndTextFrame = frames[5].isImageAndTextFrame = true;
        foreach (FTBTutorialFrame search in frames.Skip(1).Take(3))
        {
            search.searchElementByName = true; // its parent has no such child, or there is no parent
            search.dynamicElementName = "Button";
        }
        frames[1].elementParent = frames[2].elementParent = panel;
        frames[1].objectsToDisable = new[] { hidden };
        frames[2].highlightParent = true;
        system.frames = frames;
        var errors = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Error;
        System.Console.SetError(errors);
        system.StartTutorial();
        dimmer.onClick.Invoke(); // the text frame ends and the three searches end on their own
        Engine.Step();
        dimmer.onClick.Invoke(); // the fifth frame ends, the sixth starts
        Engine.Step();
        System.Console.SetError(console);
        Assert.DoesNotContain("Exception", errors.ToString());
        Assert.True(hidden.activeSelf && panel.transform.parent == null);
        Assert.True(FTBTutorialSystem.isTutorialActive && system.darkBg.activeSelf);
        Assert.Single(system.darkBg.GetComponentsInChildren<FTBTutorialOnClick>()); // the sixth frame's
    }

    // ---- J05 friend match -----------------------------------------------------------------

    // The Friends screen with one friend online; Facebook (which answers cancelled) would list it.
    static Amigo FriendsScreenWith(string friendId)
    {
        User.instance.idFB = "A";
        Live<Home>().LoadFriends();
        Live<AnimationEvent>().GoFriends();
        Assert.True(RunUntil(() => Scene == "Friends", 5));
        Engine.RunSeconds(1);
        FacebookFacade.GetFriendsList().Add(new FacebookFriendData { id = friendId, name = "Ann", status = 1, division = 18 });
        Live<FriendManager>().MostrarAmigos();
        return Live<FriendManager>().objetosAmigos.Single();
    }

    [Fact]
    public void J05_challenge_and_its_time_out_are_pushed_to_the_friend_who_accepts_into_a_room_it_holds_only()
    {
        Settings("A", "B:Bea", "B");
        Server.PlayerState friend = server.Player("device-B");
        friend.IdFB = "B";
        Start();
        Live<Home>().FacebookButton();
        Assert.True(RunUntil(() => User.instance.HasFacebook(), 5));
        Live<Home>().LoadFriends();
        Live<AnimationEvent>().GoFriends();
        Assert.True(RunUntil(() => Scene == "Friends", 5));
        Engine.RunSeconds(6); // the presence poll finds B online
        Amigo row = Live<FriendManager>().objetosAmigos.Single();
        FriendRequestManager requests = FriendRequestManager.GetInstance();
        row.RetarAmigo();
        Engine.RunSeconds(1);
        Assert.Equal("A-B", PhotonNetwork.room.name); // me-friend
        Assert.True(requests.IsSendingARequest() && PhotonManager.isPrivateMatch && row.cancelar.activeSelf);
        Engine.RunSeconds(31); // nobody joins: the challenge times out
        Assert.Null(PhotonNetwork.room);
        Assert.False(requests.IsSendingARequest() || PhotonManager.isPrivateMatch || row.cancelar.activeSelf);
        Assert.Equal(new[] { "{\"type\":\"1\",\"idFB\":\"A\"}", "{\"type\":\"2\",\"idFB\":\"A\"}" }, friend.Pushes.Select(p => p.ToJsonString()));

        Player.Pushes.Add(new System.Text.Json.Nodes.JsonObject { ["type"] = "1", ["idFB"] = "B" }); // B's challenge, kept for this device
        Assert.True(RunUntil(() => UIOverlayHasSidoRetado.instance != null, 3));
        UIOverlayHasSidoRetado.instance.AceptarReto();
        Assert.True(requests.IsAcceptingARequest() && PhotonManager.isPrivateMatch);
        Assert.True(RunUntil(() => UIOverlayHasSidoRetado.instance == null, 2)); // B's room "B-A" is not on this Photon
        Assert.False(requests.IsAcceptingARequest() || PhotonManager.isPrivateMatch);
        Assert.Equal("Friends", Scene);

        row.RetarAmigo(); // again, and B comes into the room: the match is played out on both sides
        Engine.RunSeconds(1);
        Assert.True(PhotonNetwork.RivalJoins());
        Assert.True(RunUntil(() => Scene == "Game", 10));
        Assert.True(PhotonManager.isPrivateMatch && PhotonNetwork.room.name == "A-B");
        PlayOutWithFriend();

        Live<FinalScreenNormal>().BackHome();
        Assert.True(RunUntil(() => Scene == "Home", 10));
        Settings("A", "B:Bea", "B", "B-A"); // B challenges from its room
        Player.Pushes.Add(new System.Text.Json.Nodes.JsonObject { ["type"] = "1", ["idFB"] = "B" });
        Assert.True(RunUntil(() => UIOverlayHasSidoRetado.instance != null, 3));
        UIOverlayHasSidoRetado.instance.AceptarReto();
        Assert.True(RunUntil(() => Scene == "Game", 10));
        Engine.RunSeconds(3); // the handshake waits for B's coin
        Assert.True(PhotonManager.isPrivateMatch && PhotonNetwork.room.name == "B-A");
        var coin = new ExitGames.Client.Photon.Hashtable { [(byte)1] = -1, [(byte)2] = (int)SpecialRule.BONUS_MATCH, [(byte)3] = "0,0,3,1;1,2,2,4;" };
        Assert.True(PhotonNetwork.RaiseEventAsRival(NetworkManager.EvFlipCoin, coin));
        Engine.Step();
        Assert.Equal(1, GameManager.turn); // B sent that it does not start
        Cell first = BoardManager.instance.GetCell(0, 0), second = BoardManager.instance.GetCell(1, 2);
        Assert.Equal((3, 1, 2, 4), (first.GetBonus(), first.GetTribuBonificada(), second.GetBonus(), second.GetTribuBonificada()));
        PlayOutWithFriend();
    }

    // The user plays on their turns and B (its 1103) on B's, each on the first empty cell, until the
    // result is stored and the final screen shows.
    void PlayOutWithFriend()
    {
        Assert.True(RunUntil(() => Live<GameManager>() != null && Live<GameManager>().gameStarted && Live<HandManager>().cards.Any(c => c != null), 30), "friend match started");
        GameManager gm = Live<GameManager>();
        int played = Player.MatchesPlayed;
        while (RunUntil(() => gm.gameEnded || GameManager.turn != 0 && !BoardManager.instance.clearingBoard, 60) && !gm.gameEnded)
        {
            Cell cell = BoardManager.instance.GetFirstEmptyCell();
            if (GameManager.turn > 0)
            {
                Drag(Live<HandManager>().cards.FindIndex(c => c != null && c.gameObject.activeSelf), cell.row, cell.column);
            }
            else
            {
                RivalPlays(1103, 1, cell.row, cell.column); // as B's game sends its play
            }
            Assert.NotNull(cell.getPlayerToken());
        }
        Assert.True(RunUntil(() => Player.MatchesPlayed > played && Live<FinalScreenNormal>() != null, 30), "result stored, final screen");
    }

    [Fact]
    public void Friend_challenge_cancelled_leaves_the_room()
    {
        Start();
        Amigo row = FriendsScreenWith("C");
        row.RetarAmigo();
        Engine.RunSeconds(1);
        Assert.Equal("A-C", PhotonNetwork.room.name);
        Assert.False(Live<FriendManager>().scrollView.vertical || row.retar.gameObject.activeSelf);
        row.CancelarReto();
        Engine.RunSeconds(1);
        Assert.Null(PhotonNetwork.room);
        Assert.False(FriendRequestManager.GetInstance().IsSendingARequest() || row.cancelar.activeSelf || row.retado);
        Assert.True(row.retar.gameObject.activeSelf && Live<FriendManager>().scrollView.vertical);
    }

    // ---- J06 tournament -------------------------------------------------------------------

    static void ReloadHome()
    {
        Home old = Home.instance;
        SceneLoadingManager.instance.LoadHomeAsync();
        Assert.True(RunUntil(() => Home.instance != null && Home.instance != old, 10));
        Engine.RunSeconds(1);
    }

    static PopupOverlay OpenArena()
    {
        Live<Home>().LoadTorneo();
        return Wait<PopupOverlay>(p => true);
    }

    static TournamentController ToTournamentScreen()
    {
        SceneManager.LoadScene("Torneo");
        return Wait<TournamentController>(t => true);
    }

    static void EndRound(bool won)
    {
        int played = Tournament.numWins + Tournament.numLosses;
        var stats = new DailyRewardsManager.MatchStatisticsForRewards { localScore = won ? 4 : 1, awayScore = won ? 1 : 4, isTorneo = true };
        ServicesTournament.GetInstance().EndMatch(stats, "m" + played, "k", 0);
        Assert.True(RunUntil(() => Tournament.numWins + Tournament.numLosses > played, 10));
    }

    [Fact]
    public void J06_register_with_coins_play_the_rounds_against_the_bot_and_collect_the_reward()
    {
        Player.FreeTournament = false;
        Start();
        int coins = Player.Coins;
        PopupOverlay popup = OpenArena();
        RewardPRINOTRA second = Tournament.GetRewards(2)[0];
        Assert.Equal(second.GetQuantity() + " " + second.GetName(), popup.recompensa2.text); // the prizes shown are the tiers paid
        popup.PagarCoins();
        TournamentController screen = Wait<TournamentController>(t => true);
        Assert.Equal("QUARTER-FINALS", screen.phaseText.text);
        Assert.Equal(coins - Config.tournamentRegisterPrice, User.instance.coins);
        Assert.Equal(User.instance.coins, Player.Coins);
        Assert.Equal(TournamentStatus.started, Tournament.status);
        EndRound(won: true); // two rounds won, then the rest played
        EndRound(won: true);
        screen = ToTournamentScreen();
        while (Player.TournamentStatus == 2)
        {
            int played = Player.TournamentWins + Player.TournamentLosses;
            screen.PlayMatch();
            GameManager gm = Wait<GameManager>(g => g.gameStarted);
            CardData[] botCards = gm.remotePlayer.GetComponentsInChildren<CardUI>().Select(c => c.getCardData()).ToArray();
            Assert.Equal(Config.BOT_ARENA_HAND_SIZE[Tournament.numWins], botCards.Length); // hand size by round
            Assert.All(botCards, c => Assert.Contains(Tournament.lineup, p => p.Key == c.Id)); // the tournament line-up
            PlayUserTurns();
            Wait<FinalScreenNormal>(f => true).ContinueToCardScreen();
            Assert.Equal(played + 1, Player.TournamentWins + Player.TournamentLosses);
            Assert.Equal(Player.TournamentWins, Tournament.numWins);
            Wait<ArenaInscriptionController>(a => a.tournamentEntry.activeSelf);
            Live<ArenaController>().EnterTournament();
            screen = Wait<TournamentController>(t => true);
        }
        Assert.False(screen.jugarPartido.gameObject.activeSelf);
        int wins = Player.TournamentWins, gems = User.instance.gems;
        Assert.True(wins >= 2); // a tier with gems
        coins = Player.Coins; // the client's coins follow the reply's
        Assert.Equal(Player.Gems, gems); // each won round's gem on both sides
        screen.GetReward();
        OverlayFinalTorneo end = Wait<OverlayFinalTorneo>(o => true);
        Assert.All(new[] { end.titulo.text, end.subtitulo.text }, t => Assert.NotEmpty(t));
        end.SalirMenuPrincipal();
        var tier = Tournament.GetRewards(wins); // paid whole
        Assert.Equal(coins + tier.Where(r => r.type == RewardTypes.Coins).Sum(r => r.quantity), User.instance.coins);
        Assert.Equal(gems + tier.Where(r => r.type == RewardTypes.Gems).Sum(r => r.quantity), User.instance.gems);
        Assert.Equal((Player.Coins, Player.Gems), (User.instance.coins, User.instance.gems));
        Assert.Equal(TournamentStatus.unregistered, Tournament.status);
        Assert.True(RunUntil(() => Scene == "Home", 10));
    }

    [Fact]
    public void Tournament_register_needs_the_price_or_free_access_and_the_min_league()
    {
        Player.FreeTournament = false;
        Player.Coins = Server.Catalogue.TournamentPrice - 1; // Config is read at login
        Start();
        OpenArena().PagarCoins();
        Engine.RunSeconds(2);
        Assert.NotNull(Live<UIOverlayFTB>()); // not enough coins
        Assert.Equal(0, Player.TournamentStatus);
        Assert.Equal(Config.tournamentRegisterPrice - 1, Player.Coins);

        Config.tournamentMinLeague = User.instance.league - 1;
        ReloadHome();
        PopupOverlay popup = OpenArena();
        Assert.False(popup.btnCoins.gameObject.activeSelf || popup.btnMoney.gameObject.activeSelf);

        Config.tournamentMinLeague = User.instance.league;
        Player.FreeTournament = User.instance.FreeTournament = true;
        ReloadHome();
        OpenArena().PagarCoins(); // free access, whatever the coins
        Wait<TournamentController>(t => true);
        Assert.Equal(2, Player.TournamentStatus);
        Assert.Equal(Config.tournamentRegisterPrice - 1, Player.Coins);
        Assert.False(User.instance.FreeTournament || Player.FreeTournament);
    }

    // The prize by the place reached: 0 first-round loss, 1 semi-final, 2 final lost, 3 winner.
    [Theory]
    [InlineData(0, 100, -1)]
    [InlineData(1, 500, 2)]
    [InlineData(2, 1000, 1)]
    [InlineData(3, 2000, 0)]
    public void Tournament_reward_by_position(int wins, int prizeCoins, int medal)
    {
        Start();
        ServicesTournament.GetInstance().Register();
        Wait<TournamentController>(t => true);
        for (int i = 0; i < wins; i++)
        {
            EndRound(won: true);
        }
        if (wins < 3)
        {
            EndRound(won: false);
        }
        TournamentController screen = ToTournamentScreen();
        Assert.Equal(wins, screen.GetNumWins());
        Assert.Equal(wins == 0 ? "CONTINUE" : "CLAIM", screen.recogerRecompensa.GetComponentInChildren<UnityEngine.UI.Text>().text);
        int coins = Player.Coins;
        screen.GetReward();
        OverlayFinalTorneo overlay = Wait<OverlayFinalTorneo>(o => true);
        Assert.Equal(coins + prizeCoins, User.instance.coins); // the server's new balance
        Assert.Equal(medal < 0, overlay.noWin.activeSelf);
        if (medal >= 0)
        {
            Assert.Same(screen.imagesContainer.anillos[medal], overlay.medalla.sprite);
            Assert.Equal("X" + prizeCoins, overlay.numPacks.text);
        }
    }
}
