// Stand-in for the game server's per-player records: one in-memory state per device id, changed by the calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
    public class OwnedCard
    {
        public int Id, Level = 1, Quantity, Skill;
        public bool Shiny;
    }

    public class GachaRun
    {
        public int Id, LastPick, LastExp;
        public int[] Tribes, Picked, Prices;
    }

    public class PlayerState
    {
        public int Id;
        public string DeviceId, Session, Name, Language = "en", DeviceToken = "", IdFB = "";
        public readonly List<JsonObject> Pushes = new List<JsonObject>(); // kept for the device until it fetches them
        public int Coins = 2000, Gems = 100, Runes = 20, League = 20, MaxLeague = 20, Stars;
        public int PendingPacks = 1, PendingPacksPremium, MatchesPlayed, MatchesWon, PacksOpened;
        public bool TutorialDone, FreeTournament = true;
        public JsonObject Offer; // the shop offer the login hands out (none unless set)
        public readonly Dictionary<int, OwnedCard> Cards = new Dictionary<int, OwnedCard>();
        public readonly List<int>[] LineUps = { new List<int>(), new List<int>(), new List<int>() };
        public int ActiveLineUp = 1;
        public readonly List<int> TutorialsDone = new List<int>();
        public readonly HashSet<string> UsedCodes = new HashSet<string>();
        public readonly Dictionary<int, GachaRun> Gachas = new Dictionary<int, GachaRun>();
        public readonly HashSet<int> FirstPullUsed = new HashSet<int>();
        public readonly int[] AchievementStatus = new int[Catalogue.AchievementTitles.Length]; // 0 pending, 1 claimed, 2 completed
        public readonly int[] MissionProgress = new int[3];
        public readonly int[] MissionType = (int[])Catalogue.MissionTypes.Clone();
        public readonly bool[] MissionCollected = new bool[3];
        public bool FinalRewardCollected;
        // The league of an ended season whose prize is still to collect (-1 none), the start-of-season
        // gift ("2=1000": type=amount;...) still to show, the day (unix days) of the last login, and the
        // end (unix seconds) of the season of the last login (0 before the first).
        public int SeasonPrize = -1;
        public string SeasonReward = "0";
        public long LastLoginDay = -1, SeasonEnd;
        public int TournamentStatus, TournamentWins, TournamentLosses, TournamentRoundStatus;
        public readonly List<int> TournamentLineUp = new List<int>();
        public readonly Dictionary<int, DateTime> SkillCooldowns = new Dictionary<int, DateTime>();
        public long RegisterDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        public readonly Random Rnd;

        public PlayerState(int id, string deviceId)
        {
            Id = id;
            DeviceId = deviceId;
            Name = "Player" + id;
            Rnd = new Random(id);
            foreach (var c in Catalogue.Cards.Where(c => c.Rarity == 1 && !c.Team.Contains(",")))
            {
                Cards[c.Id] = new OwnedCard { Id = c.Id, Quantity = 1 };
                LineUps[0].Add(c.Id);
            }
            foreach (var c in Catalogue.Cards.Where(c => c.Rarity == 2))
            {
                Cards[c.Id] = new OwnedCard { Id = c.Id, Quantity = 3 };
            }
            LineUps[1].AddRange(LineUps[0]);
            LineUps[2].AddRange(LineUps[0]);
        }

        public int Price(int rarity)
        {
            return Catalogue.SellPrice[Math.Min(rarity, 6)];
        }

        // Adds one copy (exp) of a card, or the card at level 1 with no spare copies (as the client's User.AddPlayer).
        public void AddCard(int id)
        {
            if (Cards.TryGetValue(id, out var c))
            {
                c.Quantity++;
            }
            else
            {
                Cards[id] = new OwnedCard { Id = id };
            }
        }

        public int RandomCard(int rarity)
        {
            var list = Catalogue.ByRarity(rarity);
            return list[Rnd.Next(list.Count)].Id;
        }

        // Rarity roll for packs and gachas: 60/25/10/4/1 percent.
        public int RollRarity(int minRarity)
        {
            int x = Rnd.Next(100);
            int r = x < 60 ? 1 : x < 85 ? 2 : x < 95 ? 3 : x < 99 ? 4 : 5;
            return Math.Max(r, minRarity);
        }

        // Applies a reward {type, quantity}: 1 coins, 2 gems, 3 runes, 6 player (quantity = card id).
        public void Give(int type, int quantity)
        {
            switch (type)
            {
                case 1: Coins += quantity; break;
                case 2: Gems += quantity; break;
                case 3: Runes += quantity; break;
                case 5: AddCard(RandomCard(1)); break;
                case 6: AddCard(quantity); break;
            }
        }

        public void Give(JsonNode reward)
        {
            Give((int)reward["type"], (int)reward["quantity"]);
        }

        public JsonObject CardJson(OwnedCard c)
        {
            bool linedUp = LineUps[ActiveLineUp - 1].Contains(c.Id);
            return new JsonObject
            {
                ["id"] = c.Id, ["level"] = c.Level, ["status"] = linedUp ? 1 : 0, ["shiny"] = c.Shiny ? 1 : 0,
                ["quantity"] = c.Quantity, ["skill"] = c.Skill,
            };
        }

        public JsonArray CollectionJson()
        {
            return new JsonArray(Cards.Values.Select(c => (JsonNode)CardJson(c)).ToArray());
        }

        public JsonArray MissionsJson()
        {
            var a = new JsonArray();
            for (int i = 0; i < 3; i++)
            {
                int goal = Catalogue.MissionGoal(MissionType[i]);
                a.Add(new JsonObject
                {
                    ["id"] = i + 1, ["level"] = 1, ["type"] = MissionType[i], ["quantity_required"] = goal,
                    ["quantity"] = Math.Min(MissionProgress[i], goal), ["reward"] = Catalogue.Reward(i == 2 ? 6 : 1, i == 2 ? 1201 : 100),
                    ["is_special"] = i == 2, ["first_time"] = false, ["collected"] = MissionCollected[i] ? 1 : 0,
                });
            }
            return a;
        }

        public JsonObject MissionsData()
        {
            return new JsonObject
            {
                ["status"] = 0, ["missions"] = FinalRewardCollected ? new JsonArray() : MissionsJson(), ["final_reward"] = Catalogue.Reward(1, FinalCoins()),
                ["next_day"] = 86400, ["next_replace"] = 0,
            };
        }

        // The client's rule: the final reward is the sum of the missions' coin rewards, plus their card.
        public int FinalCoins()
        {
            return MissionsJson().Where(m => (int)m["reward"]["type"] == 1).Sum(m => (int)m["reward"]["quantity"]);
        }

        public JsonArray AchievementsJson()
        {
            var a = new JsonArray();
            for (int i = 0; i < AchievementStatus.Length; i++)
            {
                int progress = new[] { TutorialDone ? 1 : 0, MatchesPlayed, MatchesWon, PacksOpened }[i];
                int goal = Catalogue.AchievementGoals[i];
                if (AchievementStatus[i] == 0 && progress >= goal)
                {
                    AchievementStatus[i] = 2;
                }
                a.Add(new JsonObject
                {
                    ["group"] = i + 1, ["title"] = Catalogue.AchievementTitles[i], ["progreso"] = Math.Min(progress, goal),
                    ["quantity"] = goal, ["status"] = AchievementStatus[i], ["descendiente"] = 0,
                    ["reward"] = new JsonArray(Catalogue.Reward(i % 2 == 0 ? 1 : 2, i % 2 == 0 ? 200 : 10)),
                });
            }
            return a;
        }

        public JsonObject GachaJson(GachaRun g)
        {
            return new JsonObject
            {
                ["id_gacha"] = g.Id, ["last_pick"] = g.LastPick, ["last_pick_experience"] = g.LastExp,
                ["tribes"] = new JsonArray(g.Tribes.Select(x => (JsonNode)x).ToArray()),
                ["picked"] = new JsonArray(g.Picked.Select(x => (JsonNode)x).ToArray()),
                ["prices"] = new JsonArray(g.Prices.Select(x => (JsonNode)x).ToArray()),
            };
        }

        public JsonObject TournamentJson()
        {
            return new JsonObject
            {
                ["status"] = TournamentStatus, ["id_fb_rivals"] = "", ["wins"] = TournamentWins,
                ["loses"] = TournamentLosses, ["maxWins"] = 3, ["maxLosses"] = 1,
                ["round"] = Math.Min(TournamentWins, 2), ["round_status"] = TournamentRoundStatus,
                ["lineup"] = new JsonArray(TournamentLineUp.Select(id => (JsonNode)new JsonObject { ["id"] = id, ["quantity"] = 1, ["shiny"] = 0 }).ToArray()),
            };
        }

        // The skills with this player's state: 2 equipped on a card, 3 cooling down after an unequip.
        public JsonArray SkillsJson()
        {
            var skills = Catalogue.Skills();
            foreach (JsonNode s in skills)
            {
                int id = (int)s["id"];
                var card = Cards.Values.FirstOrDefault(c => c.Skill == id);
                if (card != null)
                {
                    s["status"] = 2;
                    s["cardEquippedId"] = card.Id;
                }
                else if (SkillCooldowns.TryGetValue(id, out var end) && end > DateTime.UtcNow)
                {
                    s["status"] = 3;
                    s["timeLeft"] = (int)(end - DateTime.UtcNow).TotalSeconds;
                }
            }
            return skills;
        }

        public void CountMission(int type, int amount)
        {
            for (int i = 0; i < 3; i++)
            {
                if (MissionType[i] == type && !MissionCollected[i])
                {
                    MissionProgress[i] += amount;
                }
            }
        }
    }
}
