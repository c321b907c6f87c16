using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// "Root" contener of cards
/// </summary>
public class Player : MonoBehaviour
{
    public const int MAX_DIVISION = 20;
    public int score = 0;
    protected BotAI botAI;
    protected Dictionary<int, CardData> remainingLineUpCards;

    public int afkPlayCounter;

    private int teamID;
    private int division;
    private string username;
    private string facebookID;
    private string userID;

    protected void Awake(){  
    }

    void Start()
    {
        PlayerToken token = Instantiate( BoardManager.instance.tokenPrefabs[0]).GetComponent<PlayerToken>();
        botAI = new BotAI(token);

		LoadLineUp ();
    }

    /// <summary>
    /// Destroy the ui of a card on the hand.
    /// </summary>
    /// <param name="c"></param>
    public virtual void DestroyCard(CardUI c)
    {
        GameObject.Destroy(c.ingameController.gameObject);
    }

    /// <summary>
    /// Sum the points of the game.
    /// </summary>
    /// <param name="x">When the player han and effect over one card,sum the equivalent to one card</param>
    /// <returns></returns>
    public int scorePoint(int x=1)
    {
        score = score + x;
        return score;
    }

    /// <summary>
    /// Return the punctuation of this game of the player.
    /// </summary>
    /// <returns>The Score</returns>
    public int getScore()
    {
        return score;
    }

    public void DoStart()
    {
        Start();
    }

    /// <summary>
    /// Draws a random card and removes it from the remaining line-up.
    /// </summary>
    /// <returns>The drawn card.</returns>
    public virtual CardData DrawCard()
    {
        CardData cardData = GetRandomCard();
        if (cardData == null) { return null; }
        remainingLineUpCards.Remove(cardData.Id);
        return cardData;
    }

    /// <summary>
    /// Returns true if there's nothing to draw
    /// </summary>
    public virtual bool IsHandEmpty()
    {
        return remainingLineUpCards.Count <= 0;
    }

    protected virtual CardData GetRandomCard()
    {
        if (remainingLineUpCards.Count <= 0) { return null; }
        List<CardData> remainingCards = remainingLineUpCards.Values.ToList();
        int totalCards = remainingLineUpCards.Count;
        return remainingCards[UnityEngine.Random.Range(0, totalCards)];
    }

    public virtual void LoadLineUp()
    { 
    }

    public virtual void PlayAFK()
    {

    }

    public int GetTeamID()
    {
        return teamID;
    }

    public void SetTeamID(int newTeamID)
    {
        teamID = newTeamID;
    }

    public int GetDivision()
    {
        if (division > MAX_DIVISION)
        {
            return MAX_DIVISION;
        }
        return division;
    }

    public void SetDivision(int newDivision)
    {
        division = newDivision;
    }

    public string GetUsername()
    {
        if (username == null)
        {
            return string.Empty;
        }
        return username;
    }

    public void SetUsername(string newUsername)
    {
        username = newUsername;
    }

    public string GetFacebookID()
    {
        if (facebookID == null)
        {
            return string.Empty;
        }
        return facebookID;
    }

    public void SetFacebookID(string id)
    {
        facebookID = id;
    }

    public void SetUserID(string newUserID)
    {
        userID = newUserID;
    }

    public string GetUserID()
    {
        return userID;

    }

    public bool IsBot()
    {
        return (userID == "0");
    }
}
