/*
 * The player's data as the server's login reply gives it: account, currencies, league and stars,
 * the collection with its three line-ups (plus the tournament one), packs, gacha, offers, skills,
 * tutorials, missions and the bot and tournament flags. Leagues run from 20 (lowest) to 1, and 0
 * is the legend league; each league holds DivisionData.GetNumStarsInLeague stars, a win with the
 * league full promotes with no stars, a loss with none demotes below league 15 to a league with
 * one star short of full.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class User
{
    public static User instance = new User();

    private const int LEGEND_LEAGUE = 0;
    private const int LOWEST_LEAGUE = 20;

    // ACCOUNT
    public int id;
    public string name = string.Empty;
    public string idFB = string.Empty;
    public string pais = string.Empty;
    public string deviceToken = string.Empty;
    public long registerDate;

    // CURRENCIES
    public int coins;
    public int gems;
    public int runes;
    public bool coinsLimitReached;
    public bool coinsLimitJustReached;

    // PROGRESS
    public int league = LOWEST_LEAGUE;
    public int maxLeague = LOWEST_LEAGUE;
    public int stars;
    public int legendRank;
    public int previousLegendRank;
    public long season_start;
    public long season_end;
    public long season_next;
    public string seasonReward = "0";
    private int previousLeague = LOWEST_LEAGUE;

    // CARDS
    public Dictionary<int, CardData> collection = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> lineUpCards = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> lineUpCards2 = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> lineUpCards3 = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> tournamentLineUpCards = new Dictionary<int, CardData>();
    public List<CardData> cartasBot = new List<CardData>();
    private List<int> newCards = new List<int>();
    private int lineUpActive = 1;
    private int franchise = (int)Team.Catay;

    // SKILLS
    public List<SkillData> skills = new List<SkillData>();

    // PACKS, GACHA, SHOP
    public int pendingPacks;
    public int pendingPacksPremium;
    public bool pendingGacha;
    public GachaProgressData pendingGachaData;
    public JSONNode offersData;
    private bool payer;

    // TOURNAMENT, TUTORIALS, MISSIONS, BOT
    public bool FreeTournament;
    public JSONNode tutorialsData;
    public bool tutorialFinished;
    public DailyRewardsManager dailyRewardsData;
    private int botMatches;

    /// <summary>
    /// Fills the account, currencies, progress and flags from the login (or reload) reply's Users
    /// node.
    /// </summary>
    public void Load(JSONNode data)
    {
        JSONNode user = data["user"];
        id = user["id"].AsInt;
        name = user["name"].Value;
        idFB = user["idFB"].Value;
        pais = user["pais"].Value;
        registerDate = (long)user["registerDate"].AsDouble;

        coins = user["coins"].AsInt;
        gems = user["gems"].AsInt;
        runes = user["runes"].AsInt;
        coinsLimitReached = user["coins_limit_reached"].AsInt == 1;
        coinsLimitJustReached = user["coins_limit_just_reached"].AsInt == 1;

        league = user["league"].AsInt;
        maxLeague = user["maxLeague"].AsInt;
        stars = user["stars"].AsInt;
        legendRank = user["legendRank"].AsInt;
        previousLegendRank = legendRank;
        previousLeague = league;
        season_start = (long)user["season_start"].AsDouble;
        season_end = (long)user["season_end"].AsDouble;
        season_next = (long)user["season_next"].AsDouble;
        seasonReward = user["seasonReward"].Value;

        pendingPacks = user["pendingPacks"].AsInt;
        pendingPacksPremium = user["pendingPacksPremium"].AsInt;
        franchise = user["franchise"].AsInt == 0 ? (int)Team.Catay : user["franchise"].AsInt;
        lineUpActive = user["lineup_active"].AsInt == 0 ? 1 : user["lineup_active"].AsInt;
        payer = user["isPayer"].AsInt == 1;
        FreeTournament = user["free_tournament"].AsInt == 1;
        botMatches = user["bot_matches"].AsInt;
        tutorialsData = user["tutorials"];
        tutorialFinished = user["tutorial_done"].AsInt == 1;
        offersData = user["offer"];

        pendingGacha = user["pending_gacha"] != null && user["pending_gacha"]["id_gacha"].AsInt != 0;
        pendingGachaData = pendingGacha ? new GachaProgressData(user["pending_gacha"]) : null;
    }

    /// <summary>
    /// Builds the collection, line-ups, skills and missions of the same reply; the card catalogue
    /// (CardRepository) and Config must be loaded first.
    /// </summary>
    public void LoadCards(JSONNode data)
    {
        JSONNode lineups = data["lineups"];
        collection = new Dictionary<int, CardData>();
        foreach (JSONNode node in data["collection"].Childs)
        {
            CardData card = new CardData(node);
            if (!collection.ContainsKey(card.Id))
            {
                collection.Add(card.Id, card);
            }
        }
        lineUpCards = LoadLineUp(lineups[0]);
        lineUpCards2 = LoadLineUp(lineups[1]);
        lineUpCards3 = LoadLineUp(lineups[2]);
        skills = SkillHelper.ParseSkills(data["skills"]);
        dailyRewardsData = new DailyRewardsManager(data["daily_rewards"]);
    }

    private Dictionary<int, CardData> LoadLineUp(JSONNode ids)
    {
        Dictionary<int, CardData> lineUp = new Dictionary<int, CardData>();
        foreach (JSONNode cardId in ids.Childs)
        {
            CardData card = GetCard(cardId.AsInt);
            if (card != null && !lineUp.ContainsKey(card.Id))
            {
                lineUp.Add(card.Id, card);
            }
        }
        return lineUp;
    }

    // ACCOUNT ------------------------------------------------------------
    public bool HasFacebook()
    {
        return !string.IsNullOrEmpty(idFB);
    }

    public bool isPayer()
    {
        return payer;
    }

    public void SetAsPayer()
    {
        payer = true;
    }

    // PROGRESS -----------------------------------------------------------
    /// <summary>
    /// A win adds a star; with the league already full it promotes one league (to 0, legend, from
    /// league 1) with no stars. The legend league has no stars.
    /// </summary>
    public void IncreaseStars()
    {
        if (league == LEGEND_LEAGUE)
        {
            return;
        }
        if (stars < DivisionData.GetNumStarsInLeague(league))
        {
            stars++;
            return;
        }
        previousLeague = league;
        league--;
        stars = 0;
        if (league < maxLeague)
        {
            maxLeague = league;
        }
    }

    /// <summary>
    /// A loss takes a star; with none left it demotes one league, to one star short of full,
    /// except from league 15 down and in the legend league, where nothing is lost (false).
    /// </summary>
    public bool ReduceStars()
    {
        if (league == LEGEND_LEAGUE)
        {
            return false;
        }
        if (stars > 0)
        {
            stars--;
            return true;
        }
        if (league >= 15)
        {
            return false;
        }
        previousLeague = league;
        league++;
        stars = DivisionData.GetNumStarsInLeague(league) - 1;
        return true;
    }

    public void ResetPreviousDivision()
    {
        previousLeague = league;
    }

    public bool HasSeasonReward()
    {
        return !string.IsNullOrEmpty(seasonReward) && seasonReward != "0";
    }

    // TOURNAMENT ---------------------------------------------------------
    public bool CanAccessTournament()
    {
        return league <= Config.tournamentMinLeague;
    }

    /// <summary>
    /// True right after the promotion that reached the tournament's minimum league.
    /// </summary>
    public bool JustAllowAccessTournaments()
    {
        return previousLeague > Config.tournamentMinLeague && CanAccessTournament();
    }

    // CARDS --------------------------------------------------------------
    public CardData GetCard(int cardId)
    {
        CardData card;
        collection.TryGetValue(cardId, out card);
        return card;
    }

    public bool hasCard(int cardId)
    {
        return collection.ContainsKey(cardId);
    }

    /// <summary>
    /// A card already owned gains one copy; a new one joins the collection at its catalogue level
    /// and is marked new.
    /// </summary>
    public void AddPlayer(int cardId, bool shiny)
    {
        CardData card = GetCard(cardId);
        if (card == null)
        {
            card = CardRepository.Instance.GetCardData(cardId);
            if (card == null)
            {
                return;
            }
            card.SetCounter(0);
            collection.Add(cardId, card);
            newCards.Add(cardId);
        }
        else
        {
            card.IncreaseCounter();
        }
        if (shiny)
        {
            card.SetAsShiny();
        }
        foreach (CardData owned in collection.Values)
        {
            owned.UpdateAsRewardCard();
        }
    }

    /// <summary>
    /// The owned card (and any line-up entry) takes the levelled copy's values, keeping every
    /// reference to it valid.
    /// </summary>
    public void LevelUpCardOfUser(CardData oldData, CardData newData)
    {
        oldData.CopyValues(newData);
        CardData owned = GetCard(newData.Id);
        if (owned != null && owned != oldData)
        {
            owned.CopyValues(newData);
        }
        foreach (CardData card in collection.Values)
        {
            card.UpdateAsRewardCard();
        }
    }

    public void AddExpToCardOfUser(int cardId, int exp)
    {
        CardData card = GetCard(cardId);
        if (card != null && !card.IsReward)
        {
            card.IncreaseCounter(exp);
        }
    }

    /// <summary>
    /// After selling the repeated cards every ordinary card keeps no spare copies.
    /// </summary>
    public void SetCardAsMinimalQuantity()
    {
        foreach (CardData card in collection.Values)
        {
            if (!card.IsReward)
            {
                card.SetCounter(0);
            }
        }
    }

    public int NoComunesCount()
    {
        int count = 0;
        foreach (CardData card in collection.Values)
        {
            if (card.Rarity > Constants.RarityCard.COMMON)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// True when an owned card sits on the bench of the active line-up.
    /// </summary>
    public bool HasLineableCard()
    {
        Dictionary<int, CardData> lineUp = GetActiveLineUp();
        foreach (int cardId in collection.Keys)
        {
            if (!lineUp.ContainsKey(cardId))
            {
                return true;
            }
        }
        return false;
    }

    public int GetLineUpActive()
    {
        return lineUpActive;
    }

    public Dictionary<int, CardData> GetActiveLineUp()
    {
        if (lineUpActive == 2)
        {
            return lineUpCards2;
        }
        if (lineUpActive == 3)
        {
            return lineUpCards3;
        }
        return lineUpCards;
    }

    public int GetFranchiseID()
    {
        return franchise;
    }

    public bool IsNewCard(int cardId)
    {
        return newCards.Contains(cardId);
    }

    public void RemoveNewCard(int cardId)
    {
        newCards.Remove(cardId);
    }

    public void DeleteNewCards()
    {
        newCards.Clear();
    }

    /// <summary>
    /// Owned cards that the easy bot also plays get back the edges of their level, in case the
    /// bot's rerolled values reached them.
    /// </summary>
    public void ChangeValuesIfBotCard()
    {
        CardRepository repository = CardRepository.Instance;
        foreach (CardData card in collection.Values)
        {
            if (!repository.botLineUp.ContainsKey(card.Id))
            {
                continue;
            }
            CardData fresh = new CardData();
            fresh.CopyValues(repository.cards[card.Id]);
            // the catalogue's record keeps the edges as loaded, whatever the reroll did to the entry
            fresh.SetAttackValues(fresh.rawData["top"].AsInt, fresh.rawData["bottom"].AsInt, fresh.rawData["left"].AsInt, fresh.rawData["right"].AsInt);
            fresh.level = card.level;
            fresh.SetPowerValuesFromLevel();
            card.SetAttackValues(fresh.Top, fresh.Bottom, fresh.Left, fresh.Right);
        }
    }

    // SKILLS -------------------------------------------------------------
    public SkillData GetSkillData(int skillId)
    {
        return skills.Find(skill => skill.id == skillId);
    }

    /// <summary>
    /// A skill can be lined up when a card of the active line-up without a skill has reached its
    /// minimum level; with null, whether any available skill can.
    /// </summary>
    public bool HasLineableSkill(SkillData skill)
    {
        if (skill == null)
        {
            foreach (SkillData available in skills)
            {
                if (available.status == SkillStatus.Available && HasLineableSkill(available))
                {
                    return true;
                }
            }
            return false;
        }
        foreach (CardData card in GetActiveLineUp().Values)
        {
            if (card.skill == 0 && card.level >= skill.lvlmin)
            {
                return true;
            }
        }
        return false;
    }

    // TUTORIAL AND BOT ---------------------------------------------------
    public void SetHasTutorialFinish()
    {
        tutorialFinished = true;
        PlayerPrefs.SetInt("Tutorial", 1);
    }

    public bool ShouldPlayAgainstBot()
    {
        return botMatches > 0;
    }

    public void FinishMatchAgainstBot()
    {
        if (botMatches > 0)
        {
            botMatches--;
        }
    }
}
