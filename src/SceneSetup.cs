using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes the code loads, as the engine builds them: per scene its root objects and
/// components, and only the layout that the code reaches by position (board cells, token prefabs
/// per rarity, hand slots, a token's weapons, the tutorial's sequences). Everything else is left
/// to the engine's blank placeholders.
/// </summary>
public static class SceneSetup
{
    private static readonly List<Component> built = new List<Component>();

    [RuntimeInitializeOnLoadMethod]
    public static void Register()
    {
        SceneManager.sceneBuilders["Loading"] = () => Build(Loading);
        SceneManager.sceneBuilders["Home"] = () => Build(Home);
        SceneManager.sceneBuilders["Game"] = () => Build(() => Match(false));
        SceneManager.sceneBuilders["Tutorial"] = () => Build(() => Match(true));
        SceneManager.sceneBuilders["Selection"] = () => Build(Selection);
        SceneManager.sceneBuilders["Torneo"] = () => Build(Torneo);
        SceneManager.sceneBuilders["Friends"] = () => Build(Friends);
        // the rate prompt, season prize, legend and line-up welcome overlays: their prefabs carry their scripts, which nothing asks the prefabs for
        ((GameObject)Resources.Load("UI/Prefabs/RateNuevo")).GetComponent<RateNuevo>();
        ((GameObject)Resources.Load("Tutorial/WelcomeLineUpTutorial")).GetComponent<WelcomeLineUpMessage>();
        ((GameObject)Resources.Load("UI/Prefabs/SeasonPrizeOverlay")).GetComponent<SeasonPrizeController>();
        ((GameObject)Resources.Load("UI/Prefabs/LegendReachedOverlay")).GetComponent<LegendReachedOverlay>();
    }

    private static void Build(Action scene)
    {
        built.Clear();
        scene();
        Link();
    }

    private static void Loading()
    {
        Make("SoundManager", null, typeof(SoundManager), typeof(AudioSource));
        Roots(typeof(Services), typeof(SceneLoadingManager), typeof(PushServiceManager), typeof(Payments), typeof(SoundMenu),
            typeof(DivisionManager), typeof(FacebookFacade), typeof(RarityDontDestroy), typeof(RemoteImageRepository), typeof(UnityAdsFTB),
            typeof(FTBRateMyAppWrapper), typeof(AnalyticsFTB), typeof(LoadingScreenSingleton));
        Make("PhotonManager", null, typeof(PhotonManager), typeof(NetworkManager));
        Roots(typeof(LoadingController));
    }

    private static void Friends()
    {
        Roots(typeof(FriendManager), typeof(CanvasOverlayManager));
        Built<FriendManager>().prefabAmigos = Resources.Load<GameObject>("SceneSetup/Amigo").GetComponent<Amigo>(); // the friend row, live once placed
    }

    private static void Home()
    {
        Roots(typeof(TabBarManager), typeof(UserHeaderInfo), typeof(Banner), typeof(HomeAdsPlacementManager), typeof(HomeTutorialsManager),
            typeof(CanvasOverlayManager), typeof(OverlayManager), typeof(AchievementsController),
            typeof(SeasonRewardOverlayController), typeof(MessagesOverlayManager), typeof(NotEnoughResourcesView),
            typeof(ExitGameOverlay), typeof(UIManager), typeof(CollectionOverlayController), typeof(ArenaInscriptionController),
            typeof(ProfileOverlayManager), typeof(LanguageManager), typeof(AnimationEvent));
        CardArt();
        ObjectPooler fliers = Make("FliersController", null, typeof(FliersController), typeof(ObjectPooler), typeof(Ranges)).GetComponent<ObjectPooler>();
        fliers.amountToPool = 30; // the currency icons that can fly at once
        fliers.objectToPool = Resources.Load<GameObject>("SceneSetup/Flier");
        fliers.objectToPool.GetComponent<Flier>();
        Home home = Make("Home", null, typeof(Home)).GetComponent<Home>();
        GameObject missions = Make("DailyRewardOverlay", null, typeof(DailyRewardOverlayController));
        Distinct(missions.GetComponent<DailyRewardOverlayController>(), typeof(ItemListadoMisiones));
        missions.SetActive(false);
        Make("DailyRewardsHomeButton", null, typeof(DailyRewardsHomeButton)).GetComponent<DailyRewardsHomeButton>().misionesController = missions;
        home.homeSection = Make("homeSection", null);
        home.lineupSection = Section("lineupSection", typeof(LineupController));
        SkillCards(home.lineupSection.GetComponent<LineupController>());
        home.collectionSection = Section("collectionSection");
        home.collectionAlbumsSection = Section("collectionAlbumsSection", typeof(CollectionController));
        CollectionController collection = home.collectionAlbumsSection.GetComponent<CollectionController>();
        collection.scroll = Make("scroll", null, typeof(UnityEngine.UI.ScrollRect)).GetComponent<UnityEngine.UI.ScrollRect>();
        collection.page = Make("page", collection.scroll.transform, typeof(CollectionPage)).GetComponent<CollectionPage>(); // awake before the screen opens
        home.shopSection = Section("shopSection", typeof(ShopManager), typeof(Packs), typeof(VisionFichas));
        Fill(home.shopSection.GetComponent<ShopManager>(), 8); // gem and coin pack slots; rewardIcons[7] is the plus sign
        PackTokens(home.shopSection.GetComponent<VisionFichas>());
        home.arenaSection = Section("arenaSection", typeof(ArenaController));
        Built<ArenaInscriptionController>().inscriptionPopup = Section("inscriptionPopup", typeof(PopupOverlay)); // register with coins or money
        home.recruitSection = Section("recruitSection", typeof(RecruitController));
        home.gachaSection = Section("gachaSection", typeof(GachaProgressView));
        RecruitController recruit = home.recruitSection.GetComponent<RecruitController>();
        recruit.scroll = Make("scroll", recruit.transform, typeof(UnityEngine.UI.Extensions.HorizontalScrollSnap))
            .GetComponent<UnityEngine.UI.Extensions.HorizontalScrollSnap>();
        recruit.gachaHolder = recruit.scroll.transform; // the scroll snap's pages are the gacha cards
        recruit.gachaPrefab = Resources.Load<GameObject>("SceneSetup/GachaCard");
        recruit.tipoMonedas = new[] { new Sprite(), new Sprite(), new Sprite() }; // a currency icon per PayType; its cards come from the server's gachas
        recruit.confirmationPanel = Make("confirmationPanel", recruit.transform);
        recruit.confirmationPanel.SetActive(false);
        Fill(recruit.gachaPrefab.GetComponent<GachaView>(), 3);
        Fill(home.gachaSection.GetComponent<GachaProgressView>(), 4); // a scroll per tribe
        NotEnoughResourcesView shortage = Built<NotEnoughResourcesView>();
        shortage.mainHolder = Make("mainHolder", shortage.transform);
        shortage.mainHolder.SetActive(false); // popups start hidden
        CollectionOverlayController cardOverlay = Built<CollectionOverlayController>();
        Fill(cardOverlay, 5); // per rarity; the level-up animation's four sides
        cardOverlay.cardObj = Make("cardObj", cardOverlay.transform, typeof(CardUI)).GetComponent<CardUI>(); // its card shows (and is tapped) with it
        Fill(Make("RewardHelper", null, typeof(RewardHelper)).GetComponent<RewardHelper>(), 9); // an icon per RewardTypes
        home.FriendsSection = Section("FriendsSection");
        home.dailyBonusCoinsPrefab = Resources.Load<GameObject>("SceneSetup/DailyBonusCoins").GetComponent<DailyBonusViewCoins>();
        home.dailyBonusPrefab = Resources.Load<GameObject>("SceneSetup/DailyBonusGems").GetComponent<DailyBonusView>();
    }

    /// <summary>
    /// The line-up screen's skill cards, one per skill, each with its images by skill id.
    /// </summary>
    private static void SkillCards(LineupController lineup)
    {
        lineup.skillsSection = Make("skillsSection", lineup.transform);
        for (int i = 0; i < 7; i++)
        {
            Fill(Make("SkillCard" + i, lineup.skillsSection.transform, typeof(SkillCard)).GetComponent<SkillCard>(), 8);
        }
    }

    /// <summary>
    /// The opened pack's five tokens: the animated children of tokensParent that the reveal counts
    /// from 1, each with its texture.
    /// </summary>
    private static void PackTokens(VisionFichas reveal)
    {
        reveal.tokensParent = Make("tokensParent", reveal.transform, typeof(Animator)).GetComponent<Animator>();
        reveal._Fichas_ocultas = new List<TokenTextureController>();
        for (int i = 0; i < 5; i++)
        {
            reveal._Fichas_ocultas.Add(Make("Token" + i, reveal.tokensParent.transform, typeof(TokenTextureController)).GetComponent<TokenTextureController>());
        }
    }

    /// <summary>
    /// The line-up editor after the first pack: its album pages of pageSize card slots (a tap adds
    /// the card), the coins bar's canvas and the (hidden) selection tutorial.
    /// </summary>
    private static void Selection()
    {
        CardArt(typeof(albumController), typeof(SelectionTutorial), typeof(CanvasOverlayManager));
        albumController album = Built<albumController>();
        album.gameObject.name = "AlbumController"; // its cards and line-up slots find it by this name
        Built<SelectionTutorial>().gameObject.SetActive(false);
        album.padreBarra = Make("Canvas", null, typeof(Canvas));
        album.pageSize = 12;
        Fill(album, album.pageSize);
        foreach (GameObject[] panel in new[] { album.pageCards, album.prevPageCards, album.nextPageCards })
        {
            foreach (GameObject slot in panel)
            {
                slot.AddComponent<SelectionCardController>().Init(slot.GetComponent<CardUI>()); // a tap or a drop adds its card
            }
        }
        foreach (LineUpCardUI slot in album.lineUpCards)
        {
            slot.cardUI = Make("cardUI", slot.transform, typeof(CardUI)).GetComponent<CardUI>(); // its own card, not a page's
        }
    }

    /// <summary>
    /// The tournament screen: its line-up slots and its three rounds' rewards.
    /// </summary>
    private static void Torneo()
    {
        CardArt(typeof(TournamentController), typeof(CanvasOverlayManager), typeof(UserHeaderInfo));
        Fill(Built<TournamentController>(), Config.NUM_PLAYERS_IN_LINE_UP);
        ImagenesTorneo images = Make("imagesContainer", null, typeof(ImagenesTorneo)).GetComponent<ImagenesTorneo>();
        Built<TournamentController>().imagesContainer = images;
        Fill(images, 3); // a medal per final position
        // the reward button's label, keyed by its name until a first-round loss makes it continue
        // (added outside `built`, so that Link gives its Button and Text to no other field)
        Built<TournamentController>().recogerRecompensa = Make("recogerRecompensa", null).AddComponent<UnityEngine.UI.Button>();
        GameObject label = Make("bt_claim", Built<TournamentController>().recogerRecompensa.transform);
        label.AddComponent<UnityEngine.UI.Text>();
        label.AddComponent<I18N>().section = "tournament";
    }

    /// <summary>
    /// The match scene ("Game", or "Tutorial" with the tutorial's subclasses and sequences).
    /// </summary>
    private static void Match(bool tutorial)
    {
        BoardManager board = Make("Board", null, tutorial ? typeof(TutorialBoardManager) : typeof(BoardManager))
            .GetComponent<BoardManager>();
        UserPlayer user = Make("UserPlayer", null, typeof(UserPlayer)).GetComponent<UserPlayer>();
        RemotePlayer rival = Make("RemotePlayer", null, tutorial ? typeof(TutorialRemotePlayer) : typeof(RemotePlayer))
            .GetComponent<RemotePlayer>();
        GameObject handObject = Make("Hand", null, tutorial ? typeof(TutorialHandManager) : typeof(HandManager));
        HandManager hand = handObject.GetComponent<HandManager>();
        Roots(typeof(NetworkUIManager), typeof(HeaderInfoManager), typeof(CtrlMoneda), typeof(EmojiMenuController), typeof(LightManager),
            typeof(PlaysAnimationManager), typeof(CameraShake), typeof(CameraShakeUI), typeof(SoundGameManager), typeof(OptionsManager),
            typeof(CanvasOverlayManager));
        GameObject finder = Make("FindRivalController", null, typeof(FindRivalController), typeof(AnimationEventTimer));
        finder.GetComponent<AnimationEventTimer>().message = "AnimationFinished";
        finder.SetActive(false);
        VsUIManager vs = Make("VsUIManager", null, typeof(VsUIManager)).GetComponent<VsUIManager>();
        vs.maskUser = Picture("maskUser", vs.transform);
        vs.maskRival = Picture("maskRival", vs.transform);
        vs.gameObject.SetActive(false);
        CardArt();
        Fill(Built<FindRivalController>(), 4);
        Built<NetworkUIManager>().cancelLookingForOpponentButton = Built<FindRivalController>().cancelBtn = Make("cancelBtn", finder.transform); // one button, which the finder hides
        EmojiMenuController emojis = Built<EmojiMenuController>();
        Fill(emojis, 5);
        emojis.EmojiMenu = Make("EmojiMenu", emojis.transform);
        emojis.SentEmojisParent = Make("SentEmojisParent", emojis.transform, typeof(DisableSelf), typeof(AnimationEventTimer));
        emojis.SentText = Make("SentText", emojis.transform, typeof(DisableSelf), typeof(AnimationEventTimer));
        foreach (GameObject hidden in new[] { emojis.EmojiMenu, emojis.SentEmojisParent, emojis.SentText })
        {
            hidden.SetActive(false); // the menu opens on ShowMenu while no sent message shows
        }
        emojis.SentEmojisParent.GetComponent<AnimationEventTimer>().message = emojis.SentText.GetComponent<AnimationEventTimer>().message = "DisableMe"; // their animation hides them
        for (int i = 1; i <= (int)EmojiMenuController.Emojis.TEXT_ADIOS; i++)
        {
            // the menu's buttons, one per message; each sends what it holds when clicked
            GameObject button = Make(((EmojiMenuController.Emojis)i).ToString(), emojis.EmojiMenu.transform, typeof(UnityEngine.UI.Button), typeof(EmojiButton));
            button.GetComponent<EmojiButton>().emoji = (EmojiMenuController.Emojis)i;
            button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(emojis.SendEmoji);
        }
        Fill(Built<LightManager>(), 4);
        foreach (string screen in new[] { "FinalScreenNormal", "FinalScreenWin" })
        {
            string path = "UI/Prefabs/FinalGame/" + screen;
            FinalScreenNormal final = ((GameObject)Resources.Load(path)).GetComponent<FinalScreenNormal>();
            if (final.cards == null || final.cards.Length == 0)
            {
                final.cards = new CollectionCardController[6];
                for (int i = 0; i < 6; i++)
                {
                    final.cards[i] = Asset(path + "/Card" + i, final.transform).GetComponent<CollectionCardController>();
                }
                GameObject title = Asset(path + "/WarriorsText", final.transform); // the card screen's title flies in
                title.AddComponent<Flier>();
                final.warriorsText = title.AddComponent<TMPro.TextMeshProUGUI>();
            }
        }
        GameManager gm = Make("GameManager", null, tutorial ? typeof(TutorialGameManager) : typeof(GameManager), typeof(DoubleCoin))
            .GetComponent<GameManager>();
        gm.userPlayer = user;
        gm.remotePlayer = rival;
        gm.board = board;
        gm.tormentaArena = Make("tormentaArena", null);
        gm.tormentaArena.SetActive(false);
        gm.userTimeBar = Make("UserTimeBar", null, typeof(TimeBar)).GetComponent<TimeBar>();
        gm.rivalTimeBar = Make("RivalTimeBar", null, typeof(TimeBar)).GetComponent<TimeBar>();
        board.gameManager = gm;
        board.cellList = new Cell[12];
        for (int i = 0; i < 12; i++)
        {
            Cell cell = Make("Cell" + i, board.transform, typeof(Cell), typeof(UnityEngine.UI.Image)).GetComponent<Cell>();
            cell.row = i / 3;
            cell.column = i % 3;
            cell.marcoBonus = Make("marcoBonus", cell.transform);
            Make("BackSpand", cell.marcoBonus.transform, typeof(UnityEngine.UI.Image));
            Make("Background", cell.marcoBonus.transform, typeof(UnityEngine.UI.Image));
            board.cellList[i] = cell;
        }
        board.tokenPrefabs = new PlayerToken[5];
        for (int r = 0; r < 5; r++)
        {
            board.tokenPrefabs[r] = TokenPrefab(r + 1);
        }
        user.hand = hand;
        hand.gameManager = gm;
        hand.handPositions = new RectTransform[5];
        for (int i = 0; i < 5; i++)
        {
            hand.handPositions[i] = (RectTransform)Make("HandSlot" + i, handObject.transform).transform;
        }
        hand.cardPrefab = CardPrefab();
        rival.cardPrefab = hand.cardPrefab.gameObject;
        if (tutorial)
        {
            ((TutorialHandManager)hand).posicionesTutorial = new List<RectTransform>(hand.handPositions);
            TutorialSequenceManager sequences = Make("Sequences", null, typeof(TutorialSequenceManager))
                .GetComponent<TutorialSequenceManager>();
            Type[] order = { typeof(InitSequence), typeof(WelcomeSequence), typeof(HandSequence), typeof(DrawSequence), typeof(DragDropSequence),
                typeof(FlipSequence), typeof(BotSecondPlaySequence) };
            sequences.sequences = new SequenceBase[order.Length];
            for (int i = 0; i < order.Length; i++)
            {
                // every step is active from the start: its Start has found the manager before the step ends (BotSecondPlay ends as it starts)
                GameObject step = Make(order[i].Name, sequences.transform, order[i]);
                sequences.sequences[i] = (SequenceBase)step.GetComponent(order[i]);
            }
            ((TutorialGameManager)gm).tutorialSequenceManager = sequences;
            ((TutorialGameManager)gm).packRewardScreen = Section("packRewardScreen", typeof(FinalScreenTutorial)); // its pages lead to Home
        }
    }

    /// <summary>
    /// A token prefab of one rarity: a PlayerToken with its animated model, its texture renderer and
    /// its four weapons per tribe as children (the sword with a child, each katana in its own holder).
    /// </summary>
    private static PlayerToken TokenPrefab(int rarity)
    {
        string path = "SceneSetup/Token" + rarity;
        GameObject prefab = Resources.Load<GameObject>(path);
        PlayerToken token = prefab.GetComponent<PlayerToken>();
        Asset(path + "/Model", prefab.transform).AddComponent<Animator>();
        GameObject texture = Asset(path + "/Texture", prefab.transform);
        texture.AddComponent<MeshRenderer>();
        token._TextureGenerator = texture.AddComponent<TokenTextureController>();
        Share(token);
        token.espadasImperium = new List<GameObject>();
        token.katanas = new List<GameObject>();
        token.hachas = new List<GameObject>();
        token.lanzas = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            GameObject sword = Asset(path + "/Sword" + i, prefab.transform);
            Asset(path + "/Sword" + i + "/Blade", sword.transform);
            token.espadasImperium.Add(sword);
            token.katanas.Add(Asset(path + "/Katana" + i + "/Katana", Asset(path + "/Katana" + i, prefab.transform).transform));
            token.hachas.Add(Asset(path + "/Axe" + i, prefab.transform));
            token.lanzas.Add(Asset(path + "/Spear" + i, prefab.transform));
        }
        return token;
    }

    /// <summary>
    /// The card prefab of the hand and the rival: a controller whose card view is its child, so
    /// each copy has its own.
    /// </summary>
    private static IngameCardController CardPrefab()
    {
        GameObject prefab = Resources.Load<GameObject>("SceneSetup/Card");
        IngameCardController card = prefab.GetComponent<IngameCardController>();
        card.card = Asset("SceneSetup/Card/CardUI", prefab.transform).GetComponent<CardUI>();
        card.cardPrefab = Resources.Load<GameObject>("SceneSetup/CardUI").GetComponent<CardUI>();
        Share(card);
        Share(card.card);
        Share(card.cardPrefab);
        return card;
    }

    /// <summary>
    /// Points the prefab's empty fields of the game's component types at one shared blank each,
    /// so that a copy of the prefab does not copy a tree of blanks.
    /// </summary>
    private static void Share(Component prefab)
    {
        foreach (FieldInfo f in prefab.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.GetValue(prefab) == null)
            {
                f.SetValue(prefab, Resources.Load<GameObject>("SceneSetup/Shared/" + f.FieldType.Name).GetComponent(f.FieldType));
            }
        }
    }

    private static UnityEngine.UI.Image Picture(string name, Transform parent)
    {
        GameObject mask = Make(name, parent);
        Make("UserPicture", mask.transform, typeof(UnityEngine.UI.Image));
        return mask.GetComponent<UnityEngine.UI.Image>();
    }

    private static GameObject Asset(string path, Transform parent)
    {
        GameObject asset = Resources.Load<GameObject>(path);
        asset.transform.SetParent(parent);
        return asset;
    }

    /// <summary>
    /// A blank placeholder object in the scene holding the given components.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SceneSetup/Blank"), parent);
        go.name = name;
        foreach (Type t in components)
        {
            built.Add(go.AddComponent(t));
        }
        return go;
    }

    /// <summary>
    /// The given roots plus the card art tables (frames, backgrounds, numbers per rarity and tribe).
    /// </summary>
    private static void CardArt(params Type[] roots)
    {
        Roots(roots);
        Fill(Make("CardUIHelper", null, typeof(CardUIHelper)).GetComponent<CardUIHelper>(), 8);
        Fill(Make("NumberImagesHelper", null, typeof(NumberImagesHelper)).GetComponent<NumberImagesHelper>(), 14);
    }

    private static T Built<T>() where T : Component
    {
        return (T)built.Find(c => c is T);
    }

    /// <summary>
    /// Gives each empty array field of the component n blank entries (art tables and slots that
    /// the code indexes by position; a string entry is the field's name, used as a text key).
    /// </summary>
    private static void Fill(Component c, int n)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
            System.Collections.ICollection old = f.GetValue(c) as System.Collections.ICollection;
            if (!(f.FieldType.IsArray || list) || (old != null && old.Count > 0))
            {
                continue;
            }
            Type e = list ? f.FieldType.GetGenericArguments()[0] : f.FieldType.GetElementType();
            Array a = Array.CreateInstance(e, n);
            for (int i = 0; i < n; i++)
            {
                string name = f.Name + i;
                a.SetValue(e == typeof(string) ? name
                    : e == typeof(GameObject) ? Make(name, c.transform)
                    : typeof(Component).IsAssignableFrom(e) ? Make(name, c.transform).GetComponent(e)
                    : e.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(e) ? Activator.CreateInstance(e, true) : null, i);
            }
            f.SetValue(c, list ? Activator.CreateInstance(f.FieldType, a) : a);
        }
    }

    /// <summary>
    /// Each field of type t gets an object of its own (the mission rows), where blanks would share one.
    /// </summary>
    private static void Distinct(Component c, Type t)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == t)
            {
                f.SetValue(c, Make(f.Name, c.transform, t).GetComponent(t));
            }
        }
    }

    private static GameObject Section(string name, params Type[] components)
    {
        GameObject go = Make(name, null);
        go.SetActive(false);
        foreach (Type t in components)
        {
            built.Add(go.AddComponent(t));
        }
        return go;
    }

    private static void Roots(params Type[] components)
    {
        foreach (Type t in components)
        {
            Make(t.Name, null, t);
        }
    }

    /// <summary>
    /// A component field left empty whose type fits exactly one component of the scene (also a base
    /// class: GameManager for TutorialGameManager) gets that component, as the scene file would set it.
    /// </summary>
    private static void Link()
    {
        foreach (Component c in built)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.GetValue(c) != null
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    Component match = built.FindAll(b => f.FieldType.IsInstanceOfType(b)).Count == 1 ? built.Find(b => f.FieldType.IsInstanceOfType(b)) : null;
                    if (match != null)
                    {
                        f.SetValue(c, match);
                    }
                }
            }
        }
    }
}
