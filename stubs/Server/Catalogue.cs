// Stand-in for the game server's fixed data: a small made-up card catalogue, config, texts, products, gachas, news and codes.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public class CardDef
    {
        public int Id, Rarity, Top, Bottom, Left, Right;
        public string Team, Name;
        public bool TutorialBot;
    }

    public static class Catalogue
    {
        public static readonly List<CardDef> Cards = new List<CardDef>();
        public static readonly int[] SellPrice = { 0, 10, 25, 60, 150, 400, 1000 };
        public const int PackPrice = 500, PremiumPackPrice = 1500, TournamentPrice = 1000, TutorialReward = 50;

        static readonly string[][] Names =
        {
            new[] { "Lantern Monk", "Jade Archer", "Paper Crane", "Silk Guard", "River Sage", "Iron Lotus", "Storm Empress", "Dragon Heir" },
            new[] { "Shield Bearer", "Legion Scout", "Bronze Eagle", "Praetor", "Stone Tribune", "Red Centurion", "Golden Consul", "Sun Emperor" },
            new[] { "Fjord Raider", "Axe Thrower", "Frost Wolf", "Rune Carver", "Longship Chief", "Ice Berserker", "Storm Jarl", "Winter King" },
            new[] { "Sky Dancer", "Cloud Spear", "Mist Walker", "Star Weaver", "Moon Oracle", "Wind Rider", "Thunder Queen", "Dawn Spirit" },
        };
        static readonly int[][] Slots = { new[] { 1, 1 }, new[] { 1, 2 }, new[] { 1, 3 }, new[] { 2, 1 }, new[] { 2, 2 }, new[] { 3, 1 }, new[] { 4, 1 }, new[] { 5, 1 } };

        static Catalogue()
        {
            for (int t = 1; t <= 4; t++)
            {
                for (int s = 0; s < Slots.Length; s++)
                {
                    int r = Slots[s][0], n = Slots[s][1], b = r + 1;
                    Cards.Add(new CardDef
                    {
                        Id = t * 1000 + r * 100 + n, Rarity = r, Team = t.ToString(), Name = Names[t - 1][s],
                        Top = b + (n + t) % 3, Right = b + (n + 2 * t) % 4, Bottom = b + (2 * n + t) % 3, Left = b + (n * t) % 4,
                        TutorialBot = r == 1 && n <= 2 && t <= 3,
                    });
                }
            }
            Cards.Add(new CardDef { Id = 5301, Rarity = 3, Team = "1,2", Name = "Twin Banner", Top = 5, Right = 4, Bottom = 6, Left = 4 });
            Cards.Add(new CardDef { Id = 5302, Rarity = 3, Team = "3,4", Name = "Frozen Sky", Top = 4, Right = 6, Bottom = 4, Left = 5 });
        }

        public static CardDef Card(int id)
        {
            return Cards.Find(c => c.Id == id);
        }

        public static List<CardDef> ByRarity(int rarity)
        {
            return Cards.FindAll(c => c.Rarity == rarity && !c.Team.Contains(","));
        }

        public static JsonArray CardsJson()
        {
            var a = new JsonArray();
            foreach (var c in Cards)
            {
                a.Add(new JsonObject
                {
                    ["id"] = c.Id, ["name"] = c.Name, ["rarity"] = c.Rarity, ["team"] = c.Team,
                    ["top"] = c.Top, ["bottom"] = c.Bottom, ["left"] = c.Left, ["right"] = c.Right,
                    ["tutorial_bot"] = c.TutorialBot ? 1 : 0, ["image_server"] = 0, ["position"] = 1 + c.Id % 4,
                    ["shiny"] = 0, ["nickname"] = c.Name.Split(' ')[0], ["description"] = "A made-up warrior of tribe " + c.Team + ".",
                    ["skill"] = 0, ["status"] = 0, ["level_start"] = 1,
                });
            }
            return a;
        }

        // Upgrade table: level L costs exp L*rarity and 50*L*rarity coins (key "1" exp, "2" price).
        public static int LevelExp(int rarity, int level) { return level * rarity; }
        public static int LevelPrice(int rarity, int level) { return 50 * level * rarity; }

        public static JsonObject Config()
        {
            var levels = new JsonObject();
            for (int r = 1; r <= 5; r++)
            {
                var lv = new JsonObject();
                for (int l = 2; l <= 14; l++)
                {
                    lv[l.ToString()] = new JsonObject { ["1"] = LevelExp(r, l), ["2"] = LevelPrice(r, l) };
                }
                levels[r.ToString()] = lv;
            }
            var c = new JsonObject
            {
                ["config_coins_win"] = "20", ["config_coins_draw"] = "10", ["config_coins_flip"] = "2",
                ["config_pack_price"] = PackPrice.ToString(), ["config_premium_pack_price"] = PremiumPackPrice.ToString(),
                ["config_match_making_division"] = "2", ["config_videos_prob"] = "1", ["config_account_allow_display"] = "1",
                ["config_max_days_without_rate"] = "7", ["config_caras_bundle_version"] = "1",
                ["config_tournament_price"] = TournamentPrice.ToString(), ["config_tournament_minLeague"] = "20",
                ["are_daily_rewards_open"] = true, ["over_time_active"] = true, ["config_tutorial_reward"] = TutorialReward,
                ["config_tutorial_active"] = "1", ["configuracion_warrior_levels"] = levels,
                ["config_tournament_rewards"] = TournamentRewards(), ["config_bot_hand_arena"] = new JsonArray(5, 5, 5, 6, 7, 7, 8, 8, 9, 10, 10, 10),
                ["config_special_rules"] = new JsonObject
                {
                    ["bonus_match"] = new JsonObject { ["min_division"] = 20, ["probability"] = 1, ["affected_cells_max"] = 3, ["max_bonus"] = 3 },
                    ["fast_match"] = new JsonObject { ["min_division"] = 15, ["probability"] = 0.2, ["turn_time"] = 12 },
                    ["block_match"] = new JsonObject { ["min_division"] = 10, ["probability"] = 0.2, ["affected_cells_max"] = 2 },
                    ["chain_match"] = new JsonObject { ["min_division"] = 5, ["probability"] = 0.1 },
                },
                ["config_tutoriales"] = new JsonArray(Tut(1), Tut(2), Tut(3)),
                ["config_localPushes_general"] = "1",
            };
            for (int i = 1; i <= 6; i++)
            {
                c["config_sell_card" + i] = SellPrice[i];
            }
            // the sign-up popup's prize for 1, 2 and 3 wins: the first item of the tier that Tournament/getReward pays
            var tiers = TournamentRewards();
            for (int i = 1; i <= 3; i++)
            {
                var first = tiers[i]["reward"][0];
                c["config_tournament_type_rewards_" + i] = (int)first["type"];
                c["config_tournament_rewards_" + i] = (int)first["quantity"];
            }
            for (int i = 1; i <= 16; i++)
            {
                c["config_localPushes_" + i] = "1";
            }
            return c;
        }

        static JsonObject Tut(int id)
        {
            return new JsonObject { ["id"] = id, ["activo"] = 1 };
        }

        public static JsonObject Reward(int type, int quantity)
        {
            return new JsonObject { ["type"] = type, ["quantity"] = quantity, ["hideQuantity"] = 0 };
        }

        public static JsonArray TournamentRewards()
        {
            return new JsonArray(
                new JsonObject { ["from"] = "0", ["to"] = "0", ["reward"] = new JsonArray(Reward(1, 100)) },
                new JsonObject { ["from"] = "1", ["to"] = "1", ["reward"] = new JsonArray(Reward(1, 500)) },
                new JsonObject { ["from"] = "2", ["to"] = "2", ["reward"] = new JsonArray(Reward(1, 1000), Reward(2, 10)) },
                new JsonObject { ["from"] = "3", ["to"] = "12", ["reward"] = new JsonArray(Reward(1, 2000), Reward(2, 30)) });
        }

        public static JsonArray SeasonRewards()
        {
            var a = new JsonArray();
            for (int i = 1; i <= 21; i++)
            {
                int league = i % 21; // leagues 1 to 20, then the legend league last
                a.Add(new JsonObject { ["league"] = league, ["reward"] = new JsonArray(Reward(1, 100 * (21 - league)), Reward(2, 21 - league)) });
            }
            return a;
        }

        // Real-money products: tipo 1 tournament, 2 offer, 3 premium packs, 4 gems, 5 packs.
        public static JsonArray Products()
        {
            return new JsonArray(
                Product("tournament_entry", 1, 1, 1, 0), Product("offer_starter", 2, 2, 1, 0),
                Product("premium_packs_3", 3, 3, 3, 0), Product("gems_100", 4, 4, 100, 0), Product("gems_550", 5, 4, 500, 50),
                Product("packs_3", 6, 5, 3, 0), Product("packs_10", 7, 5, 10, 1));
        }

        static JsonObject Product(string sku, int id, int tipo, int packs, int extra)
        {
            return new JsonObject { ["product"] = sku, ["id"] = id.ToString(), ["packs"] = packs.ToString(), ["extra"] = extra, ["tipo"] = tipo.ToString() };
        }

        public static JsonArray CoinsShop()
        {
            return new JsonArray(CoinItem(1, 10, 1000, 0), CoinItem(2, 50, 5500, 500), CoinItem(3, 100, 12000, 2000));
        }

        static JsonObject CoinItem(int id, int gems, int coins, int extra)
        {
            return new JsonObject { ["id"] = id, ["precio_gemas"] = gems, ["coins"] = coins, ["extra"] = extra };
        }

        public static JsonObject CoinItemById(int id)
        {
            foreach (var n in CoinsShop())
            {
                if ((int)n["id"] == id)
                {
                    return (JsonObject)n.DeepClone();
                }
            }
            return null;
        }

        public static JsonArray Skills()
        {
            string[] names = { "Black Hole", "Boost Flip", "Combo Flip", "Equals", "Hide Numbers", "Protect Flip", "Shield Break" };
            var a = new JsonArray();
            for (int i = 0; i < names.Length; i++)
            {
                a.Add(new JsonObject
                {
                    ["id"] = i + 1, ["name"] = names[i], ["desc"] = "Skill " + names[i] + ".", ["status"] = 1,
                    ["lvlmin"] = 3, ["cardEquippedId"] = 0, ["cost"] = 10, ["timeLeft"] = 0,
                });
            }
            return a;
        }

        // Gacha ids: below 100 paid with gems, 200-299 with runes, from 300 with coins.
        public static readonly int[] GachaIds = { 1, 200, 300 };

        public static int[] GachaPrices(int id)
        {
            return id < 100 ? new[] { 30, 40, 50, 60, 70 } : id < 300 ? new[] { 5, 6, 7, 8, 9 } : new[] { 300, 400, 500, 600, 700 };
        }

        public static JsonObject Gacha(int id, string imageUrl, bool firstFree)
        {
            return new JsonObject
            {
                ["id"] = id, ["name"] = id < 100 ? "Crystal Recruit" : id < 300 ? "Rune Recruit" : "Coin Recruit",
                ["precios"] = string.Join(",", GachaPrices(id)), ["image_back"] = imageUrl, ["special"] = "",
                ["first_pull_free"] = firstFree ? 1 : 0, ["normalChances"] = "60,25,10,4,1", ["specialChances"] = "0,0,0,0,0",
                ["button_color"] = "#3366CC", ["timeLeft"] = 86400, ["video"] = 0,
            };
        }

        public static JsonArray News()
        {
            return new JsonArray(
                new JsonObject { ["text"] = "Welcome to the arena! Build your line-up and climb the divisions.", ["type"] = 0 },
                new JsonObject { ["text"] = "New warriors joined the recruit.", ["type"] = 1, ["section"] = 4 },
                new JsonObject { ["text"] = "Coin offers in the shop.", ["type"] = 2, ["section"] = 3 });
        }

        // Redeem codes: code -> {type, quantity}; each works once per device.
        public static readonly Dictionary<string, int[]> Codes = new Dictionary<string, int[]>
        {
            { "WELCOME", new[] { 1, 500 } },
            { "GEMS50", new[] { 2, 50 } },
        };

        public static readonly string[] AchievementTitles = { "Finish the tutorial", "Play 3 matches", "Win 5 matches", "Open a pack" };
        public static readonly int[] AchievementGoals = { 1, 3, 5, 1 };
        // Mission types as the client counts them (DailyRewardsManager.ProgressMission): 1 a won match, 3 a won
        // tournament match, 9 flips; and their goals.
        public static readonly int[] MissionTypes = { 1, 3, 9 };
        public static readonly int[] MissionGoals = { 1, 2, 10 };

        public static int MissionGoal(int type)
        {
            return MissionGoals[System.Array.IndexOf(MissionTypes, type)];
        }

        // The texts in the player's language: Spanish ("es") replaces the lines it has, the rest stays English.
        public static JsonObject Texts(string language)
        {
            var t = new JsonObject();
            foreach (var line in language == "es" ? TextLines.Concat(SpanishLines) : TextLines)
            {
                string[] p = line.Split('|');
                if (t[p[0]] == null)
                {
                    t[p[0]] = new JsonObject();
                }
                t[p[0]][p[1]] = p[2];
            }
            return t;
        }

        static readonly string[] SpanishLines =
        {
            "friends|friend_online|En línea", "friends|en_partida|Jugando", "home|pop_coins|Monedas", "home|pop_packs|Sobres",
            "game|game_victory|¡VICTORIA!", "game|game_defeat|DERROTA", "game|game_draw|EMPATE", "misiones|recoger|RECOGER",
        };

        static readonly string[] TextLines =
        {
            "Game|legend|LEGEND", "ads|can_lost_star|DON'T LOSE YOUR STAR!", "ads|lost_star|YOU COULD NOT RECOVER YOUR STAR",
            "card|level|Level", "lineup|level|Level", "chat|time_day|d", "chat|time_hour|h", "chat|time_minute|min",
            "coin_confirmation|do_you_want_to_spend|Do you want to spend", "coin_confirmation|spend_gems_to_get|gems to get",
            "coin_confirmation|earn_coins|coins?", "coin_confirmation|earn_extra_coins|extra coins.", "coin_confirmation|you_will_also_get|You will also get",
            "collection|completed|Completed", "collection|reward|Reward", "collection|sell_card|Sell one copy of this card?",
            "collection|collection_are_you_sure|Are you sure you want to sell your repeated cards?", "collection|collection_no_repeated_cards|You have no repeated cards.",
            "daily_rewards|daily_rewards_special_title|SPECIAL MISSION", "daily_rewards|mision_especial|Special mission",
            "daily_rewards|mision|Mission", "daily_rewards|misiones_header|MISSIONS", "daily_rewards|daily_rewards_mission_title_1|Win a match",
            "daily_rewards|daily_rewards_mission_title_3|Win tournament matches", "daily_rewards|daily_rewards_mission_title_9|Flip cards",
            "error|error_connection_lost|Connection lost.", "error|error_not_enough_coins|Not enough coins",
            "error|error_not_enough_gems|Not enough gems", "error|error_not_enough_runes|Not enough runes", "error|error_opponent_disconnected|Opponent disconnected.",
            "friends|en_partida|Playing", "friends|game_defeat|YOU LOSE", "friends|game_draw|DRAW", "friends|game_victory|VICTORY!", "friends|friend_online|Online",
            "game|double_flip_rival|TAKE THIS!", "game|double_flip_user|TAKE THIS!", "game|triple_flip_rival|TAKE THIS!", "game|triple_flip_user|TAKE THIS!",
            "game|perfect_flip_rival|TAKE THIS!", "game|perfect_flip_user|TAKE THIS!", "game|game_bonusPorVictoria|VICTORY BONUS",
            "game|game_defeat|DEFEAT", "game|game_draw|DRAW", "game|game_victory|VICTORY!", "game|game_draw_bonus|Bonus",
            "game|game_lost_reward|Defeat", "game|game_puntuacion|SCORE", "game|game_win_bonus|Bonus",
            "home|pop_coins|Coins", "home|pop_packs|Packs", "pop_lineup|pop_lineup|Line-up",
            "level_up|get|GET", "level_up|exp_points|EXPERIENCE POINTS", "level_up|get_all_your_cards|GET ALL YOUR CARDS",
            "level_up|level_up_to|LEVEL UP TO", "level_up|all_cards|ALL YOUR CARDS", "level_up|of|OF", "level_up|and_get_card|AND GET THE CARD OF",
            "level_up|and_get_level|AND GET ONE MORE LEVEL ON", "level_up|team_1|CATAY", "level_up|team_2|IMPERIUM", "level_up|team_3|NORTENS", "level_up|team_4|NUBIS",
            "misiones|reclamado|CLAIMED", "misiones|recoger|COLLECT", "offers|offers|Offers",
            "rarity|title_1|Common", "rarity|title_2|Rare", "rarity|title_3|Epic", "rarity|title_4|Legendary", "rarity|title_5|Mythic",
            "reclutar|recluta_gemas|RECRUIT ALLIES OF EVERY TRIBE.", "reclutar|recluta_main|RECRUIT ALLIES OF EVERY TRIBE.", "reclutar|recluta_videos|RECRUIT ALLIES OF EVERY TRIBE.",
            "recruit|free|FREE", "search_opponent|rival_found|OPPONENT FOUND", "season_reward|days|DAYS", "shop|FREE|FREE",
            "skills|dessequipar_desc|Do you really want to unequip this skill?", "skills|dessequipar_warning|You cannot equip it on another card for 24 hours",
            "skills|nivel_minimo|Warriors of level", "skills|nivel_superior|or above", "torneo|texto_lock|Unlocks in division ",
            "tournament|end_match_mns_torneo_defeat|You lost this round.", "tournament|end_match_mns_torneo_draw|A draw.",
            "tournament|end_match_mns_torneo_win|You won this round!", "tournament|end_match_mns_torneo_win_2|On to the next round!",
            "tournament|game_defeat|You Lose", "tournament|game_draw|Draw", "tournament|game_victory|Victory!", "tutorial|gems|GEMS",
            "tournament|text_cuartos|QUARTER-FINALS", "tournament|text_SemiFinal|SEMI-FINAL", "tournament|text_Final|FINAL",
            "tournament|bt_claim|CLAIM", "tournament|bt_continue|CONTINUE", "tournament|fin_tor_def_title|OUT IN THE FIRST ROUND",
            "tournament|fin_tor_def_subtitle|Better luck next time.", "tournament|fin_tor_title_1|CHAMPION!", "tournament|fin_tor_subtitle_1|You won the tournament.",
            "tournament|fin_tor_description_1|The gold medal is yours.", "tournament|fin_tor_title_2|RUNNER-UP", "tournament|fin_tor_subtitle_2|You reached the final.",
            "tournament|fin_tor_description_2|The silver medal is yours.", "tournament|fin_tor_title_3|SEMI-FINALIST",
            "tournament|fin_tor_subtitle_3|You reached the semi-final.", "tournament|fin_tor_description_3|The bronze medal is yours.",
            "progress|you_need|You need", "progress|more_stars_promoted|more stars to move up",
            "consejos|consejo_1|Strong sides capture weak neighbours.", "consejos|consejo_2|Corners expose only two sides.",
            "emojis|hola_1|HELLO", "emojis|gracias_1|THANKS", "emojis|bien_jugado_1|WELL PLAYED", "emojis|ups_1|OOPS!", "emojis|adios_1|BYE", "emojis|amenaza_1|I WILL CRUSH YOU",
            "pushes|local_push_1_cont|Have you played your free tournament yet?", "pushes|local_push_1_cont_alt|Have you collected your daily prize?",
            "pushes|local_push_2_cont|Your prizes are piling up!", "pushes|local_push_3_cont|Your warriors need you.",
            "pushes|local_push_4_cont|New season, new battles. Have you collected your reward?", "pushes|local_push_5_cont|New warriors, new contests!",
            "pushes|local_push_6_cont|There are new things to see!", "pushes|local_push_7_cont|This week's events are wild!",
            "pushes|local_push_8_cont|The season is at its best!", "pushes|local_push_9_cont|Recruiting has never been so exciting.",
            "pushes|local_push_10_cont|The season ends soon. Don't give up now!", "pushes|local_push_11_cont|7 days until the season ends.",
            "pushes|local_push_12_cont|3 days until the season ends.", "pushes|local_push_13_cont|24 hours until the season ends!",
            "pushes|local_push_14_cont|New season, new prizes, new battles!", "pushes|local_push_16_cont|The starter offer ends soon!",
        };
    }
}
