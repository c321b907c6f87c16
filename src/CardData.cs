/*
 * Builds one card record from a server JSON node: either a full catalogue entry or a player's copy
 * completed from the catalogue. It tracks the card's level, copies owned, upgrade cost and four
 * edge values. The edges gain one point per level, cycling top, right, bottom, left from a side
 * chosen by the card's only team. SetPowerValuesFromLevel replays that cycle and LevelUp applies
 * its next step. Reward cards measure progress by the team cards the user holds above their level,
 * not by copies owned. Every constructed instance is appended to the user's cartasBot list.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
public class CardData {
    //VARIABLES
    public int priceToUpgrade = 100;
    private int id;
    private string name;
    /// <summary>
    /// Team ids parsed from the comma-separated "team" field; one entry makes a single-tribe card,
    /// more make a multi-tribe card whose initialSide stays 0.
    /// </summary>
    private List<int> teams = new List<int>();
    public string surname;
    private int position;
    private int rarity;
    private bool shiny;
    private int top;
    private int bottom;
    private int left;
    private int right;
    public int counter;
    public int level;
    public int neededToUpgrade;
    private bool serverImage;
    public bool isLinedUp;
    public bool isReward;
    /// <summary>
    /// Side that gains the first level-up point: 1 top, 2 right, 3 bottom, 4 left, as
    /// SetPowerValuesFromLevel reads it.
    /// </summary>
    public int initialSide;
    public string description;
    /// <summary>
    /// Node the card was built from; CopyValues shares this reference, so SetSkill and RemoveSkill
    /// write into the node every copy points at.
    /// </summary>
    public JSONNode rawData;
    public int skill;

    public bool tutorial_bot;

    //CONSTRUCTOR
    public CardData(JSONNode node) {
        // A level_start of 1 or more marks a full catalogue record read field by field. Anything
        // else is a player's card completed from CardRepository, so that id must already be loaded
        // or CopyValues fails on the null result.
        this.rawData = node;
        if (node["level_start"].AsInt >= 1) {
            this.id = node["id"].AsInt;
            this.name = node["name"];
            this.rarity = node["rarity"].AsInt;
            this.top = 0;
            this.bottom = 0;
            this.left = 0;
            this.right = 0;

            this.top = node["top"].AsInt;
            this.bottom = node["bottom"].AsInt;
            this.left = node["left"].AsInt;
            this.right = node["right"].AsInt;

            this.tutorial_bot = node["tutorial_bot"].AsInt == 1;

            this.serverImage = node["image_server"].AsInt == 0 ? false : true;
            this.position = node["position"].AsInt;
            this.shiny = node["shiny"].AsInt == 0 ? false : true;
            this.surname = node["nickname"];
            this.description = node["description"];
            int.TryParse(node["skill"], out this.skill);


            if (node["status"].AsInt != 0) {
                this.isLinedUp = true;
            }
            string teams = node["team"];
            // Each comma-separated piece must be an integer, since int.Parse throws otherwise;
            // "2,3" gives two teams and no starting side.
            string[] teamsSplit = teams.Split(',');
            foreach (string t in teamsSplit) {
                this.teams.Add(int.Parse(t));
            }
            if (this.teams.Count == 1) {
                switch (this.Teams[0]) {
                    case (int)Team.Catay:
                        initialSide = 3;
                        break;
                    case (int)Team.Imperium:
                        initialSide = 4;
                        break;
                    case (int)Team.Nortens:
                        initialSide = 1;
                        break;
                    case (int)Team.Nubis:
                        initialSide = 2;
                        break;
                    default:
                        throw new System.Exception("ERROR: El equipo " + this.Teams[0] + " no existe.");
                }
            }
            this.isReward = this.rarity >= 5 && this.teams.Count == 1;
            this.level = node["level"].AsInt;

            // Level falls back to the "nivel" field and then to 1, so a catalogue card never ends
            // at level 0.
            if (this.level == 0) {
                this.level = node["nivel"].AsInt;
            }

            if (this.level == 0) {
                this.level = 1;
            }
        }
        else {
            SeekCardInfo(node);
            // Skill is read from this node after the catalogue copy, so the player's value
            // replaces the catalogue one.
            int.TryParse(node["skill"], out this.skill);
        }


        User.instance.cartasBot.Add(this);

    }

    public CardData() {
        teams = new List<int>();
    }

    /// <summary>
    /// Copies every field except tutorial_bot; the team list is duplicated so later edits don't
    /// reach the source, while rawData stays shared.
    /// </summary>
    public void CopyValues(CardData other) {

        this.id = other.id;
        this.name = other.name;
        this.position = other.position;
        this.rarity = other.rarity;
        this.shiny = other.shiny;
        this.top = other.top;
        this.bottom = other.bottom;
        this.left = other.left;
        this.right = other.right;
        this.counter = other.counter;
        this.level = other.level;
        this.neededToUpgrade = other.neededToUpgrade;
        this.serverImage = other.serverImage;
        this.isLinedUp = other.isLinedUp;
        this.isReward = other.isReward;
        this.priceToUpgrade = other.priceToUpgrade;
        this.initialSide = other.initialSide;
        this.description = other.description;
        this.surname = other.surname;
        this.teams = new List<int>(other.teams);
        this.rawData = other.rawData;
        this.skill = other.skill;
        
    }

    public static CardData Init(JSONNode node) {
        return new CardData(node);
    }
    /// <summary>
    /// Keeps the field and rawData in step; copies sharing rawData see the node change but not the
    /// field.
    /// </summary>
    public void SetSkill(int idSkill) {
        this.skill = idSkill;
        this.rawData["skill"] = idSkill.ToString();
    }
    public void RemoveSkill() {
        this.skill = 0;
        this.rawData["skill"] = "0";
    }


    // FUNCIONES ----------------------------------------------------------
    public bool IsOwned() {
        // Owned means present in the collection or in the active lineup: lineups 2 and 3 use their
        // own dictionaries, any other value uses lineUpCards.
        Dictionary<int, CardData> activeLineUp = User.instance.lineUpCards;
        if (User.instance.GetLineUpActive() == 2) {
            activeLineUp = User.instance.lineUpCards2;
        }
        else if (User.instance.GetLineUpActive() == 3) {
            activeLineUp = User.instance.lineUpCards3;
        }
        return User.instance.collection.ContainsKey(this.id) || activeLineUp.ContainsKey(this.id);
    }

    /// <summary>
    /// Takes the catalogue copy, then overrides level, lineup status, shininess and quantity from
    /// the player's node before edges, price and needed experience are worked out for that level.
    /// </summary>
    private void SeekCardInfo(JSONNode node) {
        CardData data = CardRepository.Instance.GetCardData(node["id"].AsInt);
        this.CopyValues(data);
        this.level = node["level"].AsInt;
        this.isLinedUp = node["status"].AsInt == 0 ? false : true;


        shiny = node["shiny"].AsInt == 0 ? false : true;
        this.counter = node["quantity"].AsInt;
        SetPowerValuesFromLevel();
        this.priceToUpgrade = Config.GetPriceOfCard(this.rarity, this.level);
        this.neededToUpgrade = Config.GetNeededExpOfCard(this.rarity, this.level);
        if (isReward) {
            UpdateAsRewardCard();
        }
    }

    /// <summary>
    /// neededToUpgrade counts the catalogue's non-reward single-team cards of this team. counter
    /// counts those the user holds above this card's level, or at level 1 or more when this card is
    /// level 1. Example: a level 2 reward whose team has 12 such cards, 5 held at level 3 or more,
    /// shows 5 of 12.
    /// </summary>
    public void UpdateAsRewardCard() {
        if (!isReward) {
            return;
        }
        int counter = 0;
        int neededToUpgrade = 0;

        foreach (KeyValuePair<int, CardData> card in CardRepository.Instance.cards) {
            if (!card.Value.isReward && card.Value.Teams.Count == 1 && card.Value.Teams[0] == this.Teams[0]) {
                neededToUpgrade++;
                if ((User.instance.collection.ContainsKey(card.Key) && User.instance.collection[card.Key].level > this.level) || (User.instance.collection.ContainsKey(card.Key) && this.level == 1 && User.instance.collection[card.Key].level >= this.level)) {
                    counter++;
                }
            }
        }

        this.counter = counter;
        this.neededToUpgrade = neededToUpgrade;

        // A level 0 reward isn't owned yet; once every team card qualifies, a level 1 copy with
        // its own progress is added to the collection.
        if (this.level == 0) {
            if (this.counter == this.neededToUpgrade && !User.instance.collection.ContainsKey(this.id)) {
                CardData newData = new CardData();
                newData.CopyValues(this);
                newData.level = 1;
                newData.UpdateAsRewardCard();
                User.instance.collection.Add(this.id, newData);
            }
        }
    }

    //GETTERS
    public int Id {
        get { return id; }
        set { id = value; }
    }

    public void setId(int newId) {
        id = newId;
    }

    public string Name {
        get { return this.name; }
    }

    public Team Team {
        get { return (Team)this.teams[0]; }
    }

    public List<int> Teams {
        get {
            return this.teams;
        }
    }

    public string TeamName {
        get { return string.Empty; }
    }

    public string PositionString {
        get {
            switch (this.position) {
                case 1:
                    return "G";
                case 2:
                    return "D";
                case 3:
                    return "M";
                case 4:
                    return "F";
                default:
                    return "N/A";
            }
        }
    }

    public int Position {
        get { return this.position; }
    }

    public bool IsReward {
        get { return this.isReward; }
    }

    public string Description {
        get {
            return this.description;
        }
    }

    public int Rarity {
        get { return this.rarity; }
    }

    public bool Shiny {
        get { return this.shiny; }
    }

    public int Top {
        get { return this.top; }
    }

    public int Bottom {
        get { return this.bottom; }
    }

    public int Left {
        get { return this.left; }
    }

    public int Right {
        get { return this.right; }
    }

    public bool ServerImage {
        get { return this.serverImage; }
    }

    public int Counter {
        get { return this.counter; }
        set { this.counter = value; }
    }

    public int Power {
        get {
            return top + bottom + left + right;
        }
    }

    public void SetIsReward(bool f) {
        this.isReward = f;
    }

    public void SetCounter(int cont) {
        this.counter = cont;
    }

    public void SetAsShiny() {
        this.shiny = true;
    }

    public void IncreaseCounter() {
        this.counter++;
    }

    public void IncreaseCounter(int amount) {
        this.counter += amount;
    }

    public void ReduceCounter() {
        this.counter--;
    }

    /// <summary>
    /// Counter drops by the old requirement before the requirement is recomputed for the new level,
    /// so surplus carries over: 7 copies with 5 needed leave 2. Reward cards then get team progress
    /// instead.
    /// </summary>
    public void LevelUp() {

        this.level = this.level + 1;
        this.counter = this.counter - this.neededToUpgrade;
        this.neededToUpgrade = Config.GetNeededExpOfCard(this);
        this.priceToUpgrade = Config.GetPriceOfCard(this);


        // (initialSide + newLevel - 2) mod 4 picks the side SetPowerValuesFromLevel adds for that
        // level: initialSide 3 reaching level 2 gives 3, bottom; reaching level 3 gives 0, left.
        switch ((this.initialSide + this.level - 2) % 4) {
            case 1:
                this.top += 1;
                break;
            case 2:
                this.right += 1;
                break;
            case 3:
                this.bottom += 1;
                break;
            case 0:
                this.left += 1;
                break;
            default:
                Debug.LogError("ERROR: Algo ha ido mal en (CardData).LevelUp()");
                break;
        }
        this.UpdateAsRewardCard();
    }

    /// <summary>
    /// Adds one point per level above 1 onto the current edges rather than resetting them; level 4
    /// with initialSide 2 adds right, bottom, left. An initialSide of 0 (several teams) starts at
    /// left, as LevelUp's cycle does.
    /// </summary>
    public void SetPowerValuesFromLevel() {

        int upSide = this.initialSide == 0 ? 4 : this.initialSide;
        for (int i = this.level; i > 1; i--) {
            switch (upSide) {
                case 1:
                    this.top += 1;
                    upSide = 2;
                    break;
                case 2:
                    this.right += 1;
                    upSide = 3;
                    break;
                case 3:
                    this.bottom += 1;
                    upSide = 4;
                    break;
                case 4:
                    this.left += 1;
                    upSide = 1;
                    break;
            }
        }
    }

    public void SetAttackValues(int top, int bot, int left, int right) {
        this.top = top;
        this.bottom = bot;
        this.left = left;
        this.right = right;

    }

    /// <summary>
    /// Only tutorial bot cards are rerolled. Unity's integer Random.Range excludes the maximum, so
    /// edges become 1–2 before the first finished match (a missing key reads as 0). They become 1–3
    /// for later counts below 7 other than 3. At exactly 3, or from 7 on, they become 1–3 only
    /// while NoComunesCount is under 6; otherwise they stay as loaded.
    /// </summary>
    public void CheckBotValues() {
        if (this.tutorial_bot) {
            if (PlayerPrefs.GetInt("partidasTerminadas") != 3 && PlayerPrefs.GetInt("partidasTerminadas") < 7) {
                int maxRandVal = 3;
                if (!PlayerPrefs.HasKey("partidasTerminadas") || PlayerPrefs.GetInt("partidasTerminadas") < 1) {
                    maxRandVal = 3;
                }
                else if (PlayerPrefs.GetInt("partidasTerminadas") < 7) {
                    maxRandVal = 4;
                }

                this.top = UnityEngine.Random.Range(1, maxRandVal);
                this.bottom = UnityEngine.Random.Range(1, maxRandVal);
                this.left = UnityEngine.Random.Range(1, maxRandVal);
                this.right = UnityEngine.Random.Range(1, maxRandVal);
            }
            else if (User.instance.NoComunesCount() < 6) {
                int maxRandVal = 4;
                this.top = UnityEngine.Random.Range(1, maxRandVal);
                this.bottom = UnityEngine.Random.Range(1, maxRandVal);
                this.left = UnityEngine.Random.Range(1, maxRandVal);
                this.right = UnityEngine.Random.Range(1, maxRandVal);
            }
        }
    }
}
