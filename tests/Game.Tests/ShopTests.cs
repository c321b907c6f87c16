/*
 * Walks through the shop, packs, gacha, card level-up and selling by calling the screens' own
 * handlers and stepping the engine. It then checks the client's User balances against the server
 * record in Player. The helpers open a tab and wait for its controller, test whether the shortage
 * view names a given currency, and compare all three balances. Several tests set a stale local
 * balance so the client sends a request anyway; they check that the server's refusal leaves both
 * sides unchanged. The real-money paths run through the billing plugin's events and must end with
 * no payment pending.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// Shop, packs, gacha, level-up and selling (J10-J15), from Home through the screens' own handlers.
public class ShopTests : GameRun
{
    ShopManager OpenShop()
    {
        // The section enum is passed as an index; two frames let the shop start before it is
        // looked up.
        TabBarManager.instance.ChangeScreen((int)Section.Shop);
        Engine.RunFrames(2);
        return Live<ShopManager>();
    }

    RecruitController OpenRecruit()
    {
        TabBarManager.instance.ChangeScreen((int)Section.Recruit);
        // Recruit gets its gachas from the server, so this waits until three are listed rather
        // than for a fixed number of frames.
        Assert.True(RunUntil(() => Live<RecruitController>() != null && Live<RecruitController>().gachaList.Count == 3, 10));
        return Live<RecruitController>();
    }

    // The shortage view is open and names the given currency (its "error" text key).
    static bool ShortageShown(string key)
    {
        NotEnoughResourcesView view = NotEnoughResourcesView.instance;
        // Both must hold: the view is open, and its message equals the text I18NDictionary gives
        // for the key in the "error" group.
        return view.mainHolder.activeSelf && view.message.text == I18NDictionary.Get("error", key, "");
    }

    void AssertBalancesMatchServer()
    {
        // All three currencies must agree after each reply.
        Assert.Equal(Player.Coins, User.instance.coins);
        Assert.Equal(Player.Gems, User.instance.gems);
        Assert.Equal(Player.Runes, User.instance.runes);
    }

    // ---- J10 coins for gems ----

    [Fact]
    public void J10_buy_coins_with_gems_through_the_confirmation()
    {
        Start();
        ShopManager shop = OpenShop();
        ShopCoinsItem item = shop.coinsProduct[1]; // 50 gems: 5500 coins + 500 extra
        Assert.Equal("6000", item.amount.text);
        int coins = User.instance.coins, gems = User.instance.gems;
        // The panel opens only when the gems are enough; ConfirmPurchase sends the request.
        shop.ShowConfirmationPanel(item);
        Assert.True(shop.confirmationPanel.gameObject.activeSelf);
        shop.confirmationPanel.ConfirmPurchase();
        // Waits for the coins to change, then pauses briefly before checking the gems and the
        // closed panel.
        Assert.True(RunUntil(() => User.instance.coins != coins, 10));
        Engine.RunSeconds(0.2f);
        // 6000 coins in and 50 gems out.
        Assert.Equal(coins + 6000, User.instance.coins);
        Assert.Equal(gems - 50, User.instance.gems);
        AssertBalancesMatchServer();
        Assert.False(shop.confirmationPanel.gameObject.activeSelf);
    }

    [Fact]
    public void Coins_for_gems_short_of_gems_client_check_then_server_refusal()
    {
        // 20 gems is less than the 50 the product costs, so the client check refuses and shows the
        // shortage view.
        Player.Gems = 20;
        Start();
        ShopManager shop = OpenShop();
        shop.ShowConfirmationPanel(shop.coinsProduct[1]);
        Assert.False(shop.confirmationPanel.gameObject.activeSelf);
        Assert.True(ShortageShown("error_not_enough_gems"));
        NotEnoughResourcesView.instance.Hide();

        // The local balance is stale (higher than the server's): the server answers 2 and nothing changes.
        User.instance.gems = 500;
        shop.coinsProduct[1].Buy();
        Assert.True(RunUntil(() => NotEnoughResourcesView.instance.mainHolder.activeSelf, 10));
        Assert.Equal(500, User.instance.gems);
        // The starting 2000 coins stay unchanged on both sides.
        Assert.Equal(2000, User.instance.coins);
        Assert.Equal(20, Player.Gems);
        Assert.Equal(2000, Player.Coins);
    }

    // ---- J11 real money: billing answers unpaid ----

    static JsonObject SpecialOffer()
    {
        // The first item slot holds one item, of type 2 and quantity 50, and the second slot is
        // empty.
        return new JsonObject
        {
            ["product_id"] = new JsonArray(2, 0), ["discount"] = 30, ["type_tribes"] = 1, ["unlocked"] = 0, ["timer"] = 3600,
            ["items"] = new JsonArray(new JsonArray(new JsonObject { ["type"] = 2, ["quantity"] = 50, ["hideQuantity"] = 0 }), new JsonArray()),
        };
    }

    static void AssertNoPaymentPending()
    {
        // Checked after every real-money tap: no payment in progress, none saved, none temporary
        // to restore, and no spinner.
        Assert.False(Payments.instance.IsPaying());
        Assert.False(PaymentsBackup.GetInstance().HasSavedPayment());
        Assert.False(PaymentsBackup.GetInstance().HasTemporalPaymentsToRestore());
        Assert.True(UIOverlaySpinner.instance == null);
    }

    [Fact]
    public void J11_real_money_gems_offer_and_packs_unpaid_credit_nothing()
    {
        Player.Offer = SpecialOffer();
        Start();
        ShopManager shop = OpenShop();
        Assert.True(shop.buyRightOneOffer.activeSelf);
        Assert.Equal(1, shop.OneOfferGrid.GetComponent<RewardUI>().iconHolder.transform.childCount); // its 50 gems
        // Three real-money taps: a gem product, the offer's buy button and pack product 3.
        Action[] taps = { () => shop.gemsProducts[0].Buy(), shop.BuyRight, () => Packs.instance.BuyProduct(3) };
        foreach (Action tap in taps)
        {
            tap();
            Engine.RunSeconds(2);
            AssertNoPaymentPending();
        }
        // Balances stay at the starting 100 gems and one pending pack, and the offer data is kept.
        Assert.Equal(100, User.instance.gems);
        Assert.Equal(1, User.instance.pendingPacks);
        Assert.NotNull(User.instance.offersData);
        Assert.Equal(100, Player.Gems);
        Assert.Equal(1, Player.PendingPacks);

        // A block-and-key offer shown locked, then with its key bought, then a later locked one:
        // each shows its own timers and label.
        foreach (int unlocked in new[] { 0, 1, 0 })
        {
            // The offer JSON is replaced, and the shop is switched off and on so it draws the new
            // offer when enabled.
            User.instance.offersData = SimpleJSON.JSON.Parse("{\"product_id\": [2, 2], \"discount\": 30, \"type_tribes\": 3, \"unlocked\": " + unlocked + ", \"items\": [[], []]}");
            shop.gameObject.SetActive(false);
            shop.gameObject.SetActive(true);
            // With the key bought, the right timer and the unlocked label show; while locked, the
            // left timer and the hourglass show.
            Assert.Equal(unlocked == 1, shop.timeTextRightblockAndKey.gameObject.activeSelf);
            Assert.Equal(unlocked == 0, shop.timeTextLeftblockAndKey.gameObject.activeSelf);
            Assert.Equal(unlocked == 0, shop.leftHourglass.gameObject.activeSelf);
            Assert.Equal(unlocked == 1, shop.UnlockedText.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Paid_purchase_refused_by_the_server_drops_the_backup_and_credits_nothing()
    {
        Start();
        ShopManager shop = OpenShop();
        BillingTransaction answer = null;
        // Keeps the store's first transaction from the billing event.
        BuyProductCompletion seen = (transactions, error) => answer = transactions[0];
        Billing.DidReceiveTransactionInfoEvent += seen;
        shop.gemsProducts[1].Buy();
        Engine.RunSeconds(2);
        Billing.DidReceiveTransactionInfoEvent -= seen;

        // Only test code makes a purchase paid: the store's answer comes again, PURCHASED.
        typeof(BillingTransaction).GetProperty("TransactionState").SetValue(answer, eBillingTransactionState.PURCHASED);
        // An event can only be invoked from inside its declaring class, so its backing delegate is
        // read by reflection and invoked to replay the answer as PURCHASED.
        BuyProductCompletion store = (BuyProductCompletion)typeof(Billing).GetField("DidReceiveTransactionInfoEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        store(new[] { answer }, null);
        Engine.RunSeconds(2);
        Assert.NotNull(Live<UIOverlayFTB>()); // the error overlay of status -6001
        AssertNoPaymentPending();
        // The server refuses the purchase: the player is not marked as a payer, and gems stay at
        // 100.
        Assert.False(User.instance.isPayer());
        Assert.Equal(100, User.instance.gems);
        Assert.Equal(100, Player.Gems);
    }

    // ---- J12 packs with coins ----

    [Fact]
    public void J12_buy_a_pack_with_coins_and_open_it()
    {
        Start();
        OpenShop();
        Packs packs = Packs.instance;
        // Buying a pack with coins takes pending packs from 1 to 2 and coins from 2000 down by the
        // pack price.
        packs.BuyPackWithCoins();
        Assert.True(RunUntil(() => User.instance.pendingPacks == 2, 10));
        Assert.Equal(2000 - Config.packPrice, User.instance.coins);
        AssertBalancesMatchServer();
        Assert.Equal("2", packs.pendingPacks.text);

        // Copies per card count as Quantity + 1, so a card with Quantity 2 counts 3.
        int copies = Player.Cards.Values.Sum(c => c.Quantity + 1);
        packs.OpenPack();
        Assert.False(packs.backButton.interactable);
        Assert.True(RunUntil(() => User.instance.pendingPacks == 1, 10));
        // One pack adds five copies in all.
        Assert.Equal(copies + 5, Player.Cards.Values.Sum(c => c.Quantity + 1));
        // Every card on the server is in the client's collection.
        Assert.Equal(Player.Cards.Count, User.instance.collection.Count);
        // a reward card (rarity 5, one tribe) counts its tribe's cards, not its copies
        Assert.All(Player.Cards.Values.Where(c => !User.instance.GetCard(c.Id).IsReward), c => Assert.Equal(c.Quantity, User.instance.GetCard(c.Id).counter));
        // PlayerPrefs on the device counts the packs opened.
        Assert.Equal(1, PlayerPrefs.GetInt("sobreAbiertos"));
        packs.ActivarBotones(); // the door animation's event
        Assert.True(packs.backButton.interactable);

        // Two packs shown and closed: the black background fades in, then out to clear.
        VisionFichas reveal = VisionFichas.instance;
        for (int pack = 0; pack < 2; pack++)
        {
            reveal.FondoNegroOnEnable(); // the door animation's event
            Engine.RunSeconds(1.5f);
            packs.CerrarPuertas();
            Engine.RunSeconds(1.5f);
            // Alpha is back to 0 after each of the two packs, so the fade out finishes each time.
            Assert.Equal(0f, reveal._fondo_negro.color.a);
        }
    }

    [Fact]
    public void Packs_premium_price_shortage_and_nothing_to_open()
    {
        // No basic packs and 1600 coins to start.
        Player.PendingPacks = 0;
        Player.Coins = 1600;
        Start();
        OpenShop();
        Packs packs = Packs.instance;
        packs.ToPremiumPacks();
        packs.BuyPackWithCoins();
        Assert.True(RunUntil(() => User.instance.pendingPacksPremium == 1, 10));
        // The premium pack took 1500 of the 1600 coins, leaving 100.
        Assert.Equal(100, User.instance.coins);
        AssertBalancesMatchServer();

        // 100 coins: neither pack can be bought and the server is not asked.
        packs.BuyPackWithCoins();
        packs.ToBasicPacks();
        packs.BuyPackWithCoins();
        Engine.RunSeconds(1);
        // The coins error overlay, found by its prefab instance name.
        Assert.Equal("ErrorCoinsOverlay(Clone)", Live<UIOverlayFTB>().name);
        Assert.Equal("Not enough coins", Live<UIOverlayFTB>().message.text);
        Assert.Equal(100, Player.Coins);
        // The server's coins and pack counts are unchanged.
        Assert.Equal(0, Player.PendingPacks);
        Assert.Equal(1, Player.PendingPacksPremium);

        // No basic pack: the server refuses and the screen's buttons come back.
        packs.OpenPack();
        Assert.True(RunUntil(() => packs.backButton.interactable, 10));
        // The static flag turns coin purchases back on.
        Assert.True(Packs.buttonBuyPackWithCoinsAvailable);
        Assert.Equal(0, User.instance.pendingPacks);
    }

    // ---- J13 gacha ----

    [Fact]
    public void J13_gacha_open_pick_warriors_and_close()
    {
        Start();
        RecruitController recruit = OpenRecruit();
        Assert.Same(recruit.gachaList[0], Live<GachaView>()); // no blank card besides the server's gachas
        Live<GachaView>().OpenConfirmation(); // the gem gacha: 30, then 40 for the second pick
        Assert.True(recruit.confirmationPanel.activeSelf);
        Assert.Equal("30", recruit.confirmationPanelPrice.text);
        recruit.BuyGacha();
        GachaProgressView view = recruit.gachaProgressView;
        Assert.True(RunUntil(() => view.gameObject.activeSelf, 10));
        Assert.False(recruit.confirmationPanel.activeSelf);
        // 100 gems minus 30 for the gacha.
        Assert.Equal(70, User.instance.gems);
        AssertBalancesMatchServer();

        // Two picks: the second costs 40, leaving 30 gems.
        for (int pos = 0; pos < 2; pos++)
        {
            view.PickWarrior(pos);
            Assert.True(RunUntil(() => view.newCardPanel.gameObject.activeSelf, 10));
            int card = view.data.picked[pos];
            Assert.True(User.instance.hasCard(card));
            CardData owned = User.instance.GetCard(card);
            int counter = owned.counter;
            owned.UpdateAsRewardCard(); // a reward card counts its team's cards, not the server's copies
            // A reward card's counter follows the reward rule, so it is compared with the
            // recomputed counter; any other card is compared with the server's quantity.
            Assert.Equal(owned.IsReward ? owned.counter : Player.Cards[card].Quantity, counter);
            view.newCardPanel.FinishEvolution(); // continue
            Assert.True(RunUntil(() => !view.newCardPanel.gameObject.activeSelf, 10));
        }
        Assert.Equal(30, User.instance.gems);
        AssertBalancesMatchServer();
        // After the picks the gacha stays pending until it is closed.
        Assert.True(User.instance.pendingGacha);

        view.CloseGacha();
        // Closing tells the server, which empties its gacha list.
        Assert.True(RunUntil(() => Player.Gachas.Count == 0, 10));
        Assert.False(view.gameObject.activeSelf);
        Assert.False(User.instance.pendingGacha);
    }

    [Fact]
    public void Gacha_free_first_pull_and_short_of_runes_or_gems()
    {
        Player.Runes = 2;
        Player.Gems = 35;
        Start();
        RecruitController recruit = OpenRecruit();
        // MoveRight alone does not change the selection; the page event call does, and selects
        // gacha 200, which needs more than the 2 runes held.
        recruit.MoveRight();
        recruit.OnSelectionPageChanged(recruit.scroll.CurrentPage); // the scroll snap's page event
        Assert.Equal(200, recruit.selectedGacha.id);
        recruit.gachaList[1].OpenConfirmation();
        Assert.True(ShortageShown("error_not_enough_runes"));
        Assert.False(recruit.confirmationPanel.activeSelf);
        NotEnoughResourcesView.instance.Hide();

        recruit.MoveRight();
        recruit.OnSelectionPageChanged(recruit.scroll.CurrentPage);
        Assert.True(recruit.selectedGacha.isFirstPullFree);
        recruit.gachaList[2].OpenConfirmation(); // free: opens at once, no confirmation
        GachaProgressView view = recruit.gachaProgressView;
        Assert.True(RunUntil(() => view.gameObject.activeSelf, 10));
        // A free pull spends nothing.
        Assert.Equal(2000, User.instance.coins);
        AssertBalancesMatchServer();
        // The free pull is used up.
        Assert.False(recruit.gachaDataList[2].isFirstPullFree);
        view.CloseGacha();

        // The gem gacha opens (35 >= 30), but its second pick (40) is more than the 5 gems left.
        recruit.MoveLeft();
        recruit.MoveLeft();
        recruit.OnSelectionPageChanged(recruit.scroll.CurrentPage);
        recruit.gachaList[0].OpenConfirmation();
        recruit.BuyGacha();
        Assert.True(RunUntil(() => view.gameObject.activeSelf && view.data.id == 1, 10));
        view.PickWarrior(0);
        Assert.True(RunUntil(() => view.newCardPanel.gameObject.activeSelf, 10));
        view.newCardPanel.FinishEvolution();
        Assert.True(RunUntil(() => !view.newCardPanel.gameObject.activeSelf, 10));
        view.PickWarrior(1);
        Assert.True(ShortageShown("error_not_enough_gems"));
        // The pick is refused on the client, so no request is active.
        Assert.False(view.isPickRequestActive);
        // 35 gems minus 30 leaves 5.
        Assert.Equal(5, User.instance.gems);
        AssertBalancesMatchServer();
    }

    // ---- J14 level up ----

    CollectionCardController CardTile(int cardId)
    {
        TabBarManager.instance.ChangeScreen((int)Section.Collection);
        CollectionController collection = Live<CollectionController>();
        // SelectPage takes a zero-based index, so team 1 is page 0.
        collection.SelectPage(CardRepository.Instance.GetCardData(cardId).Teams[0] - 1);
        Engine.RunFrames(1);
        // First throws when the card is not on that page.
        CollectionCardController tile = collection.page.pageCards.First(c => c != null && c.data.Id == cardId);
        tile.OnClickCard(); // selects it (its level-up button shows) when it has the experience
        return tile;
    }

    [Fact]
    public void J14_level_up_a_card_from_the_collection()
    {
        Player.Cards[1101].Quantity = 5; // rarity 1: level 2 takes 2 copies and 100 coins, level 3 3 and 150
        Player.Coins = 100;
        Start();
        // OnClickLvlUpCard opens the overlay; SubirLevel sends the level-up.
        CardTile(1101).OnClickLvlUpCard();
        CollectionOverlayController overlay = CollectionOverlayController.instance;
        Assert.True(overlay.gameObject.activeSelf);
        overlay.SubirLevel();
        Assert.True(RunUntil(() => User.instance.GetCard(1101).level == 2, 10));
        // 100 - 100 leaves 0 coins, and 5 - 2 leaves 3 copies on both sides.
        Assert.Equal(0, User.instance.coins); // the last coins spent
        Assert.Equal(3, User.instance.GetCard(1101).counter);
        Assert.Equal(2, Player.Cards[1101].Level);
        Assert.Equal(3, Player.Cards[1101].Quantity);
        AssertBalancesMatchServer();

        Engine.RunSeconds(2); // the level-up animation
        overlay.SubirLevel(); // the experience for level 3, no coins: the shortage view, no request
        Assert.True(ShortageShown("error_not_enough_coins"));
        Assert.Equal(2, Player.Cards[1101].Level);

        // A card of two tribes (rarity 3: level 2 takes 6 copies and 300 coins) keeps its new edge
        // on a later start of the app.
        Player.Cards[5301] = new Server.OwnedCard { Id = 5301, Quantity = 6 };
        Player.Coins = 300;
        // Reset followed by Start is a fresh launch of the app that reads the server record again.
        Engine.Reset();
        Start();
        UIManager.instance.OpenCardOverlay(User.instance.GetCard(5301), true);
        CollectionOverlayController.instance.SubirLevel();
        Assert.True(RunUntil(() => User.instance.GetCard(5301).level == 2, 10));
        // The card's Power after reaching level 2 is kept for comparison after the second launch.
        int power = User.instance.GetCard(5301).Power;
        Engine.Reset();
        Start();
        Assert.Equal(power, User.instance.GetCard(5301).Power);
    }

    [Fact]
    public void Level_up_without_experience_or_coins_and_a_server_refusal()
    {
        Player.Cards[1101].Quantity = 5;
        Player.Coins = 50;
        Start();
        CollectionOverlayController overlay = CollectionOverlayController.instance;
        UIManager.instance.OpenCardOverlay(User.instance.GetCard(1102), true); // one copy of the two needed
        overlay.SubirLevel();
        // Without enough copies nothing evolves and no request is sent.
        Assert.False(overlay.evolving);

        // Card 1101 has the copies but only 50 coins of the 100 needed.
        CardTile(1101).OnClickLvlUpCard();
        overlay.SubirLevel();
        Assert.True(ShortageShown("error_not_enough_coins"));
        NotEnoughResourcesView.instance.Hide();

        // Stale local coins: the server answers 2 and the card keeps its level.
        User.instance.coins = 1000;
        overlay.SubirLevel();
        // evolving goes false once the refusal arrives.
        Assert.True(RunUntil(() => !overlay.evolving, 10));
        Assert.Equal(1, User.instance.GetCard(1101).level);
        Assert.Equal(5, User.instance.GetCard(1101).counter);
        Assert.Equal(1, Player.Cards[1101].Level);
        Assert.Equal(50, Player.Coins);
    }

    // ---- J15 selling ----

    [Fact]
    public void J15_sell_one_card_then_all_repeated()
    {
        Start();
        // Rarity 2, three spare copies, 25 coins each: its card overlay, opened from the collection, sells a copy.
        CardTile(1201); // a tap on the tile opens its overlay
        // CartaPulsada on the overlay's card opens the sell overlay.
        UIManager.instance.cardOverlay.cardObj.CartaPulsada();
        UIOverlaySellCard sell = Live<UIOverlaySellCard>();
        Assert.Equal("25", sell.coins.text);
        Assert.Equal("Sell one copy of this card?", sell.message.text);
        sell.venderCarta();
        // 2000 plus the 25 for one copy.
        Assert.True(RunUntil(() => User.instance.coins == 2025, 10));
        Assert.Equal(2, User.instance.GetCard(1201).counter);
        Assert.Equal(2, Player.Cards[1201].Quantity);
        AssertBalancesMatchServer();

        CollectionController.instance.SellRepeated();
        UIOverlaySellRepeat repeat = Live<UIOverlaySellRepeat>();
        int total = int.Parse(repeat.coins.text);
        // The total is each card's spare copies times 10 for rarity 1, or times 25 for any other
        // rarity.
        Assert.Equal(User.instance.collection.Values.Sum(c => c.counter * (c.Rarity == 1 ? 10 : 25)), total);
        Assert.Equal("12", repeat.numberPro.text); // the twelve rarity-1 cards' spare copies
        Assert.Equal("Are you sure you want to sell your repeated cards?", repeat.message.text);
        repeat.venderCartas();
        Assert.True(RunUntil(() => User.instance.coins == 2025 + total, 10));
        // Selling all repeated cards leaves every card with no spares on both sides.
        Assert.All(User.instance.collection.Values, c => Assert.Equal(0, c.counter));
        Assert.All(Player.Cards.Values, c => Assert.Equal(0, c.Quantity));
        AssertBalancesMatchServer();
    }
}
