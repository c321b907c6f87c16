// Stand-in for the game server's calls behind the typed Services methods: login, matches, packs, shop, tournament, settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class GameServer
    {
        int keys;

        // One season schedule while the server runs: seasons follow each other from its start, each of the
        // setting GAME_SEASON_SECONDS (14 days when unset).
        readonly long seasonsFrom = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        readonly long seasonSeconds = long.TryParse(Environment.GetEnvironmentVariable("GAME_SEASON_SECONDS"), out long s) && s > 0 ? s : 14 * 86400;

        void AddTypedRoutes()
        {
            On("Users/login", (p, f) =>
            {
                p.IdFB = Field(f, "idFB", p.IdFB); // a Facebook login links the account
                p.Language = Field(f, "language", p.Language);
                var (bonus, gemsBonus) = DailyBonus(p);
                CloseSeason(p);
                // the start-of-season gift ("1=gems;2=coins;3=runes") is shown once and credited whole; its coins
                // after the reply is made, as the client adds them itself when the gift is opened
                int Gift(string type) => p.SeasonReward.Split(';').Where(g => g.StartsWith(type + "=")).Sum(g => int.Parse(g.Substring(2)));
                p.Gems += Gift("1");
                p.Runes += Gift("3");
                var users = Login(p);
                users["daily_bonus_coins"] = bonus;
                users["daily_bonus_gems"] = gemsBonus;
                users["season_prize"] = p.SeasonPrize >= 0 ? p.SeasonPrize : null;
                p.Coins += Gift("2");
                p.SeasonReward = "0";
                return Ok(new JsonObject { ["Users"] = users });
            });
            On("Users/reload", (p, f) =>
            {
                if (Int(f, "tutorialDone") == 1 && !p.TutorialDone)
                {
                    p.TutorialDone = true;
                    p.Gems += Catalogue.TutorialReward; // what the tutorial's end screen shows
                }
                return Ok(new JsonObject { ["Users"] = Login(p) });
            });
            On("Users/logout", (p, f) => { p.IdFB = ""; return Ok(new JsonObject()); });
            On("Users/changeLanguage", (p, f) =>
            {
                p.Language = Field(f, "language", "en");
                return Ok(new JsonObject { ["Users"] = new JsonObject { ["texts"] = Catalogue.Texts(p.Language) } });
            });
            On("Users/tutorialDone", (p, f) =>
            {
                if (!p.TutorialsDone.Contains(Int(f, "tutorial")))
                {
                    p.TutorialsDone.Add(Int(f, "tutorial"));
                }
                return Ok(new JsonObject());
            });
            On("Users/storeDeviceToken", (p, f) => { p.DeviceToken = Field(f, "token", ""); return Ok(new JsonObject()); });
            On("Users/deepLinks", (p, f) => Ok(new JsonObject()));
            // A friend-match notice (type 1 a challenge, 2 its cancel) kept for each device linked to the friend's idFB.
            On("Users/sendPush", (p, f) =>
            {
                var friends = players.Values.Where(o => p.IdFB != "" && o.IdFB == Field(f, "idFB", "-")).ToList();
                foreach (var o in friends)
                {
                    o.Pushes.Add(new JsonObject { ["type"] = Field(f, "type", ""), ["idFB"] = p.IdFB });
                }
                return friends.Count > 0 ? Ok(new JsonObject()) : Status(3, "no device of that friend");
            });
            On("Utils/setNewText", (p, f) => Ok(new JsonObject()));
            On("ADS/getUserActiveADS", (p, f) => Ok(new JsonObject { ["ADS"] = Ads() }));

            // Matches: the bot's line-up is three cards per tribe from the catalogue.
            On("Matches/getRival", (p, f) =>
            {
                bool commons = Int(f, "cardsComun") == 1;
                var ids = new List<int>();
                for (int t = 1; t <= 4; t++)
                {
                    ids.AddRange(Catalogue.Cards.Where(c => c.Team == t.ToString() && (c.Rarity == 1 || (!commons && c.Rarity == 2))).Select(c => c.Id).Take(3));
                }
                var players = new JsonArray(ids.Select(id => (JsonNode)new JsonObject { ["id"] = id, ["level"] = 1 }).ToArray());
                return Ok(new JsonObject { ["Matches"] = new JsonObject { ["players"] = players, ["name"] = "Rival Bot", ["rules"] = "" } });
            });
            On("Matches/initialize", (p, f) => Ok(new JsonObject { ["key"] = "match-" + p.Id + "-" + (++keys) }));
            On("Matches/storeResult", (p, f) =>
            {
                var (won, lost) = PayResult(p, f);
                p.MatchesPlayed++;
                // as the client's final screen: exp to the first six played cards unless lost, stars and league as User.IncreaseStars/ReduceStars
                foreach (string id in lost ? new string[0] : Field(f, "cards_played", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Take(6))
                {
                    if (int.TryParse(id, out int cardId) && p.Cards.TryGetValue(cardId, out var played) && Catalogue.Card(cardId)?.Rarity < 5)
                    {
                        played.Quantity++;
                    }
                }
                int Full(int league) => league >= 15 ? 2 : league >= 9 ? 3 : league >= 5 ? 4 : 5;
                if (won)
                {
                    p.MatchesWon++;
                    if (p.League > 0 && p.Stars < Full(p.League))
                    {
                        p.Stars++;
                    }
                    else if (p.League > 0)
                    {
                        p.League--;
                        p.Stars = 0;
                        p.MaxLeague = Math.Min(p.MaxLeague, p.League);
                    }
                }
                else if (lost && p.League > 0 && (p.Stars > 0 || p.League < 15))
                {
                    p.League += p.Stars > 0 ? 0 : 1;
                    p.Stars = p.Stars > 0 ? p.Stars - 1 : Full(p.League) - 1;
                }
                return Ok(new JsonObject
                {
                    ["Matches"] = new JsonObject
                    {
                        ["gems"] = won ? 1 : 0, ["card_exp"] = 1, ["coins"] = p.Coins, ["league"] = p.League, ["stars"] = p.Stars, ["legendRank"] = 0,
                        ["coins_limit_reached"] = 0, ["coins_limit_just_reached"] = 0,
                    },
                });
            });

            // Shop, packs, skills, line-up
            On("Shop/buyCoins", (p, f) =>
            {
                var item = Catalogue.CoinItemById(Int(f, "id"));
                if (item == null)
                {
                    return Status(3, "unknown item");
                }
                if (p.Gems < (int)item["precio_gemas"])
                {
                    return Status(2, "not enough gems");
                }
                p.Gems -= (int)item["precio_gemas"];
                p.Coins += (int)item["coins"] + (int)item["extra"];
                return Ok(new JsonObject { ["Shop"] = new JsonObject { ["coins"] = p.Coins, ["gems"] = p.Gems } });
            });
            On("Packs/buyPack", (p, f) => BuyPack(p, false));
            On("Packs/buyPremiumPack", (p, f) => BuyPack(p, true));
            On("Packs/openPack", (p, f) => OpenPack(p, false));
            On("Packs/openPackPremium", (p, f) => OpenPack(p, true));
            On("Skills/buyCooldown", (p, f) =>
            {
                if (!p.SkillCooldowns.TryGetValue(Int(f, "idSkill"), out var end) || end <= DateTime.UtcNow)
                {
                    return Status(3, "skill not cooling down");
                }
                if (p.Gems < 10)
                {
                    return Status(2, "not enough gems");
                }
                p.Gems -= 10;
                p.SkillCooldowns.Remove(Int(f, "idSkill"));
                return Ok(new JsonObject { ["Skills"] = new JsonObject { ["gems"] = p.Gems, ["skills"] = p.SkillsJson() } });
            });
            On("Coleccion/storeSelection", (p, f) =>
            {
                int n = Math.Clamp(Int(f, "lineup"), 1, 3);
                var ids = Field(f, "players", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => int.TryParse(s, out int v) ? v : 0).Where(p.Cards.ContainsKey).ToList();
                p.LineUps[n - 1].Clear();
                p.LineUps[n - 1].AddRange(ids);
                p.ActiveLineUp = n;
                foreach (string pair in Field(f, "skills", "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split(':');
                    if (kv.Length == 2 && int.TryParse(kv[0], out int id) && int.TryParse(kv[1], out int skill) && p.Cards.ContainsKey(id))
                    {
                        if (p.Cards[id].Skill > 0 && skill == 0)
                        {
                            p.SkillCooldowns[p.Cards[id].Skill] = DateTime.UtcNow.AddHours(24);
                        }
                        p.Cards[id].Skill = skill;
                    }
                }
                return Ok(new JsonObject());
            });

            // Real money: a reference is reserved; a purchase is never confirmed here (billing answers unpaid).
            On("InAPPPurchases/insertTemporalPayment", (p, f) => Ok(new JsonObject { ["InAPPPurchases"] = new JsonObject { ["referencia"] = "ref-" + p.Id + "-" + (++keys) } }));
            On("InAPPPurchases/buyProduct", (p, f) => Status(-6001, "payment not valid"));

            // Tournament: three wins to the title, one loss out.
            On("Tournament/getData", (p, f) => Ok(new JsonObject { ["Tournament"] = p.TournamentJson() }));
            On("Tournament/register", (p, f) =>
            {
                if (p.TournamentStatus == 1 || p.TournamentStatus == 2)
                {
                    return Status(3, "already registered");
                }
                bool free = Int(f, "free") == 1 && p.FreeTournament;
                if (!free && p.Coins < Catalogue.TournamentPrice)
                {
                    return Status(2, "not enough coins");
                }
                if (free)
                {
                    p.FreeTournament = false;
                }
                else
                {
                    p.Coins -= Catalogue.TournamentPrice;
                }
                p.TournamentStatus = 2;
                p.TournamentWins = p.TournamentLosses = p.TournamentRoundStatus = 0;
                p.TournamentLineUp.Clear();
                p.TournamentLineUp.AddRange(p.LineUps[p.ActiveLineUp - 1]);
                return Ok(new JsonObject { ["Tournament"] = p.TournamentJson(), ["coins"] = p.Coins });
            });
            On("Tournament/startMatch", (p, f) => Ok(new JsonObject { ["key"] = "tmatch-" + p.Id + "-" + (++keys) }));
            On("Tournament/endMatch", (p, f) =>
            {
                if (p.TournamentStatus != 2)
                {
                    return Status(3, "not registered");
                }
                var (won, _) = PayResult(p, f);
                p.TournamentRoundStatus = won ? (p.TournamentWins >= 2 ? 2 : 0) : 1; // a won round moves on to the next, not yet played
                if (won)
                {
                    p.TournamentWins++;
                    p.CountMission(3, 1);
                }
                else
                {
                    p.TournamentLosses++;
                }
                if (p.TournamentWins >= 3 || p.TournamentLosses >= 1)
                {
                    p.TournamentStatus = 3;
                }
                return Ok(new JsonObject { ["Tournament"] = p.TournamentJson(), ["gems"] = won ? 1 : 0, ["card_exp"] = 1 });
            });
            On("Tournament/getReward", (p, f) =>
            {
                if (p.TournamentStatus != 3)
                {
                    return Status(3, "tournament not finished");
                }
                var tier = Catalogue.TournamentRewards().Last(t => int.Parse((string)t["from"]) <= p.TournamentWins);
                foreach (var item in tier["reward"].AsArray())
                {
                    p.Give(item);
                }
                var reward = tier["reward"][0].DeepClone(); // the client shows the tier's first item and takes the balances
                p.TournamentStatus = 0;
                var node = p.TournamentJson();
                node["reward"] = reward;
                return Ok(new JsonObject { ["Tournament"] = node, ["coins"] = p.Coins, ["gems"] = p.Gems, ["runes"] = p.Runes });
            });
        }

        // A match's or a tournament round's end, paid as the client's final screen shows it: coins by the score and
        // the result, the flips counted unless left, and for a win the gem the reply gives and the won-match mission.
        static (bool won, bool lost) PayResult(PlayerState p, Dictionary<string, string> f)
        {
            int local = Int(f, "local_score"), away = Int(f, "away_score");
            bool left = Int(f, "abandonado") > 0, won = local > away && !left, lost = local < away || left;
            p.Coins += local * 2 + (won ? 20 : lost ? 0 : 10);
            p.CountMission(9, left ? 0 : local);
            if (won)
            {
                p.Gems++;
                p.CountMission(1, 1);
            }
            return (won, lost);
        }

        long SeasonEnd(long now)
        {
            return seasonsFrom + ((now - seasonsFrom) / seasonSeconds + 1) * seasonSeconds;
        }

        // A season that ended since the player's last login closes for the player as the client expects: the
        // prize for the league reached, a start-of-season gift by that league, and a new season's stars (from
        // the legend league back to league 1, as SeasonRewardCtrl.ComenzarTemporada sets league and maxLeague there).
        void CloseSeason(PlayerState p)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (p.SeasonEnd > 0 && p.SeasonEnd <= now)
            {
                int n = 21 - p.League;
                p.SeasonPrize = p.League;
                p.SeasonReward = "1=" + n + ";2=" + 50 * n + ";3=" + (1 + n / 5);
                p.Stars = 0;
                if (p.League == 0)
                {
                    p.League = p.MaxLeague = 1;
                }
            }
            p.SeasonEnd = SeasonEnd(now);
        }

        // Today's coin and gem bonuses, credited on the first login of a later day than the last login (none on the
        // very first); both at the same day index.
        static (JsonObject coins, JsonObject gems) DailyBonus(PlayerState p)
        {
            long day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
            bool due = p.LastLoginDay >= 0 && p.LastLoginDay < day;
            p.LastLoginDay = day;
            if (!due)
            {
                return (null, null);
            }
            int[] coins = { 100, 150, 200, 250, 300, 400, 500 };
            int[] gems = { 1, 2, 3, 4, 5, 7, 10 };
            int current = (int)(day % coins.Length);
            p.Coins += coins[current];
            p.Gems += gems[current];
            JsonObject Bonus(int[] amounts) => new JsonObject { ["bonus"] = new JsonArray(amounts.Select(b => (JsonNode)b).ToArray()), ["current"] = current };
            return (Bonus(coins), Bonus(gems));
        }

        static JsonObject Ads()
        {
            return new JsonObject { ["config_ads_gacha_videos"] = 0, ["config_ads_mission_videos"] = 0, ["config_ads_recover_star"] = 0, ["config_ads_daily_coins"] = 0 };
        }

        JsonObject BuyPack(PlayerState p, bool premium)
        {
            int price = premium ? Catalogue.PremiumPackPrice : Catalogue.PackPrice;
            if (p.Coins < price)
            {
                return Status(2, "not enough coins");
            }
            p.Coins -= price;
            if (premium)
            {
                p.PendingPacksPremium++;
            }
            else
            {
                p.PendingPacks++;
            }
            return Ok(new JsonObject { ["Packs"] = new JsonObject { ["coins"] = p.Coins, ["pendingPacks"] = p.PendingPacks, ["pendingPacksPremium"] = p.PendingPacksPremium } });
        }

        // Five cards (premium: the first of rarity 3 or more), added to the collection.
        JsonObject OpenPack(PlayerState p, bool premium)
        {
            if ((premium ? p.PendingPacksPremium : p.PendingPacks) <= 0)
            {
                return Status(3, "no pack to open");
            }
            if (premium)
            {
                p.PendingPacksPremium--;
            }
            else
            {
                p.PendingPacks--;
            }
            p.PacksOpened++;
            var cards = new JsonArray();
            for (int i = 0; i < 5; i++)
            {
                int id = p.RandomCard(p.RollRarity(premium && i == 0 ? 3 : 1));
                p.AddCard(id);
                cards.Add(id);
            }
            return Ok(new JsonObject { ["Packs"] = new JsonObject { ["players"] = cards, ["pendingPacks"] = p.PendingPacks, ["pendingPacksPremium"] = p.PendingPacksPremium } });
        }

        JsonObject Login(PlayerState p)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            long seasonEnd = SeasonEnd(now);
            var config = Catalogue.Config();
            foreach (var kv in Ads())
            {
                config[kv.Key] = kv.Value.DeepClone();
            }
            var user = new JsonObject
            {
                ["id"] = p.Id, ["name"] = p.Name, ["idFB"] = p.IdFB, ["pais"] = "ES", ["registerDate"] = p.RegisterDate,
                ["coins"] = p.Coins, ["gems"] = p.Gems, ["runes"] = p.Runes,
                ["league"] = p.League, ["maxLeague"] = p.MaxLeague, ["stars"] = p.Stars, ["legendRank"] = 0,
                ["season_start"] = seasonEnd - seasonSeconds, ["season_end"] = seasonEnd, ["season_next"] = seasonEnd, ["seasonReward"] = p.SeasonReward,
                ["pendingPacks"] = p.PendingPacks, ["pendingPacksPremium"] = p.PendingPacksPremium, ["franchise"] = 1,
                ["lineup_active"] = p.ActiveLineUp, ["isPayer"] = 0, ["free_tournament"] = p.FreeTournament ? 1 : 0, ["bot_matches"] = 0,
                ["coins_limit_reached"] = 0, ["coins_limit_just_reached"] = 0, ["tutorial_done"] = p.TutorialDone ? 1 : 0,
                ["tutorials"] = new JsonArray(p.TutorialsDone.Select(x => (JsonNode)x).ToArray()), ["offer"] = p.Offer?.DeepClone(), ["pending_gacha"] = null,
            };
            var lineups = new JsonArray();
            foreach (var l in p.LineUps)
            {
                lineups.Add(new JsonArray(l.Select(id => (JsonNode)id).ToArray()));
            }
            var achievements = p.AchievementsJson();
            return new JsonObject
            {
                ["session"] = p.Session, ["user"] = user, ["config"] = config, ["cards"] = Catalogue.CardsJson(),
                ["collection"] = p.CollectionJson(), ["lineups"] = lineups, ["skills"] = p.SkillsJson(), ["texts"] = Catalogue.Texts(p.Language),
                ["products"] = Catalogue.Products(), ["tournament"] = p.TournamentJson(), ["achievements"] = achievements,
                ["season_rewards"] = Catalogue.SeasonRewards(), ["season_time_left"] = seasonEnd - now, ["coins_shop"] = Catalogue.CoinsShop(),
                ["daily_bonus_coins"] = null,
                ["daily_bonus_gems"] = null, ["daily_rewards"] = p.MissionsData(), ["gachas"] = GachasJson(p),
                ["pending_achievements"] = achievements.Count(a => (int)a["status"] == 2), ["pending_messages"] = Catalogue.News().Count,
            };
        }
    }
}
