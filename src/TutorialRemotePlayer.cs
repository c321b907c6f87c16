/*
 * Tutorial opponent. It sets a fixed identity and builds a TutorialBotAI in tutorial mode. Each
 * PlayCard draws one card, lets the AI choose a cell for that single card and plays it on the
 * board. Its lineup is a copy of the bot lineup, and cards are taken in the dictionary's
 * enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialRemotePlayer : RemotePlayer
{
    protected TutorialBotAI ai;

    public override void StartBot()
    {
        base.StartBot();
        this.SetUserID("0");
        this.SetUsername("John Doe");
        this.SetDivision(20);

        var tok = Instantiate(BoardManager.instance.tokenPrefabs[0]).GetComponent<PlayerToken>();

        this.ai = new TutorialBotAI(tok);
        ai.SetAsTutorialMode();



    }

    public override void PlayCard()
    {
        GameObject newCard = Instantiate(cardPrefab);
        newCard.GetComponent<IngameCardController>().Init(this, this.DrawCard());


        CardUI card = newCard.GetComponent<IngameCardController>().card;

        CardData cd = null;

        Cell cell = null;


        // The hand list holds only this card, matching the AI's tutorial rule of exactly one card.
        ai.ChoosePlay(new List<CardUI>() { card }, out cd, out cell);

        card.transform.SetParent(gameObject.transform);

        gameManager.GetBoardManager().PlayCard(card, cell);
    }

    public override void LoadLineUp()
    {
        this.remainingLineUpCards = new Dictionary<int, CardData>(CardRepository.Instance.GetbotLineUp());
    }


    protected override CardData GetRandomCard()
    {
        foreach(CardData cd in remainingLineUpCards.Values)
        {
            return cd;
        }

        return null;
    }

    protected override float GetWaitingTime()
    {
        return 1f;
    }
}
