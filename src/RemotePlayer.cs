/*
 * Drives the opponent's seat: it builds the opponent's cards from a JSON lineup, deals the
 * starting hand, and then either replays network moves or plays as a bot. SetLineUp must run
 * before LoadLineUp. DrawInitialCards fills handCards, which Start creates, so LoadLineUp must
 * also come after Start. As a bot, PrepareNextHandToPlay schedules PlayCard after a random delay,
 * and PlayCard asks botAI to choose a card and a cell from handCards. LanzarEmojiBot counts turns
 * and sends scripted emojis based on the bot's personality and the score.
 */
using ExitGames.Client.Photon;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opponent on the remote side of the match. It is either driven by network plays through
/// PlayRemotely or, once StartBot sets playAsBot, by the botAI chooser on a timer.
/// </summary>
public class RemotePlayer : Player {
    public GameObject cardPrefab;
    public static string RemoteName;
    /// <summary>
    /// Set only by StartBot; PrepareNextHandToPlay and LanzarEmojiBot do nothing while it is false.
    /// </summary>
    public bool playAsBot = false;
    protected GameManager gameManager;
    float initialWaitTime;
    protected JSONNode lineup;
    /// <summary>
    /// Keyed by card Id. A lineup that lists the same id twice makes Dictionary.Add throw during
    /// LoadLineUp.
    /// </summary>
    Dictionary<int, CardData> lineUpCards;
    /// <summary>
    /// The cards botAI.ChoosePlay picks from; filled by DrawInitialCards and DrawCardForRemoteBot.
    /// </summary>
    List<CardUI> handCards;

    private botPersonality personalidad = botPersonality.normal;

    private int rareza4 = 0;

    /// <summary>
    /// Counts LanzarEmojiBot calls; emojis are tied to counts 2, 3, 5, 6, 7, 9, 10 and 12.
    /// </summary>
    private int numTurno = 0;

    /// <summary>
    /// The controller PlayCard built last; DrawCardForRemoteBot re-initializes this same object.
    /// </summary>
    private IngameCardController newCard;

    void Start() { 
        gameManager = GameManager.instance;
        lineUpCards = new Dictionary<int, CardData>();
        handCards = new List<CardUI>();

        initialWaitTime = 4.0f;

        DoStart();
        // Random.Range with int bounds returns 1, 2 or 3, so only the enum values 1 to 3 can come
        // out of this roll, replacing the field's initial value.
        personalidad = (botPersonality)Random.Range(1, 4);
    }

    public void LoadTutorialAI() {
        // Spawns a token from the first prefab and gives it to TutorialBotAI, which replaces
        // botAI.
        PlayerToken newPlayerToken = Instantiate(BoardManager.instance.tokenPrefabs[0]).GetComponent<PlayerToken>();
        this.botAI = new TutorialBotAI(newPlayerToken);
    }

    public void PrepareNextHandToPlay() {
        if (!this.playAsBot || !gameManager.IsPlayerTurn(this)) return;
        Debug.Log("Invoking play card");
        // Invoke looks PlayCard up by its name string; the delay comes from GetWaitingTime.
        Invoke("PlayCard", GetWaitingTime());
    }

    protected virtual float GetWaitingTime() {
        // The float overload of Random.Range can return any value from 3 to 6 seconds; subclasses
        // override this method to change the bot's pace.
        return Random.Range(3f, 6f);
    }
 
    void DrawInitialCards() {
        // With no remaining lineup cards, nothing is dealt.
        if (remainingLineUpCards == null || remainingLineUpCards.Count <= 0) {
            return;
        }

        int numCartas = 5;

        // Only a bot in a tournament match takes its hand size from the arena table; every other
        // case deals 5 cards.
        if (IsBot()) {
            if (PhotonManager.isTournamentMatch) {
                numCartas = GetNumCardsToDrawBot();
            }
        }

        for (int i = 0; i < numCartas; i++) {
            GameObject newCardObject = Instantiate(cardPrefab, transform.position, Quaternion.identity);
            newCardObject.transform.SetParent(this.gameObject.transform);
            IngameCardController card = newCardObject.GetComponent<IngameCardController>();
            // Each card object is parented to this player and initialized with the next card from
            // DrawCard.
            card.Init(this, DrawCard());

            handCards.Add(card.card);
        }
    }

    int GetNumCardsToDrawBot() {
        // With numWins at 0 the table's first entry is used; once numWins reaches the table's
        // length, the hand size falls back to 5.
        if (Tournament.numWins < Config.BOT_ARENA_HAND_SIZE.Length) {
            return Config.BOT_ARENA_HAND_SIZE[Tournament.numWins];
        }
        return 5;
    }

    public virtual void StartBot() {
        this.playAsBot = true;
        // The int overload of Random.Range gives a name length from 3 to 9. The analytics event is
        // skipped in the scene named "Tutorial".
        SetUsername(GameManager.instance.GenerateName(Random.Range(3, 10)));

        if (SceneManager.GetActiveScene().name != "Tutorial") {
            AnalyticsFTB.Event_Begin_Game_with_bot();
        }
    }

    public virtual void PlayCard() {
        // The checks run in this order: a finished game does nothing, and a board that is being
        // cleared ends the turn before any card object is made.
        if (GameManager.instance.gameEnded) {
            return;
        }

        if (BoardManager.instance.clearingBoard) {
            GameManager.instance.EndTurn();
            return;
        }

        IngameCardController newCardObject;
        GameObject cardObject = Instantiate(this.cardPrefab, transform.position, Quaternion.identity);
        cardObject.transform.SetParent(this.transform);

        newCardObject = cardObject.GetComponent<IngameCardController>();

        CardData cd = null;
        Cell celda = null;
        botAI.ChoosePlay(handCards, out cd, out celda);

        // If botAI finds no card or no cell, the turn ends at once.
        if (cd == null || celda == null) {
            gameManager.EndTurn();
            return;
        }

        newCardObject.Init(this, cd);

        CardUI card = newCardObject.card;

        if (celda != null) {
            // PintarMarcos receives the chosen cell and the new CardUI.
            BoardManager.instance.PintarMarcos(celda, card);
        }
        // Kept so that DrawCardForRemoteBot can reuse this controller.
        this.newCard = newCardObject;

        // The player's IsBot result decides whether a replacement card is drawn here.
        if (!card.owner.IsBot()) {
            DrawCardForRemoteBot();
        }
    }

    /// <summary>
    /// Requires PlayCard to have set newCard. When DrawCard returns null, nothing is initialized or
    /// added to the hand.
    /// </summary>
    public void DrawCardForRemoteBot() {
        CardData cardData = DrawCard();
        if (cardData != null) {
            newCard.Init(this, cardData);
            handCards.Add(newCard.card);
        }
    }

    /// <summary>
    /// This overload places the repository card for id; the edge values and shiny flag are unused.
    /// </summary>
    public void PlayRemotely(int id, int i, int j, int top, int left, int bottom, int right, bool shiny) {
        CardData cd = CardRepository.Instance.GetCardData(id);

        CardData cdPlaneta = cd;

        // The board coordinates (i, j) choose the cell, and the card is placed there through
        // BoardManager.PlayCard.
        Cell boardcell = gameManager.board.GetCell(i, j);
        GameObject newCardObject = Instantiate(cardPrefab, transform.position, Quaternion.identity);
        newCardObject.transform.SetParent(this.transform);

        IngameCardController iccPlaneta = newCardObject.GetComponent<IngameCardController>();
        iccPlaneta.Init(this, cdPlaneta);
        CardUI card = iccPlaneta.card;

        gameManager.GetBoardManager().PlayCard(card, boardcell);
    }

    public void PlayRemotely(int id, int i, int j, string rawDataString) {
        CardData cd = CardRepository.Instance.GetCardData(id);
        // The card data is rebuilt from the JSON payload sent with the move, and its power values
        // are recomputed from that payload's level.
        CardData cdPlaneta = new CardData(JSON.Parse(rawDataString));
        cdPlaneta.SetPowerValuesFromLevel();

        Cell boardcell = gameManager.board.GetCell(i, j);
        GameObject newCardObject = Instantiate(cardPrefab, transform.position, Quaternion.identity);
        newCardObject.transform.SetParent(this.transform);
        IngameCardController iccPlaneta = newCardObject.GetComponent<IngameCardController>();
        iccPlaneta.Init(this, ComprobarCarta(cdPlaneta));
        CardUI card = iccPlaneta.card;
        // The CardUI is initialized a second time with the payload data and its own controller,
        // after the controller's Init has run.
        card.Init(this, cdPlaneta, iccPlaneta);

        gameManager.GetBoardManager().PlayCard(card, boardcell);
    }

    public string[] inicializarLimites() {
        // A new array of seven fixed strings is built on every call; each string holds six
        // comma-separated integers.
        string[] limites = new string[7];
        limites[0] = "17,1,0,0,1,0";
        limites[1] = "17,2,1,0,1,0";
        limites[2] = "17,5,3,1,0,0";
        limites[3] = "17,10,6,2,1,1";
        limites[4] = "17,17,10,5,1,2";
        limites[5] = "17,17,14,10,1,3";
        limites[6] = "17,17,17,17,0,3";

        return limites;
    }

    /// <summary>
    /// Maps a league number to a range from 1 to 7, where higher league numbers give lower ranges:
    /// 19 gives 1, 9 gives 4 and 0 gives 7. A league outside 0 to 20, such as 21 or -1, gives 0.
    /// </summary>
    public int calculateLeagueRange(int league) {
        int range = 0;

        if (league <= 20 && league >= 18) {
            range = 1;
        } else if (league <= 17 && league >= 15) {
            range = 2;
        } else if (league <= 14 && league >= 12) {
            range = 3;
        } else if (league <= 11 && league >= 8) {
            range = 4;
        } else if (league <= 7 && league >= 5) {
            range = 5;
        } else if (league <= 4 && league >= 3) {
            range = 6;
        } else if (league <= 2 && league >= 0) {
            range = 7;
        }

        return range;
    }

    public override void LoadLineUp() {
        // Both dictionaries are reset first, so a null lineup leaves them empty and no cards are
        // dealt.
        lineUpCards = new Dictionary<int, CardData>();
        remainingLineUpCards = new Dictionary<int, CardData>();
        CardRepository repo = CardRepository.Instance;


        if (lineup != null) {
            for (int i = 0; i < lineup.Count; i++) {
                CardData newcd = repo.GetCardData(lineup[i]["id"].AsInt);
                // CheckBotValues runs on the repository card; the copy made next receives its
                // values, so the level set below goes on a separate object.
                newcd.CheckBotValues();

                CardData copynewcd = new CardData();
                copynewcd.CopyValues(newcd);

                // Only when the stored count is exactly 3 does every card get level 10. A missing
                // key reads as 0, so the lineup's own level is used.
                if (PlayerPrefs.GetInt("partidasTerminadas") == 3) {
                    copynewcd.level = 10;
                } else {
                    copynewcd.level = lineup[i]["level"].AsInt;
                }

                copynewcd.SetPowerValuesFromLevel();
                lineUpCards.Add(copynewcd.Id, copynewcd);
            }
        } else {
            return;
        }

        // The copy constructor gives remainingLineUpCards its own dictionary, so removing entries
        // from it leaves lineUpCards intact; the CardData objects themselves are shared.
        remainingLineUpCards = new Dictionary<int, CardData>(lineUpCards);

        DrawInitialCards();
    }
    public void SetLineUp(JSONNode newLineUp) {
        Debug.Log("SETTING LINEUP");
        this.lineup = newLineUp;
    }
    public CardData ComprobarCarta(CardData cd) {
        return cd;
    }
    public void LanzarEmojiBot() {
        // Works only for bots and never in the Tutorial scene; each call starts its own coroutine.
        if (!this.playAsBot) return;
        if (SceneManager.GetActiveScene().name == "Tutorial") {
            return;
        } else {
            StartCoroutine(LanzarEmojiBotCorutine());
        }
    }

    private IEnumerator LanzarEmojiBotCorutine() {
        // The count goes up before the wait, so calls made close together each get their own
        // count. Random.Range(1, 3) waits 1 or 2 seconds.
        numTurno++;
        yield return new WaitForSeconds(Random.Range(1, 3));
        // Counts that are not listed, such as 1, 4, 8, 11 and anything above 12, send no emoji. At
        // counts 3, 7 and 10, a personality that matches none of the branches also sends nothing.
        switch (numTurno) {
            case 2:
                EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_HOLA);
                break;
            case 3:
                if (personalidad == botPersonality.agresivo) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_AMENAZA);
                } else if (personalidad == botPersonality.pesado) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_SLEEPY);
                } else if (personalidad == botPersonality.anormal) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_EXCITED);
                }
                break;
            case 5:
                // Scores are read from GameManager's remote and user players; a tie counts as not
                // ahead.
                if (GameManager.instance.remotePlayer.getScore() > GameManager.instance.userPlayer.getScore()) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_EXCITED);
                } else {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_CRYING);
                }
                break;
            case 6:
                if (GameManager.instance.remotePlayer.getScore() > GameManager.instance.userPlayer.getScore()) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_BIEN_JUGADO);
                } else {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_CRYING);
                }
                break;
            case 7:
                if (personalidad == botPersonality.agresivo) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_AMENAZA);
                } else if (personalidad == botPersonality.pesado) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_SLEEPY);
                } else if (personalidad == botPersonality.anormal) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_EXCITED);
                }
                break;
            case 9:
                if (GameManager.instance.remotePlayer.getScore() > GameManager.instance.userPlayer.getScore()) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_JOKER);
                } else {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_AMENAZA);
                }
                break;
            case 10:
                if (personalidad == botPersonality.agresivo) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_AMENAZA);
                } else if (personalidad == botPersonality.pesado) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_SLEEPY);
                } else if (personalidad == botPersonality.anormal) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_EXCITED);
                }
                break;
            case 12:
                if (GameManager.instance.remotePlayer.getScore() > GameManager.instance.userPlayer.getScore()) {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.TEXT_BIEN_JUGADO);
                } else {
                    EmojiMenuController.instance.ShowReceivedEmoji(EmojiMenuController.Emojis.EMOJI_CRYING);
                }
                break;
        }
    }
}
