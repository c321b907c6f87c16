using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes: the sell price of a card per rarity (set by Config from the server) and
/// the colours a card shows per rarity. coloresRarezas is indexed by rarity - 1; a rarity with no
/// entry, or a locked card, gets coloresBloqueado.
/// </summary>
public class RarityDontDestroy : MonoBehaviour
{
    public enum Types
    {
        Pro = 1,
        Star,
        Superstar,
        Legend,
        Mitica,
        SuperMitica
    }

    [Serializable]
    public class ColoresCartaRarezas
    {
        public Color colorBase = Color.white;
        public Color fondoShinyNorm = Color.white;
    }

    public static RarityDontDestroy instance;

    public ColoresCartaRarezas[] coloresRarezas = new ColoresCartaRarezas[0];
    public ColoresCartaRarezas coloresBloqueado = new ColoresCartaRarezas();

    private Dictionary<Types, int> prices = new Dictionary<Types, int>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetPrice(Types type, int price)
    {
        prices[type] = price;
    }

    public int GetPrice(Types type)
    {
        int price;
        prices.TryGetValue(type, out price);
        return price;
    }

    public ColoresCartaRarezas GetColoresRareza(int rarity)
    {
        if (rarity < 1 || rarity > coloresRarezas.Length)
        {
            return coloresBloqueado;
        }
        return coloresRarezas[rarity - 1];
    }

    public ColoresCartaRarezas GetColoresBloqueado()
    {
        return coloresBloqueado;
    }
}
