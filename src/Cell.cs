/*
 * Represents one board square: it holds the placed token, its row and column, a blocked flag and a
 * tribe bonus, and draws the selection glow and the bonus frame. A cell is available only when it
 * holds no token and is not blocked. Pointer handlers show or hide the card of the token placed on
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class Cell : MonoBehaviour
{
    [HideInInspector]
    public Image cellBackground;
    public SpriteRenderer marcoGlowSprite;
    public GameObject marcoBonus;
    public TextMeshPro txBonus;
    
    /// <summary>
    /// The token placed on this cell, or null when empty; BotAI also places a simulation token here
    /// temporarily.
    /// </summary>
    private PlayerToken token;
    public int row;
    public int column;

    //Bonus
    private int bonus;
    /// <summary>
    /// Team value whose cards receive this cell's bonus.
    /// </summary>
    public int tribuBonificada;
    private bool blocked; //para las casillas bloqueadas

    public Color userColor;
    public Color rivalColor;
    public Sprite arcoNortens;
    public Sprite marcoCatay;
    public Sprite marcoImperium;
    public Sprite marcoNubis;
    public Sprite marcoVesta;
    public Sprite marcoTuto;
    public Light pointLight;

    public Sprite nubisMarcoBonus;
    public Sprite NorthMarcoBonus;
    public Sprite ImperiumMarcoBonus;
    public Sprite CatayMarcoBonus;

    public Sprite nubisBonus;
    public Sprite NorthBonus;
    public Sprite ImperiumBonus;
    public Sprite CatayBonus;

    // Use this for initialization
    void Start()
    {
        // The glow starts hidden.
        cellBackground = GetComponent<Image>();

        SetUnselected();

        if (marcoBonus != null)
        {
            marcoBonus.SetActive(false);
        }
        
    }

    /// <summary>
    /// Highlights this cell, first turning off the frames of every other cell through BoardManager.
    /// </summary>
    public void SetSelected(CardData cd = null)
    {
        BoardManager.instance.DesactivaMarcosCeldas();
        marcoGlowSprite.gameObject.SetActive(true);

        // With no card the tutorial frame is used.
        if (cd == null)
        {
            marcoGlowSprite.sprite = marcoTuto;
            marcoGlowSprite.color = rivalColor;
        }
        else
        {

            // Cards with more than one team use the Vesta frame regardless of their Team.
            if (cd.Teams.Count > 1)
            {
                marcoGlowSprite.sprite = marcoVesta;
            }
            else
            {
                if (cd.Team == Team.Catay)
                    marcoGlowSprite.sprite = marcoCatay;
                if (cd.Team == Team.Nortens)
                    marcoGlowSprite.sprite = arcoNortens;
                if (cd.Team == Team.Nubis)
                    marcoGlowSprite.sprite = marcoNubis;
                if (cd.Team == Team.Imperium)
                    marcoGlowSprite.sprite = marcoImperium;
            }
        }
        // Color depends on occupancy, so an occupied cell gets rivalColor and an empty one
        // userColor, overriding the earlier color choice.
        if (getPlayerToken() != null)
        {
            marcoGlowSprite.color = rivalColor;
        }
        else
        {
            marcoGlowSprite.color = userColor;
        }

    }
    public void DesactivarMarcos()
    {
        marcoGlowSprite.gameObject.SetActive(false);
    }

    public void SetUnselected()
    {
        marcoGlowSprite.gameObject.SetActive(false);
    }


    public void setPlayerToken(PlayerToken p)
    {
        token = p;
    }

    public PlayerToken getPlayerToken()
    {
        return token;
    }

    /// <summary>
    /// Both conditions are required; a blocked empty cell is not available.
    /// </summary>
    public bool IsAvailable()
    {
        return token == null && !blocked;
    }

    /// <summary>
    /// Only occupied cells react, showing the token's card relative to this cell's GameObject.
    /// </summary>
    public void OnPointerDown()
    {
        if (token != null)
        {
            getPlayerToken().ShowCard(gameObject);
        }
    }

    public void OnPointerUp()
    {
        if (token != null)
        {   
            token.HideCard();
        }

    }

    /// <summary>
    /// Converts the RectTransform's local rect center into world space.
    /// </summary>
    public Vector3 GetWorldPosition()
    {
        RectTransform rt = GetComponent<RectTransform>();
        return rt.TransformPoint(rt.rect.center);
    }

    //Bonificaciones

    public void SetBlocked(bool _blocked = true)
    {
        blocked = _blocked;
    }

    /// <summary>
    /// Also updates the label: 3 shows "+3", -2 shows "-2", and 0 shows "0".
    /// </summary>
    public void SetBonus(int newBonus)
    {
        bonus = newBonus;
        txBonus.text = (bonus > 0 ? "+" : string.Empty) + bonus.ToString();
    }
    /// <summary>
    /// Stores the tribe and, for the four known teams, swaps the sprites of the BackSpand and
    /// Background children of the bonus frame.
    /// </summary>
    public void SetTribuBonificada(int tribe)
    {
        tribuBonificada = tribe;

        // Other tribe values are stored without changing the sprites.
        switch (tribe)
        {
            case (int)Team.Catay:marcoBonus.transform.Find("BackSpand").GetComponent<Image>().sprite = CatayMarcoBonus;
                marcoBonus.transform.Find("Background").GetComponent<Image>().sprite = CatayBonus;
                break;
            case (int)Team.Imperium:
                marcoBonus.transform.Find("BackSpand").GetComponent<Image>().sprite = ImperiumMarcoBonus;
                marcoBonus.transform.Find("Background").GetComponent<Image>().sprite = ImperiumBonus;
                break;
            case (int)Team.Nortens:
                marcoBonus.transform.Find("BackSpand").GetComponent<Image>().sprite = NorthMarcoBonus;
                marcoBonus.transform.Find("Background").GetComponent<Image>().sprite = NorthBonus;
                break;
            case (int)Team.Nubis:
                marcoBonus.transform.Find("BackSpand").GetComponent<Image>().sprite = nubisMarcoBonus;
                marcoBonus.transform.Find("Background").GetComponent<Image>().sprite = nubisBonus;
                break;

        }



    }

    public int GetBonus()
    {
        return bonus;
    }

    public int GetTribuBonificada()
    {
        return tribuBonificada;
    }

    public bool GetBlocked()
    {
        return blocked;
    }

    public void ShowMarcosEspeciales()
    {
        // Only turns the bonus frame on when the bonus is nonzero; it never turns it off.
        if(bonus != 0)
            marcoBonus.SetActive(bonus != 0);
    }
}
