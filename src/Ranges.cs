using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CoinRange
{
    public int min;
    public int max;
    public int value;
}

/// <summary>
/// Maps a currency amount to an icon count and a per-icon value, using the first range whose bounds
/// contain it.
/// </summary>
public class Ranges : MonoBehaviour
{
    [Header("Coins")] public int maxCoins;
    [SerializeField] public List<CoinRange> coinRanges;

    [Header("Gems")] public int maxGems;
    [SerializeField] public List<CoinRange> gemRanges;

    [Header("Rubies")] public int maxRubies;
    [SerializeField] public List<CoinRange> rubyRanges;

    public RangeResult EvaluateCoins(int coins)
    {
        RangeResult result;
        result.value = 0;
        result.amount = 0;
        bool rangeFound = false;

        //Search for range in list
        for (int i = 0; i < coinRanges.Count && !rangeFound; i++)
        {
            //If found then..
            if (coins > coinRanges[i].min && coins <= coinRanges[i].max)
            {
                //Get starting value
                result.value = coinRanges[i].value;

                //Calculate amount of icons that coins will get divided in
                var amount = Mathf.Floor(coins / coinRanges[i].value);

                //If amount calculated exceed max defined..
                if (amount > maxCoins)
                {
                    amount = maxCoins;
                }

                //Get amount of icons
                result.amount = (int)amount;

                if (amount != 0)
                    result.value = coins / (int)amount;

                //Exit loop
                rangeFound = true;
            }
        }

        return result;
    }

    public RangeResult EvaluateGems(int gems)
    {
        RangeResult result;
        result.value = 0;
        result.amount = 0;
        bool rangeFound = false;

        //Search for range in list
        for (int i = 0; i < gemRanges.Count && !rangeFound; i++)
        {
            //If found then..
            if (gems > gemRanges[i].min && gems <= gemRanges[i].max)
            {
                //Get starting value
                result.value = gemRanges[i].value;

                //Calculate amount of icons that gems will get divided in
                var amount = Mathf.Floor(gems / gemRanges[i].value);

                //If amount calculated exceed max defined..
                if (amount > maxGems)
                {
                    amount = maxGems;
                }

                //Get amount of icons
                result.amount = (int)amount;

                if (amount != 0)
                    result.value = gems / (int)amount;

                //Exit loop
                rangeFound = true;
            }
        }

        return result;
    }

    public RangeResult EvaluateRubies(int rubies)
    {
        RangeResult result;
        result.value = 0;
        result.amount = 0;
        bool rangeFound = false;

        //Search for range in list
        for (int i = 0; i < rubyRanges.Count && !rangeFound; i++)
        {
            //If found then..
            if (rubies > rubyRanges[i].min && rubies <= rubyRanges[i].max)
            {
                //Get starting value
                result.value = rubyRanges[i].value;

                //Calculate amount of icons that rubies will get divided in
                var amount = Mathf.Floor(rubies / rubyRanges[i].value);

                //If amount calculated exceed max defined..
                if (amount > maxRubies)
                {
                    amount = maxRubies;
                }

                //Get amount of icons
                result.amount = (int)amount;

                if (amount != 0)
                    result.value = rubies / (int)amount;

                //Exit loop
                rangeFound = true;
            }
        }

        return result;
    }
}
