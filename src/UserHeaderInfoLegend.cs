/*
 * Shows the legend rank and the coin count, with coins prefixed by "x". It sets both on Start, and
 * UpdateCoins refreshes the coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserHeaderInfoLegend : MonoBehaviour
{
    public Text coins;
    public Text rangoLegend; 

    void Start()
    {
        SetHeaderInfo();
    }

    public void SetHeaderInfo()
    {
        rangoLegend.text = User.instance.legendRank.ToString();
        coins.text = "x"+User.instance.coins.ToString();
    }

    public void UpdateCoins()
    {
        coins.text = "x"+User.instance.coins.ToString();
    }
}
