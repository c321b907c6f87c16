/*
 * Static store of game settings, mostly filled once by Init from the server's config JSON; until
 * then fields keep their initializer values. Init parses scalar settings, builds the per-rarity
 * level tables, passes parts of the same JSON to the tournament, push, advertising and
 * rarity-price systems, and starts the image bundle download last. The price and experience
 * getters read those tables, so they need Init to have run first.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Advertisements;

//Static container of game config parameters.
public static class Config
{
    //Constants
    public const int NUM_PLAYERS_IN_LINE_UP = 12;
    /// <summary>
    /// Highest card level; the level tables have slots 0 to 14, so reading level + 1 stays in range
    /// for every level below this one.
    /// </summary>
    public const int MAX_LEVEL_CARDS = 14;
    public static int[] SPECIAL_LEVELS = new int[]{5, 9, 13};

    //Timer arena bot
    public static int[] BOT_ARENA_HAND_SIZE = new int[]{5, 5, 5, 6, 7, 7, 8, 8, 9,10,10,10};

    //Control de probabilidades
    public static int probabilidadDobleCoins = 1;

    //Texts to new language
    public static bool sendNewTextsToBackend = false;

    //Valores de configuración de la partida.
    public static int coinsWin;
    public static int coinsDraw;
    public static int coinsFlip;
    public static int matchMakingDivision;
    public static int packPrice;
    public static int premiumPackPrice;
    public static bool areDailyRewardsOpen;
    public static bool overTimeActive;
    public static string ultimaActualizacion;
    public static int gemsRewardInTutorial;
    public static SpecialMatchConfig specialMatchConfig;
    
    //Listas de configuración
    public static List<List<int>> preciosSubirNivel = new List<List<int>>();
    public static List<List<int>> expNecesaria = new List<List<int>>();

    public static int tournamentMinLeague;
    public static int tournamentRegisterPrice;
    public static int percTipsApear;

    public static int mostrarRate;
    public static int diasRate;

    public static int BUNDLE_FACES_VERSION;

    public static SimpleJSON.JSONNode tutorialsInfo;

    //Initialize values from json received.
    public static void Init(JSONNode data)
    {
        //Si no somos entorno de producción, queremos enviar los nuevos textos al servidor.
        sendNewTextsToBackend = Services.instance.entorno == Services.GameEnvironment.DEV;
        
        // Must run before ConfigCardsInfo, which writes into these tables by index instead of
        // adding entries.
        InitLists();
        // int.Parse throws on a missing or non-numeric value, which ends Init at that setting and
        // leaves the later ones unset.
        coinsWin = int.Parse(data["config_coins_win"].Value);
        coinsDraw = int.Parse(data["config_coins_draw"].Value);
        coinsFlip = int.Parse(data["config_coins_flip"].Value);
        packPrice = int.Parse(data["config_pack_price"].Value);
        premiumPackPrice = int.Parse(data["config_premium_pack_price"].Value);
        areDailyRewardsOpen = data["are_daily_rewards_open"].AsBool;
        overTimeActive = data["over_time_active"].AsBool;
        matchMakingDivision = int.Parse(data["config_match_making_division"].Value);

        probabilidadDobleCoins = int.Parse((string)data["config_videos_prob"]);
        gemsRewardInTutorial = data["config_tutorial_reward"].AsInt;
        mostrarRate = int.Parse(data["config_account_allow_display"].Value);
        diasRate = int.Parse(data["config_max_days_without_rate"].Value);
        BUNDLE_FACES_VERSION = int.Parse(data["config_caras_bundle_version"].Value);
        ConfigCardsInfo(data["configuracion_warrior_levels"]);
        Tournament.rewardsData = data["config_tournament_rewards"];
        ParseBotHandArena(data["config_bot_hand_arena"]);
        // Fixed here, not read from the config.
        percTipsApear = 50;
        PushServiceManager.instance.InitPushes(data);
        ConfigTutorial(data);
        ConfigTournament(data);
        ConfigureRarityPrices(data);
        AdvertisementManager.ConfigAdvertisement(data);
        specialMatchConfig = new SpecialMatchConfig(data["config_special_rules"]);
        tutorialsInfo = data["config_tutoriales"];

        RemoteImageRepository.instance.DownloadBundle();
    }

    public static bool IsTutorialActive(int id)
    {
        // Linear scan of the tutorial list: true only if an entry with this id has "activo" set to
        // 1; unknown ids give false.
        for (int i = 0; i < tutorialsInfo.Count; i++)
        {
            if (tutorialsInfo[i]["id"].AsInt == id && tutorialsInfo[i]["activo"].AsInt == 1)
            {
                return true;
            }
        }
        
        return false;
    }

    private static void ParseBotHandArena(JSONNode data)
    {
        // A missing node keeps the built-in hand sizes; otherwise the array takes the server's
        // length, which may differ from twelve.
        if(data != null)
        {
            BOT_ARENA_HAND_SIZE = new int[data.Count];
            for(int i = 0; i < data.Count; i++)
            {
                BOT_ARENA_HAND_SIZE[i] = data[i].AsInt;
            }
        }
    }

    private static void InitLists()
    {
        // Five tables, one per rarity 1 to 5, of fifteen zeros each, one slot per level 0 to 14;
        // each row gets its own copy of zeroLevels so rows change independently.
        List<int> zeroLevels = new List<int>();
        for (int j = 0; j < 15; j++)
        {
            zeroLevels.Add(0);
        }
        for (int i = 0; i < 5; i++)
        {
            preciosSubirNivel.Add(new List<int>(zeroLevels));
            expNecesaria.Add(new List<int>(zeroLevels));
        }
    }
    
    //Cost of upgrading for each card level
    private static void ConfigCardsInfo(JSONNode data)
    {
        // Outer keys are rarities and inner keys are levels; within a level "2" is the upgrade
        // price and "1" the needed experience. For example {"3":{"7":{"1":120,"2":900}}} sets
        // preciosSubirNivel[2][7] to 900 and expNecesaria[2][7] to 120. A rarity above 5 or a
        // level above 14 throws out of range.
        foreach (string rarity in data.Keys)
        {
            JSONNode levelsRarity = data[rarity];
            int rarityN = int.Parse(rarity);
            foreach (string level in levelsRarity.Keys)
            {
                JSONNode valores = levelsRarity[level];
                int levelN = int.Parse(level);
               
                preciosSubirNivel[rarityN - 1][levelN] = valores["2"].AsInt;
                expNecesaria[rarityN - 1][levelN] = valores["1"].AsInt;
            }
        }
    }

    public static int GetPriceOfCard(CardData cd)
    {
        // A card at max level has no next level and costs nothing; otherwise the price is the one
        // stored under the next level, so a rarity 2 card at level 3 reads
        // preciosSubirNivel[1][4].
        if (cd.level == MAX_LEVEL_CARDS) return 0;
                
        return preciosSubirNivel[cd.Rarity - 1][cd.level + 1];
    }
    
    /// <summary>
    /// Same lookup without the max-level check; a bad rarity or level is logged and gives 0 instead
    /// of throwing.
    /// </summary>
    public static int GetPriceOfCard(int rarity, int level) {
        try
        {
            return preciosSubirNivel[rarity - 1][level + 1];
        }
        catch (Exception)
        {
            Debug.LogError("ERROR: Algo ha salido mal en Config.GetPriceOfCard");
            return 0;
        }
        
    }

    /// <summary>
    /// Same rule as GetPriceOfCard: 0 at max level, else the experience stored under level + 1.
    /// </summary>
    public static int GetNeededExpOfCard(CardData cd)
    {
        if (cd.level == MAX_LEVEL_CARDS) return 0;
        
        return expNecesaria[cd.Rarity - 1][cd.level + 1];
    }
    
    public static int GetNeededExpOfCard(int rarity, int level)
    {
        try
        {
            // Out-of-range input gives 0 without logging.
            return expNecesaria[rarity - 1][level + 1];
        }
        catch (Exception)
        {
            return 0;
        }
    }
    
    private static void ConfigureRarityPrices(JSONNode data)
    {
        RarityDontDestroy instance = RarityDontDestroy.instance;
        // config_sell_card1 to 6 map in order onto six RarityDontDestroy types, from Pro to
        // SuperMitica.
        instance.SetPrice(RarityDontDestroy.Types.Pro, data["config_sell_card1"].AsInt);
        instance.SetPrice(RarityDontDestroy.Types.Star, data["config_sell_card2"].AsInt);
        instance.SetPrice(RarityDontDestroy.Types.Superstar, data["config_sell_card3"].AsInt);
        instance.SetPrice(RarityDontDestroy.Types.Legend, data["config_sell_card4"].AsInt);
        instance.SetPrice(RarityDontDestroy.Types.Mitica, data["config_sell_card5"].AsInt);
        instance.SetPrice(RarityDontDestroy.Types.SuperMitica, data["config_sell_card6"].AsInt);
    }
    private static void ConfigTutorial(JSONNode data)
    {
        // With no flag in the config the tutorial state is left as it is.
        if (data["config_tutorial_active"] == null)
        {
            return;
        }
        
        if (int.Parse(data["config_tutorial_active"].Value) == 1)
        {
            // Only seeds the "Tutorial" pref when none is stored, so saved tutorial progress
            // survives later launches.
            if (!PlayerPrefs.HasKey("Tutorial"))
                PlayerPrefs.SetInt("Tutorial", 0);
        }
        else
        {
            // Any value other than 1 marks the tutorial as finished for the user.
            User.instance.SetHasTutorialFinish();
        }
    }
    
    private static void ConfigTournament(JSONNode data)
    {
        tournamentRegisterPrice = int.Parse(data["config_tournament_price"].Value);
        tournamentMinLeague = int.Parse(data["config_tournament_minLeague"].Value);
        // Rewards are added in order 1 to 3, each type cast from its integer to RewardTypes.
        Tournament.AddReward((RewardTypes)data["config_tournament_type_rewards_1"].AsInt, data["config_tournament_rewards_1"].AsInt);
        Tournament.AddReward((RewardTypes)data["config_tournament_type_rewards_2"].AsInt, data["config_tournament_rewards_2"].AsInt);
        Tournament.AddReward((RewardTypes)data["config_tournament_type_rewards_3"].AsInt, data["config_tournament_rewards_3"].AsInt);
    }
}


// SPECIAL MATCH CONFIGS

public class SpecialMatchConfig
{
    /// <summary>
    /// Minimum division and probability for one special match mode, read from that mode's object.
    /// </summary>
    public struct SpecialMatchData
    {
        public int minDivision;
        public float probability;

        public SpecialMatchData(JSONNode data)
        {
            this.minDivision = data["min_division"].AsInt;
            this.probability = data["probability"].AsFloat;
        }
    }
    
    public SpecialMatchData fastMatchData;
    public SpecialMatchData blockMatchData;
    public SpecialMatchData bonusMatchData;
    public SpecialMatchData chainMatchData;
    
    /// <summary>
    /// These initializer values are the ones used when the config has no special rules.
    /// </summary>
    public int fastMatchTurnTime = 12;
    
    public int blockMatchaffectedCellsMax = 2;
    
    public int bonusMatchaffectedCellsMax = 5;
    public int bonusMatchMaxBonus = 5;
    public int bonusMatchMinBonus = 2;
    
    public int catayBonusMatch = 1;
    public int nubisBonusMatch = 1;
    public int nortensBonusMatch = 1;
    public int imperiumBonusMatch = 1;
    
    public string rulesByBackend = String.Empty;

    public int valorTokenMax = 11;
    public int valorTokenMin = 0;
    
    public SpecialMatchConfig(JSONNode data) {
        // A null config returns here, so every field keeps its initializer value.
        if (data == null) return;

        fastMatchData = new SpecialMatchData(data["fast_match"]);
        blockMatchData = new SpecialMatchData(data["block_match"]);
        bonusMatchData = new SpecialMatchData(data["bonus_match"]);
        chainMatchData = new SpecialMatchData(data["chain_match"]);
        
        // Only these fields and the four mode entries come from the config; the min bonus,
        // per-team bonuses, token range and rulesByBackend keep their initializers.
        fastMatchTurnTime = data["fast_match"]["turn_time"].AsInt;
        
        blockMatchaffectedCellsMax = data["block_match"]["affected_cells_max"].AsInt;
        
        bonusMatchaffectedCellsMax = data["bonus_match"]["affected_cells_max"].AsInt;
        bonusMatchMaxBonus = data["bonus_match"]["max_bonus"].AsInt;
    }
}
