using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The match (J02, J03, J07-J09, J33) and the rules it rests on: opened with Home.LoadGame against
// the bot (nobody joins) or a rival who joins the room; the user's plays go through
// BoardManager.PlayCard as a drag ends; boards are laid out with the game's own tokens.
public class MatchTests : GameRun
{
    static int cardIds = 9000;

    static GameManager Gm => GameManager.instance;
    static BoardManager Board => BoardManager.instance;

    // Opens a ranked match from Home and runs until play begins; without bonus the cells are neutral.
    // afterTutorial: the device is new and leaves the tutorial first, whose bot rerolls the catalogue's
    // starting commons before the collection is reloaded.
    void StartMatch(bool bonus = false, bool afterTutorial = false)
    {
        Start(!afterTutorial);
        if (afterTutorial)
        {
            var before = User.instance.collection;
            Live<TutorialGameManager>().RestartGame();
            Assert.True(RunUntil(() => User.instance.collection != before && SceneManager.GetActiveScene().name == "Home", 30), "reloaded at home");
        }
        Live<Home>().LoadGame();
        Assert.True(RunUntil(() => Gm != null && Gm.gameStarted, 90), "match started");
        if (!bonus)
        {
            Board.celdasReglasEspeciales.DeleteAllBonus();
        }
    }

    // As StartMatch, but a player joins the room this device opened when no random room was found.
    void StartMatchWithRival()
    {
        Start();
        Live<Home>().LoadGame();
        Assert.True(RunUntil(() => PhotonNetwork.inRoom, 30), "room");
        Assert.True(PhotonNetwork.RivalJoins());
        Assert.True(RunUntil(() => Gm.gameStarted, 60), "match started");
        Assert.False(Gm.remotePlayer.playAsBot);
        Board.celdasReglasEspeciales.DeleteAllBonus();
    }

    // A card as the catalogue describes one.
    static CardData Card(int top, int bottom, int left, int right, int team = 1)
    {
        return new CardData(JSON.Parse("{\"id\":" + (++cardIds) + ",\"rarity\":1,\"level_start\":1,\"team\":\"" + team + "\",\"top\":" + top
            + ",\"bottom\":" + bottom + ",\"left\":" + left + ",\"right\":" + right + "}"));
    }

    // Puts a token on the board as BoardManager.PlayCard does, without resolving the play.
    static PlayerToken Place(int row, int column, Player owner, CardData card)
    {
        Cell cell = Board.cellMatrix[row, column];
        PlayerToken token = (PlayerToken)Object.Instantiate(Board.tokenPrefabs[0]);
        token.gameObject.SetActive(true);
        token.Init(card, null, owner, cell.GetBonus(), cell);
        cell.setPlayerToken(token);
        return token;
    }

    static PlayerToken At(int row, int column)
    {
        return Board.cellMatrix[row, column].getPlayerToken();
    }

    // Waits for the user's turn; a card of the hand.
    static CardUI UserTurn()
    {
        IngameCardController card = null;
        Assert.True(RunUntil(() => GameManager.turn > 0 && !Board.clearingBoard
            && (card = ((UserPlayer)Gm.userPlayer).hand.cards.FirstOrDefault(c => c != null && c.gameObject.activeSelf)) != null, 60), "user's turn");
        return card.card;
    }

    // On the user's turn: untakeable tokens of his on every free cell but the last, the given
    // capture counts, and his card dropped on the last cell fills the board.
    static void EndWith(int userScore, int rivalScore)
    {
        CardUI card = UserTurn();
        Cell[] free = Board.cellList.Where(c => c.IsAvailable()).ToArray();
        foreach (Cell cell in free.Take(free.Length - 1))
        {
            Place(cell.row, cell.column, Gm.userPlayer, Card(11, 11, 11, 11));
        }
        Gm.userPlayer.score = userScore;
        Gm.remotePlayer.score = rivalScore;
        Assert.True(Board.PlayCard(card, free.Last()));
    }

    static string ResultText(string key, string fallback)
    {
        return I18NDictionary.Get("game", key, fallback);
    }

    // ---- J02 ranked match against the bot ----------------------------------------------------

    [Fact]
    public void J02_ranked_match_against_the_bot_is_played_out_stored_and_rewarded()
    {
        StartMatch(bonus: true, afterTutorial: true);
        Assert.True(Gm.remotePlayer.playAsBot);
        int played = Player.MatchesPlayed, coins = User.instance.coins, stars = User.instance.stars, gems = User.instance.gems;
        CardUI opening = UserTurn(); // played once the time bar shows: the bar stops with the turn
        Assert.True(RunUntil(() => Gm.userTimeBar.piezasVisibilidad.activeSelf && Gm.userTimeBar.bar.fillAmount < 1, 20), "time bar");
        Assert.True(Board.PlayCard(opening, Board.GetFirstEmptyCell()));
        Assert.True(RunUntil(() => GameManager.turn < 0, 15), "bot's turn");
        Engine.Step();
        Assert.InRange(Gm.userTimeBar.bar.fillAmount, 0, 1);
        while (!Gm.gameEnded)
        {
            Assert.True(RunUntil(() => Gm.gameEnded || GameManager.turn > 0 && !Board.clearingBoard, 60), "user's turn");
            if (!Gm.gameEnded)
            {
                CardUI card = UserTurn();
                CardData d = card.getCardData();
                Server.CardDef c = Server.Catalogue.Card(d.Id); // a starting card at level 1 plays at the catalogue's values
                Assert.Equal((c.Top, c.Right, c.Bottom, c.Left), (d.Top, d.Right, d.Bottom, d.Left));
                Assert.True(Board.PlayCard(card, Board.GetFirstEmptyCell()));
            }
        }
        Assert.True(Board.IsBoardFull());
        Assert.True(RunUntil(() => Player.MatchesPlayed > played, 30), "result stored");
        Assert.True(RunUntil(() => Live<FinalScreenNormal>() != null, 30), "final screen");
        int user = Gm.userPlayer.score, rival = Gm.remotePlayer.score;
        int bonus = user > rival ? Config.coinsWin : user == rival ? Config.coinsDraw : 0;
        Assert.Equal(coins + user * Config.coinsFlip + bonus, User.instance.coins);
        Assert.Equal(user > rival ? stars + 1 : stars, User.instance.stars); // league 20 loses no star
        Assert.Equal(user > rival ? gems + 1 : gems, User.instance.gems);
        Assert.Equal(0, Gm.userPlayer.afkPlayCounter);
        int first = Gm.cartasJugadas[0]; // the server keeps what the screen gave
        Assert.Equal((User.instance.coins, User.instance.stars, User.instance.gems, User.instance.GetCard(first).counter), (Player.Coins, Player.Stars, Player.Gems, Player.Cards[first].Quantity));
    }

    [Fact]
    public void A_connection_lost_while_the_match_waits_for_it_switches_to_the_bot_once()
    {
        Start();
        Live<Home>().LoadGame();
        Assert.True(RunUntil(() => Gm != null, 30), "match scene");
        Assert.True(PhotonNetwork.CreateRoom(null, null, null)); // as the match opens, the connection is busy in a room
        Engine.RunSeconds(15);
        Assert.False(Gm.remotePlayer.playAsBot);
        PhotonNetwork.Disconnect();
        Assert.True(RunUntil(() => Gm.remotePlayer.playAsBot && Gm.remotePlayer.IsBot(), 5), "bot and its data");
        string bot = Gm.remotePlayer.GetUsername(); // a second switch would rename it
        Engine.RunSeconds(10);
        Assert.Equal(bot, Gm.remotePlayer.GetUsername());
    }

    // ---- J03 a rival's play over the network -------------------------------------------------

    [Fact]
    public void J03_a_rival_play_arriving_over_the_network_is_placed_and_resolved()
    {
        StartMatchWithRival();
        Assert.True(RunUntil(() => GameManager.turn < 0, 30), "rival's turn");
        Cell target = Board.cellList.First(c => c.IsAvailable() && Board.getNeighbours(c).All(n => n.IsAvailable()));
        Cell next = Board.getNeighbours(target)[0];
        PlayerToken mine = Place(next.row, next.column, Gm.userPlayer, Card(0, 0, 0, 0));
        RivalPlays(1103, 3, target.row, target.column);
        PlayerToken played = target.getPlayerToken();
        Assert.Equal(1103, played.getData().Id);
        Assert.Equal((3, 3, 4, 6), (played.getTopAttack(), played.getRightAttack(), played.getBottomAttack(), played.getLeftAttack())); // the catalogue's 3/3/3/5 raised once for level 3
        Assert.Same(Gm.remotePlayer, played.owner);
        Assert.Same(Gm.remotePlayer, mine.owner);
        Assert.Equal(1, Gm.remotePlayer.score);
        Assert.True(Board.PlayCard(UserTurn(), Board.GetFirstEmptyCell()));
        Assert.True(RunUntil(() => GameManager.turn < 0, 15), "rival's turn");
        Cell other = Board.GetFirstEmptyCell(); // a play sent as the card's id with its edge values
        Gm.remotePlayer.PlayRemotely(1102, other.row, other.column, 2, 4, 2, 4, false);
        Assert.Equal(1102, other.getPlayerToken().getData().Id);
        Assert.Same(Gm.remotePlayer, other.getPlayerToken().owner);
    }

    // ---- J07 skills ---------------------------------------------------------------------------

    // The played card S lands at (2,1) among rival tokens: A weak at (2,0) with a strong top towards
    // B at (3,0), E and F whose facing sides equal S's, P protected at (3,1).
    [Theory]
    [InlineData(1, "")]      // black hole: S neither captures nor can be captured
    [InlineData(2, "A")]     // boost: the numbers shown only
    [InlineData(3, "AB")]    // combo: A, once captured, takes B
    [InlineData(4, "AEF")]   // equals: two equal sides take both
    [InlineData(5, "A")]     // hide numbers: shown only
    [InlineData(6, "A")]     // protect: S is protected
    [InlineData(7, "AP")]    // shield break: P loses its protection
    public void J07_the_skill_of_the_played_card_acts_on_the_board(int skill, string taken)
    {
        foreach (Server.OwnedCard owned in Player.Cards.Values)
        {
            owned.Skill = skill;
        }
        StartMatch();
        CardUI card = UserTurn();
        if (Board.isFirstPlay)
        {
            Assert.True(Board.PlayCard(card, Board.GetFirstEmptyCell())); // the opening play is protected anyway
            card = UserTurn();
        }
        CardData s = card.getCardData();
        Assert.Equal(skill, s.skill);
        Player rival = Gm.remotePlayer;
        PlayerToken[] tokens =
        {
            Place(2, 0, rival, Card(9, 0, 0, 0)), Place(3, 0, rival, Card(0, 0, 0, 0)),
            Place(2, 2, rival, Card(0, 0, s.Right, 0)), Place(1, 1, rival, Card(s.Bottom, 0, 0, 0)), Place(3, 1, rival, Card(0, 0, 0, 0)),
        };
        tokens[4].isProtected = true;
        int score = Gm.userPlayer.score, holes = Board.holesList.Count;
        Assert.True(Board.PlayCard(card, Board.cellMatrix[2, 1]));
        Assert.True(RunUntil(() => GameManager.turn < 0, 15));
        Engine.RunSeconds(1.5f); // the skills after the capture animation have run, the bot has not played
        for (int i = 0; i < tokens.Length; i++)
        {
            Assert.Same(taken.Contains("ABEFP"[i]) ? Gm.userPlayer : rival, tokens[i].owner);
        }
        Assert.Equal(score + taken.Length, Gm.userPlayer.score);
        Assert.Equal(skill == 1 || skill == 6, At(2, 1).isProtected);
        Assert.Equal(skill != 1, At(2, 1).canFlip);
        Assert.Equal(skill == 1 ? holes + 1 : holes, Board.holesList.Count);
    }

    // ---- J08 bonus cells and overtime ---------------------------------------------------------

    [Fact]
    public void J08_bonus_cells_are_dealt_and_a_draw_is_played_again_in_overtime()
    {
        StartMatch(bonus: true);
        SpecialMatchConfig rules = Config.specialMatchConfig;
        Assert.Equal(SpecialRule.BONUS_MATCH, Gm.specialRule);
        Cell[] bonus = Board.cellList.Where(c => c.GetBonus() != 0).ToArray();
        Assert.Equal(rules.bonusMatchaffectedCellsMax, bonus.Length);
        Assert.All(bonus, c => Assert.InRange(c.GetBonus(), rules.bonusMatchMinBonus, rules.bonusMatchMaxBonus));
        Assert.All(bonus, c => Assert.InRange(c.GetTribuBonificada(), 1, 4));
        Assert.All(new[] { rules.fastMatchData, rules.blockMatchData, rules.bonusMatchData, rules.chainMatchData },
            d => Assert.True(d.minDivision > 0 && d.probability > 0)); // each kind of special match as the server sets it

        int played = Player.MatchesPlayed, coins = User.instance.coins;
        EndWith(2, 2);
        Assert.True(RunUntil(() => Gm.isDrawOvertime && Board.IsBoardEmpty(), 20), "board cleared for overtime");
        Assert.False(Gm.gameEnded);
        Assert.Equal(played, Player.MatchesPlayed);
        Assert.Equal(2, Gm.userPlayer.score);
        UserTurn();
        Assert.InRange(Gm.GetRemainingTime(), 9, 10.01f); // half the 20 s turn

        EndWith(3, 3); // a second draw ends the match
        Assert.True(RunUntil(() => Player.MatchesPlayed > played && Live<FinalScreenNormal>() != null, 30), "draw stored");
        Assert.Equal(ResultText("game_draw", "EMPATE"), Live<FinalScreenNormal>().victoryText.text);
        Assert.Equal(coins + 3 * Config.coinsFlip + Config.coinsDraw, User.instance.coins);
    }

    // ---- J09 leave the match, AFK -------------------------------------------------------------

    [Fact]
    public void J09_quitting_stores_a_loss_takes_a_star_and_continue_goes_home()
    {
        Player.League = 10;
        Player.Stars = 1;
        StartMatch();
        int played = Player.MatchesPlayed;
        Input.PressKey(KeyCode.Escape); // Back opens the options
        Engine.Step();
        Assert.True(OptionsManager.instance.optionsPanel.activeSelf);
        OptionsManager.instance.QuitGame();
        Assert.True(Gm.gameEnded && Gm.playerHasLeft());
        Assert.True(RunUntil(() => Player.MatchesPlayed > played && Live<FinalScreenNormal>() != null, 15), "loss stored");
        Assert.Equal(0, User.instance.stars);
        Assert.Equal(0, Player.Stars);
        Assert.Equal(ResultText("game_defeat", "DERROTA"), Live<FinalScreenNormal>().victoryText.text);
        Live<FinalScreenNormal>().ContinueToCardScreen();
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Home", 10), "home");
    }

    [Fact]
    public void Idle_turns_are_played_for_the_user_and_the_seventh_loses_the_match()
    {
        StartMatch();
        UserTurn();
        int mine = Board.GetAllTokens().Count(t => t.owner == Gm.userPlayer);
        Assert.True(RunUntil(() => Gm.userPlayer.afkPlayCounter == 1, 25), "idle turn");
        Assert.Equal(mine + 1, Board.GetAllTokens().Count(t => t.owner == Gm.userPlayer));

        int played = Player.MatchesPlayed;
        Assert.True(RunUntil(() => GameManager.turn < 0, 15));
        UserTurn();
        Gm.userPlayer.afkPlayCounter = GameManager.maxAfkTurns; // as after six idle turns
        Assert.True(RunUntil(() => Gm.gameEnded, 25), "seventh idle turn");
        Assert.True(Gm.playerHasLeft());
        Assert.True(RunUntil(() => Player.MatchesPlayed > played && Live<FinalScreenNormal>() != null, 15), "loss stored");
        Assert.Equal(ResultText("game_defeat", "DERROTA"), Live<FinalScreenNormal>().victoryText.text);
        Engine.RunSeconds(2);
        Assert.Null(Live<FinalScreenLegend>()); // the legend league's screen is not for league 20
    }

    // ---- J33 emoji ----------------------------------------------------------------------------

    [Fact]
    public void J33_an_emoji_is_shown_and_sent_and_the_rival_one_is_shown()
    {
        StartMatchWithRival();
        EmojiMenuController emoji = EmojiMenuController.instance;
        emoji.ShowMenu();
        Assert.True(emoji.EmojiMenu.activeSelf);
        GameObject button = GameObject.Find("EMOJI_ANGRY"); // a click selects the button and runs its onClick
        EventSystem.current.SetSelectedGameObject(button);
        button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.False(emoji.EmojiMenu.activeSelf);
        Assert.True(emoji.SentEmojis[0].activeSelf);
        Assert.False(emoji.unaVezPorPartido);
        emoji.ShowMenu(); // shut while the sent bubble shows; open again once its animation hides it
        Assert.False(emoji.EmojiMenu.activeSelf);
        Assert.True(RunUntil(() => !emoji.SentEmojisParent.activeSelf, 5));
        emoji.ShowMenu();
        button = GameObject.Find("TEXT_HOLA");
        EventSystem.current.SetSelectedGameObject(button);
        button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(emoji.SentText.activeSelf);
        Assert.NotEmpty(emoji.sentText.text);

        PhotonNetwork.OnEventCall(NetworkManager.EvChatMessage, EmojiMenuController.Emojis.TEXT_HOLA, 2);
        Assert.True(emoji.ReceivedText.activeSelf);
        Assert.NotEmpty(emoji.receivedText.text);
        PhotonNetwork.OnEventCall(NetworkManager.EvChatMessage, EmojiMenuController.Emojis.EMOJI_CRYING, 2);
        Assert.Equal(new[] { false, false, false, true, false }, emoji.ReceivedEmojis.Select(e => e.activeSelf));
        emoji.SilenceRival();
        PhotonNetwork.OnEventCall(NetworkManager.EvChatMessage, EmojiMenuController.Emojis.EMOJI_JOKER, 2);
        Assert.False(emoji.ReceivedEmojis[4].activeSelf);
    }

    // ---- rules --------------------------------------------------------------------------------

    [Fact]
    public void Capture_takes_a_strictly_greater_facing_side_of_an_unprotected_rival_with_the_tribe_bonus()
    {
        StartMatch();
        Player user = Gm.userPlayer, rival = Gm.remotePlayer;
        int score = user.score;
        PlayerToken weaker = Place(2, 1, rival, Card(0, 4, 0, 0));   // its bottom 4 faces the top 5
        PlayerToken equal = Place(1, 2, rival, Card(11, 0, 5, 0));   // its left 5 faces the right 5
        PlayerToken own = Place(0, 1, user, Card(0, 0, 0, 0));
        PlayerToken shielded = Place(1, 0, rival, Card(0, 0, 0, 0));
        shielded.isProtected = true;
        Place(1, 1, user, Card(5, 5, 5, 5));
        Assert.True(Board.ResolvePlay(Board.cellMatrix[1, 1]));
        Assert.Same(user, weaker.owner);
        Assert.Same(rival, equal.owner);
        Assert.Same(user, own.owner);
        Assert.Same(rival, shielded.owner);

        // +2 on the cells (3,0) and (2,2) for tribe 2: a tribe-2 card's 5 takes a 6, a tribe-1 card's does not
        foreach (Cell cell in new[] { Board.cellMatrix[3, 0], Board.cellMatrix[2, 2] })
        {
            cell.SetBonus(2);
            cell.SetTribuBonificada(2);
        }
        PlayerToken left6 = Place(3, 1, rival, Card(0, 0, 6, 0));
        PlayerToken bottom6 = Place(3, 2, rival, Card(0, 6, 0, 0));
        Place(3, 0, user, Card(5, 5, 5, 5, team: 2));
        Place(2, 2, user, Card(5, 5, 5, 5, team: 1));
        Assert.True(Board.ResolvePlay(Board.cellMatrix[3, 0]));
        Assert.False(Board.ResolvePlay(Board.cellMatrix[2, 2]));
        Assert.Same(user, left6.owner);
        Assert.Same(rival, bottom6.owner);
        Assert.Equal(score + 2, user.score);
    }

    [Theory]
    [InlineData(0, 1, true, "game_defeat", "DERROTA")]   // the user holds the board but captured less
    [InlineData(2, 2, false, "game_draw", "EMPATE")]     // without overtime a draw ends the match
    [InlineData(4, 1, true, "game_victory", "VICTORIA!")]
    public void Result_follows_the_capture_counts(int userScore, int rivalScore, bool overtime, string key, string text)
    {
        StartMatch();
        Config.overTimeActive = overtime;
        int played = Player.MatchesPlayed, won = Player.MatchesWon;
        EndWith(userScore, rivalScore);
        Assert.True(RunUntil(() => Player.MatchesPlayed > played && Live<FinalScreenNormal>() != null, 30), "result stored");
        Assert.False(Gm.isDrawOvertime);
        FinalScreenNormal screen = Live<FinalScreenNormal>();
        Assert.Equal(ResultText(key, text), screen.victoryText.text);
        Assert.Equal(userScore > rivalScore ? won + 1 : won, Player.MatchesWon);
        screen.ContinueToCardScreen(); // the played cards' exp after a win or draw, home after a loss
        Assert.Equal(userScore >= rivalScore, screen.CardScreen.activeSelf);
        if (userScore >= rivalScore)
        {
            screen.BackHome();
        }
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Home", 10), "home");
    }

    [Fact]
    public void Bot_prefers_the_play_that_captures_most()
    {
        Player.League = 19; // from league 20 down the bot plays its first card on the first free cell
        StartMatch();
        Place(3, 0, Gm.userPlayer, Card(0, 0, 0, 0));
        Place(3, 2, Gm.userPlayer, Card(0, 0, 0, 0));
        if (GameManager.turn > 0)
        {
            Assert.True(Board.PlayCard(UserTurn(), Board.cellMatrix[0, 0]));
        }
        Assert.True(RunUntil(() => At(3, 1) != null, 30), "bot played");
        Assert.Same(Gm.remotePlayer, At(3, 1).owner);
        Assert.Same(Gm.remotePlayer, At(3, 0).owner);
        Assert.Same(Gm.remotePlayer, At(3, 2).owner);
    }

    // The scene's effects: a shake asked for while one runs is refused, so the shaken object comes back
    // to rest, and rarity 1 shakes least; the light dims and comes back about its own heading; a hand
    // that no match drives deals its cards all the same.
    [Fact]
    public void Shake_light_and_a_lone_hand_behave_as_asked()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Game")
            {
                Live<LightManager>().GeneralDirectionalLight.transform.rotation = Quaternion.Euler(35, 60, 0);
            }
        };
        StartMatch();
        CameraShake shake = Live<CameraShake>();
        Transform header = new GameObject("HeaderHolder").transform;
        shake.ObjectsToShake = new[] { header };
        shake.ShakeNow(1);
        float moved = 0;
        for (int i = 0; i < 3; i++)
        {
            Engine.Step();
            moved = System.Math.Max(moved, System.Math.Max(System.Math.Abs(header.localPosition.x), System.Math.Abs(header.localPosition.y)));
        }
        Assert.InRange(moved, 0, 0.05f * shake.magnitudeScale * 50); // no more than rarity 2 moves it
        shake.ShakeNow(2);
        Engine.RunSeconds(1);
        Assert.Equal(Vector3.zero, header.localPosition);

        LightManager.instance.BajarLuz();
        Engine.RunSeconds(1);
        LightManager.instance.SubirLuz();
        Engine.RunSeconds(1);
        Vector3 light = LightManager.instance.GeneralDirectionalLight.transform.eulerAngles;
        Assert.Equal((35f, 60f), ((float)System.Math.Round(light.x), (float)System.Math.Round(light.y)));

        GameObject handObject = new GameObject("LoneHand");
        handObject.SetActive(false);
        HandManager hand = handObject.AddComponent<HandManager>();
        hand.gameManager = null;
        hand.handPositions = ((UserPlayer)Gm.userPlayer).hand.handPositions;
        hand.cardPrefab = ((UserPlayer)Gm.userPlayer).hand.cardPrefab;
        handObject.SetActive(true);
        Engine.Step();
        Assert.All(hand.cards, Assert.NotNull);
    }

    // league, stars, result (1 win, 2 loss, 0 draw) -> league, stars afterwards
    [Fact]
    public void Final_screen_moves_stars_and_division_and_pays_the_coins()
    {
        StartMatch();
        int[][] cases =
        {
            new[] { 20, 0, 1, 20, 1 }, new[] { 16, 2, 1, 15, 0 }, new[] { 10, 2, 2, 10, 1 },
            new[] { 10, 0, 2, 11, 2 }, new[] { 20, 0, 2, 20, 0 }, new[] { 10, 1, 0, 10, 1 },
        };
        User user = User.instance;
        foreach (int[] c in cases)
        {
            FinalScreenNormal old = Live<FinalScreenNormal>();
            if (old != null)
            {
                Object.Destroy(old.gameObject);
                Engine.Step();
            }
            user.league = c[0];
            user.stars = c[1];
            int coins = user.coins;
            if (c[2] == 1)
            {
                CtrlFinPartida.LoadWin(1, 3, false, Gm.OverlayPosition, 0, 0);
            }
            else
            {
                CtrlFinPartida.LoadNormal(c[2], 3, false, Gm.OverlayPosition, 0, 0);
            }
            Assert.Equal(c[3], user.league);
            Assert.Equal(c[4], user.stars);
            int bonus = c[2] == 1 ? Config.coinsWin : c[2] == 0 ? Config.coinsDraw : 0;
            Assert.Equal(coins + 3 * Config.coinsFlip + bonus, user.coins);
        }
    }
}
