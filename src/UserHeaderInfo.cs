/*
 * Fills the header from the User singleton with currency counts, a division badge or legend rank,
 * and a row of won and empty stars. Awake publishes the instance so other screens can call
 * SetHeaderInfo or UpdateCoins. Start shows or hides the rune panel, caches DivisionManager and
 * does the first fill. SetHeaderInfo clears the star row before rebuilding it, so repeated calls
 * do not stack stars.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserHeaderInfo : MonoBehaviour
{
    public static UserHeaderInfo instance;

    public GameObject divStars;
    public GameObject starPrefab;
    public GameObject starVoidPrefab;

    public TMP_Text coins;
    public TMP_Text gems;
    public TMP_Text runes;
    
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public TMP_Text divisionText;
    public TMP_Text divisionNumber;
    public TMP_Text legentScoreText;

    public GameObject runePanel;

    public GameObject dailyRewardsReady;
    public GameObject dailyRewardsWaiting;
    public TMP_Text dailyRewardsRemainingTime;

    private DivisionManager divisionManager;
    
    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        runePanel.SetActive(Home.runesEnabled);
        // SetHeaderInfo and the logo and star methods read this cached reference, so they rely on
        // Start having run first.
        divisionManager = DivisionManager.instance;
        SetHeaderInfo();
    }

    public void SetHeaderInfo()
    {
        ClearStars();
        ColocarLogoDivision();
        SetupStars();
        SetupDailyRewards();
        
        coins.text = User.instance.coins.ToString();
        gems.text = User.instance.gems.ToString();
        runes.text = User.instance.runes.ToString();
        divisionNumber.text = User.instance.league.ToString();

        StartCoroutine(ConfigureContainer());
    }
    
    public void ClearStars()
    {
        foreach (Transform child in divStars.transform)
        {
            // Destroy is deferred to the end of the frame, so the old stars are still children
            // while SetupStars adds the new ones.
            Destroy(child.gameObject);
        }
    }

    IEnumerator ConfigureContainer()
    {
        yield return new WaitForEndOfFrame();
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
        }
    }
    
    private void ColocarLogoDivision()
    { 
        // Only the top division changes anything here: the normal badge and number are swapped for
        // the top badge and legend rank. Lower divisions keep the objects' current active states.
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
            divisionNumber.gameObject.SetActive(false);
            legentScoreText.text = User.instance.legendRank.ToString();
            legentScoreText.gameObject.SetActive(true);
        }
    }
    
    public void SetupStars()
    {
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
            // The top division has no stars, so the row is hidden and nothing is built.
            divStars.gameObject.SetActive(false);
            return;
        }
        int wonNStars = User.instance.stars;
        // Empty slots make up the rest of the league's star count. For example, a 5-star league
        // with 2 won gives 2 filled and 3 empty stars. If stars exceeds the count, the difference
        // is negative and no empty stars are added.
        int lostNStars = DivisionData.GetNumStarsInLeague(User.instance.league) - User.instance.stars;
        for (int i = 0; i < wonNStars; i++)
        {
            GameObject newStar = Instantiate(starPrefab, divStars.transform.position, divStars.transform.rotation);
            newStar.transform.SetParent(divStars.transform, false);
            // Each star's world x and y are copied into its local position with z set to 0.
            Vector3 position = newStar.transform.position;
            position = new Vector3(position.x,position.y, 0);
            newStar.transform.localPosition = position;
            
        }

        for (int i = 0; i < lostNStars; i++)
        {
            GameObject newStar = Instantiate(starVoidPrefab, divStars.transform.position, divStars.transform.rotation);
            newStar.transform.SetParent(divStars.transform, false);
            Vector3 position = newStar.transform.position;
            position = new Vector3(position.x,position.y, 0);
            newStar.transform.localPosition = position;
        }
    }

    public void UpdateCoins()
    {
        // This refreshes only the three currency labels and leaves the stars and division as they
        // are.
        coins.text = User.instance.coins.ToString();
        gems.text = User.instance.gems.ToString();
        runes.text = User.instance.runes.ToString();
    }

    public void SetupDailyRewards()
    {
        var scene = SceneManager.GetActiveScene().name;
        var onHome = Home.instance.IsHomeSection();
    }

    public void ShowPremiosLeyenda()
    {
    }
}
