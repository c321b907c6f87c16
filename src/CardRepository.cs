/*
 * Catalogue of every card definition, keyed by id and grouped by rarity, shared as a lazily
 * created single instance. Init must run before lookups. It builds each CardData from the server
 * JSON, keeps the first record per id and notes tutorial bot cards. It counts cards not of rarity
 * 5, then sorts each rarity list. GetCardData hands out levelled copies rather than stored
 * entries, which CardData's constructor uses for player cards.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Repositorio para gestionar los datos del JSON de cartas
/// </summary>
public class CardRepository {

    private const int VALUE_ACTIVE = 1;
    public const int MYTHICAL_RARITY = 5;

    private static CardRepository instance;

    private System.Random rnd;
    public Dictionary<int, CardData> cards;
    private Dictionary<int, List<CardData>> collectionByRarity;

    public Dictionary<int, CardData> botLineUp;

    /// <summary>
    /// Counts cards whose rarity isn't 5; returned by CollectionWithoutSpecialCards.
    /// </summary>
    private int totalCardsWithoutLegends;

    public CardRepository() {
        botLineUp = new Dictionary<int, CardData>();
        this.cards = new Dictionary<int, CardData>();
        this.rnd = new System.Random();
        this.collectionByRarity = new Dictionary<int, List<CardData>>();
        this.totalCardsWithoutLegends = 0;
    }

    /// <summary>
    /// Created on first access and kept for the rest of the run.
    /// </summary>
    public static CardRepository Instance {
        get {
            if (instance == null) {
                instance = new CardRepository();
            }
            return instance;
        }
    }

    public void Init(JSONNode data) {

        foreach (JSONNode node in data.Childs) {
             if (node["id"] == null) {
                continue;
            }

             this.AddJsonCard(node);
			if (node["tutorial_bot"].AsInt == 1 && !botLineUp.ContainsKey(node["id"].AsInt)) {
				botLineUp.Add(node["id"].AsInt, this.cards [node["id"].AsInt]);
            	}
			}
			// Rarity is equal inside each list, so the order is power descending, then name
			// ascending: powers 12, 10, 10 named Bo and Al give 12, Al, Bo. Rarities 1 to 5 must
			// each have a list, since the indexer throws for a missing key.
			for (int i = 1; i <= 5; i++) {
				this.collectionByRarity [i] = this.collectionByRarity [i]
				                               .OrderByDescending(x => x.Rarity)
				                               .ThenByDescending(x => x.Power)
				                               .ThenBy(x => x.Name)
				                               .ToList ();
			}
		}

		private void AddJsonCard(JSONNode node) {
			int key;

			// A repeated id keeps the first record.
			if (this.cards.ContainsKey (node ["id"].AsInt)) {
				return;
			}
			key = int.Parse (node ["id"].Value);
			int rarity = int.Parse (node ["rarity"].Value);
			CardData cardData = CardData.Init (node);
			this.cards.Add (key, cardData);

        this.AssignToList(cardData, rarity);
			if (rarity != MYTHICAL_RARITY) {
				this.totalCardsWithoutLegends++;
			}
    }

		public Dictionary<int, CardData> GetbotLineUp() {
			return botLineUp;
		}

		/// <summary>
		/// Joins bot ids with commas and cuts the leading one: ids 4 and 9 give "4,9", none gives "".
		/// </summary>
		public string GetBotLineUpAsString() {
			string ids = string.Empty;
        
			foreach (int id in botLineUp.Keys) {
				ids = ids + "," + id;
			}
			return ids.TrimStart(',');
		}

		private void AssignToList(CardData cardData, int rarity) {
			if (!this.collectionByRarity.ContainsKey (rarity)) {
				this.collectionByRarity.Add (rarity, new List<CardData> ());
			}
			this.collectionByRarity [rarity].Add (cardData);
	}

    /// <summary>
    /// Returns the stored list itself, or null for a rarity with no cards.
    /// </summary>
    public List<CardData> GetList(int rarity) {
			if (!this.collectionByRarity.ContainsKey(rarity)) {
            return null;
        }
        return this.collectionByRarity[rarity];
    }

    /// <summary>
    /// A fresh copy each call, so callers may change it; edges are raised for its level and the
    /// next upgrade priced. Null for an unknown id.
    /// </summary>
    public CardData GetCardData(int id) {
			if (this.cards.ContainsKey(id)) {
            CardData cardData = new CardData();
            cardData.CopyValues(this.cards[id]);
                cardData.SetPowerValuesFromLevel();
                cardData.priceToUpgrade = Config.GetPriceOfCard(cardData);
            cardData.neededToUpgrade = Config.GetNeededExpOfCard(cardData);
            return cardData;
        }
        return null;
    }

    public List<string> GetPlayerNamesByRarity(int rarity) {
        List<string> list = new List<string>();
			for (int i = 0; i < this.collectionByRarity[rarity].Count; i++) {
				list.Add(this.collectionByRarity[rarity][i].Name);
			}
			return list;
	}

    /// <summary>
    /// New list, but the CardData objects are shared with the catalogue.
    /// </summary>
    public List<CardData> GetPlayerByRarity(int rarity) {
        List<CardData> list = new List<CardData>();
			for (int i = 0; i < this.collectionByRarity[rarity].Count; i++) {
				list.Add(this.collectionByRarity[rarity][i]);
			}
			return list;
	}

    /// <summary>
    /// Uniform pick; the rarity must have a non-empty list.
    /// </summary>
    public CardData GetRandomCardByRarity(int rarity) {
        List<CardData> list = this.GetList(rarity);
			int index = this.rnd.Next(list.Count);
			return list[index];
    }

    public int GetCardRarity(int cardId) {
        CardData cardData = this.GetCardData(cardId);
        return cardData.Rarity;
    }

    public int CollectionWithoutSpecialCards() {
        return this.totalCardsWithoutLegends;
    }
}
