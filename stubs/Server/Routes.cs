// Stand-in for the game server's calls: each route changes the player's state and answers in the shape its caller reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public partial class GameServer
    {
        void On(string route, Func<PlayerState, Dictionary<string, string>, JsonObject> handler)
        {
            routes[route] = handler;
        }

        void AddRoutes()
        {
            // Collection
            On("Coleccion/destroyCard", (p, f) =>
            {
                int id = Int(f, "players");
                if (!p.Cards.TryGetValue(id, out var c) || c.Quantity <= 0)
                {
                    return Status(3, "card not owned");
                }
                int gain = p.Price(Catalogue.Card(id).Rarity);
                c.Quantity--;
                p.Coins += gain;
                return Ok(new JsonObject { ["Coleccion"] = new JsonObject { ["coins"] = gain.ToString() } });
            });
            On("Coleccion/destroyRepeatedCards", (p, f) =>
            {
                int gain = 0;
                // Every spare copy (quantity) of an ordinary card; reward cards (rarity 5+, one tribe) keep theirs, as User.SetCardAsMinimalQuantity.
                foreach (var c in p.Cards.Values.Where(c => c.Quantity > 0 && !(Catalogue.Card(c.Id).Rarity >= 5 && !Catalogue.Card(c.Id).Team.Contains(","))))
                {
                    gain += c.Quantity * p.Price(Catalogue.Card(c.Id).Rarity);
                    c.Quantity = 0;
                }
                p.Coins += gain;
                return Ok(new JsonObject { ["Coleccion"] = new JsonObject { ["coins"] = gain.ToString() } });
            });
            On("Coleccion/getBonusCard", (p, f) =>
            {
                int id = p.RandomCard(1);
                p.AddCard(id);
                return Ok(new JsonObject { ["Coleccion"] = new JsonObject { ["player"] = id } });
            });
            On("Coleccion/levelWarriorUp", (p, f) =>
            {
                if (!p.Cards.TryGetValue(Int(f, "idWarrior"), out var c))
                {
                    return Status(3, "card not owned");
                }
                int rarity = Catalogue.Card(c.Id).Rarity, next = c.Level + 1;
                int price = Catalogue.LevelPrice(rarity, next), exp = Catalogue.LevelExp(rarity, next);
                if (next > 14 || p.Coins < price || c.Quantity < exp)
                {
                    return Status(2, "not enough coins or experience");
                }
                p.Coins -= price;
                c.Quantity -= exp;
                c.Level = next;
                return Ok(new JsonObject { ["coins"] = p.Coins, ["level"] = c.Level });
            });

            // Codes, news, achievements, season
            On("ADS/RedeemCode", (p, f) =>
            {
                string code = Field(f, "code", "").Trim().ToUpperInvariant();
                if (!Catalogue.Codes.TryGetValue(code, out var r) || p.UsedCodes.Contains(code))
                {
                    return Status(3, "invalid code");
                }
                p.UsedCodes.Add(code);
                p.Give(r[0], r[1]);
                return Ok(new JsonObject { ["reward"] = Catalogue.Reward(r[0], r[1]) });
            });
            On("News/getNews", (p, f) => Ok(new JsonObject { ["News"] = Catalogue.News() }));
            On("Logros/collectReward", (p, f) =>
            {
                int i = Int(f, "group") - 1;
                var list = p.AchievementsJson();
                if (i < 0 || i >= p.AchievementStatus.Length || p.AchievementStatus[i] != 2)
                {
                    return Status(3, "achievement not completed");
                }
                foreach (var r in list[i]["reward"].AsArray())
                {
                    p.Give(r);
                }
                p.AchievementStatus[i] = 1;
                return Ok(new JsonObject { ["Logros"] = p.AchievementsJson(), ["coins"] = p.Coins, ["gems"] = p.Gems });
            });
            On("Rewards/collectSeasonReward", (p, f) =>
            {
                if (p.SeasonPrize < 0)
                {
                    return Status(3, "no season prize");
                }
                var rewards = Catalogue.SeasonRewards().First(r => (int)r["league"] == p.SeasonPrize)["reward"].DeepClone().AsArray();
                p.SeasonPrize = -1;
                foreach (var r in rewards)
                {
                    p.Give(r);
                }
                return Ok(new JsonObject { ["Rewards"] = new JsonObject { ["received_reward"] = rewards, ["coins"] = p.Coins, ["gems"] = p.Gems, ["runes"] = p.Runes } });
            });

            // Daily missions
            On("DailyRewards/getData", (p, f) => p.MissionsData());
            On("DailyRewards/replace", (p, f) =>
            {
                int i = Int(f, "id") - 1;
                if (i < 0 || i > 2 || p.MissionCollected[i])
                {
                    return Status(3, "unknown mission");
                }
                p.MissionType[i] = Catalogue.MissionTypes[(Array.IndexOf(Catalogue.MissionTypes, p.MissionType[i]) + 1) % 3];
                p.MissionProgress[i] = 0;
                return p.MissionsData();
            });
            On("DailyRewards/getMissionReward", (p, f) =>
            {
                int i = Int(f, "id_mission") - 1;
                if (i < 0 || i > 2 || p.MissionCollected[i] || p.MissionProgress[i] < Catalogue.MissionGoal(p.MissionType[i]))
                {
                    return Status(3, "mission not complete");
                }
                p.MissionCollected[i] = true; // its coins and card come with the final reward, as the client counts them
                return p.MissionsData();
            });
            On("DailyRewards/getReward", (p, f) =>
            {
                if (p.FinalRewardCollected || p.MissionCollected.Any(c => !c))
                {
                    return Status(3, "missions not collected");
                }
                p.Give(1, p.FinalCoins());
                foreach (var m in p.MissionsJson().Where(m => (int)m["reward"]["type"] == 6))
                {
                    p.Give(m["reward"]);
                }
                p.FinalRewardCollected = true;
                return p.MissionsData();
            });

            // Gachas
            On("Gachas/updateGachas", (p, f) => Ok(new JsonObject
            {
                ["Gachas"] = GachasJson(p),
            }));
            On("Gachas/openGacha", (p, f) =>
            {
                int id = Int(f, "idGacha");
                if (Array.IndexOf(Catalogue.GachaIds, id) < 0)
                {
                    return Status(3, "unknown gacha");
                }
                int[] prices = Catalogue.GachaPrices(id);
                bool free = id == 300 && p.FirstPullUsed.Add(id);
                if (!free && !Pay(p, id, prices[0]))
                {
                    return Status(2, "not enough resources");
                }
                var g = new GachaRun { Id = id, Tribes = new[] { 1, 2, 3, 4, 1 }, Picked = new int[5], Prices = prices };
                p.Gachas[id] = g;
                return Ok(new JsonObject { ["Gachas"] = p.GachaJson(g), ["coins"] = p.Coins, ["gems"] = p.Gems, ["runes"] = p.Runes });
            });
            On("Gachas/pickWarrior", (p, f) =>
            {
                int pos = Int(f, "pos");
                if (!p.Gachas.TryGetValue(Int(f, "idGacha"), out var g) || pos < 0 || pos >= g.Picked.Length || g.Picked[pos] > 0)
                {
                    return Status(3, "nothing to pick");
                }
                int n = g.Picked.Count(x => x > 0);
                if (n > 0 && !Pay(p, g.Id, g.Prices[Math.Min(n, g.Prices.Length - 1)]))
                {
                    return Status(2, "not enough resources");
                }
                var pool = Catalogue.ByRarity(p.RollRarity(1)).Where(c => c.Team == g.Tribes[pos].ToString()).ToList();
                int card = pool.Count > 0 ? pool[p.Rnd.Next(pool.Count)].Id : p.RandomCard(1);
                bool had = p.Cards.ContainsKey(card);
                p.AddCard(card);
                g.Picked[pos] = card;
                g.LastPick = card;
                g.LastExp = had ? 1 : 0;
                return Ok(new JsonObject
                {
                    ["Gachas"] = p.GachaJson(g), ["player"] = p.CardJson(p.Cards[card]),
                    ["coins"] = p.Coins, ["gems"] = p.Gems, ["runes"] = p.Runes,
                });
            });
            On("Gachas/closeGacha", (p, f) =>
            {
                p.Gachas.Remove(Int(f, "idGacha"));
                return Ok(new JsonObject());
            });

            AddTypedRoutes();
        }

        // Takes the price of a gacha in its currency (id < 100 gems, 200-299 runes, else coins).
        static bool Pay(PlayerState p, int gachaId, int price)
        {
            if (gachaId < 100 && p.Gems >= price) { p.Gems -= price; return true; }
            if (gachaId >= 200 && gachaId < 300 && p.Runes >= price) { p.Runes -= price; return true; }
            if ((gachaId >= 300 || (gachaId >= 100 && gachaId < 200)) && p.Coins >= price) { p.Coins -= price; return true; }
            return false;
        }

        JsonArray GachasJson(PlayerState p)
        {
            return new JsonArray(Catalogue.GachaIds.Select(id => (JsonNode)Catalogue.Gacha(id, BaseUrl + "img/gacha" + id + ".png", id == 300 && !p.FirstPullUsed.Contains(id))).ToArray());
        }

        static JsonObject Ok(JsonObject payload)
        {
            payload["status"] = 0;
            return payload;
        }
    }
}
