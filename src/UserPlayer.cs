/*
 * Handles the local user's side of a match: it picks the starting card set and plays for the user
 * while they are away. Tournament matches use the tournament lineup. Otherwise the active lineup
 * slot (1 to 3) is copied, and in the tutorial the cards are cloned with their skill set to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserPlayer : Player
{
	public HandManager							hand;

	public override void DestroyCard(CardUI c)
	{
		hand.DestroyCard(c);
	}

	public override void LoadLineUp()
	{
		// Each branch builds a new dictionary, but the CardData objects in it are shared with
		// User; only the tutorial branch clones them.
		if(!hand.gameManager.IsTutorial() && PhotonManager.isTournamentMatch)
			remainingLineUpCards = new Dictionary<int, CardData>(User.instance.tournamentLineUpCards);
		else if (hand.gameManager.IsTutorial())
		{
			// A slot value other than 1, 2 or 3 leaves remainingLineUpCards as it was.
			if (User.instance.GetLineUpActive() == 1)
			{
				remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards);
			}
			else if (User.instance.GetLineUpActive() == 2)
			{
				remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards2);
			}
			else if (User.instance.GetLineUpActive() == 3)
			{
				remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards3);
			}

			CloneAndRemoveSkills();
		}
		else
		{
			if (User.instance.GetLineUpActive() == 1)
			{
				remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards);
			}
			else if (User.instance.GetLineUpActive() == 2)
			{
				remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards2);
			}
			else if (User.instance.GetLineUpActive() == 3)
			{
				remainingLineUpCards = new Dictionary<int, CardData>(User.instance.lineUpCards3);
			}
		}
	}

	private void CloneAndRemoveSkills()
	{
		Dictionary<int, CardData> cards = new Dictionary<int, CardData>();
		CardData cardData;
		foreach (CardData card in remainingLineUpCards.Values)
		{
			// Setting the skill on a copy leaves the user's own card unchanged.
			cardData = new CardData();
			cardData.CopyValues(card);
			cardData.SetSkill(0);
			cards.Add(card.Id, cardData);
		}
		
		remainingLineUpCards = cards;
	}

	public override void PlayAFK()
	{
		afkPlayCounter++;
		// The first maxAfkTurns calls each play a random hand card where the bot AI picks; after
		// that the turn is ended instead. With a maximum of 3, the fourth call ends the turn.
		if (afkPlayCounter <= GameManager.maxAfkTurns)
		{
			CardUI card = hand.GetRandomCard().card;
			hand.gameManager.GetBoardManager().PlayCard(card, botAI.choosePlayForUser(card));
		}
		else
		{
			hand.gameManager.EndTurn();
		}
	}

	protected override CardData GetRandomCard()
	{
		if (GameManager.instance.IsTutorial())
		{
			// The tutorial returns the first card in dictionary order rather than a random one, or
			// null when the dictionary is empty.
			foreach (var card in remainingLineUpCards.Values)
			{
				return card;
			}

			return null;
		}
		else
		{
			return base.GetRandomCard();
		}
	}
}
