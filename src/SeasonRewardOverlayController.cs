/*
 * Runs the season-rewards list popup: it builds one row per division from the stored server
 * response, scrolls toward the player's league and keeps a countdown label refreshed. timeLeft and
 * lastResponseData are static, so whichever instance calls Init or Start reads the values stored
 * on the class. Show and Hide switch the holder and the BackControlManager popup flag together.
 * Hide also destroys the rows, so the next Init does not add a second set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using TMPro;
using UnityEngine.SceneManagement;

public class SeasonRewardOverlayController : MonoBehaviour 
{
    public static SeasonRewardOverlayController instance;
    public static int timeLeft;
    public static JSONNode lastResponseData; 
    public List<SeasonRewardUI> seasonRewardsUIList;

    [Header ("General")]
    public GameObject mainHolder;
    public GameObject SeasonRewardPrefab;
    public Transform listHolder;
    public ScrollRect scroll;
    [Header ("Timer")]
    public TMP_Text timerText;
    public TMP_Text buttonText;
    bool timeIsUp = false;

 
    void Awake () 
    {
        instance = this;
    }

    void Start () 
    {
        // Here timeLeft is used as a plain number of seconds, and the days label is written only
        // when that is at least one day.
        System.TimeSpan t = System.TimeSpan.FromSeconds(timeLeft);
        if (t.Days>0)
            this.timerText.SetText(t.Days+ " " +I18NDictionary.Get("season_reward","days","DIAS"));
        StartCoroutine(TimerRoutine());
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton()) 
            Hide();
    }
    
    public void UpdateTimer()
    {
        // countdown is timeLeft minus the seconds since app start, cut to whole seconds. With the
        // default unit texts, 3,700 s gives the button "1h 1min" and the timer "1h". 90,061 s
        // gives the button "1d 1h 1min" and leaves timerText untouched, because Days is not 0.
        int countdown = (int)(SeasonRewardOverlayController.timeLeft - Time.realtimeSinceStartup);
        System.TimeSpan t = System.TimeSpan.FromSeconds(countdown);

        string time = string.Empty;
        if (t.Days > 0)
            time += t.Days + I18NDictionary.Get("chat","time_day", "d") + " ";
        if (t.Hours > 0)
            time += t.Hours + I18NDictionary.Get("chat", "time_hour", "h") + " ";
        if (t.Minutes > 0)
            time += t.Minutes + I18NDictionary.Get("chat", "time_minute", "min");
        // This also covers a zero or negative countdown, since every TimeSpan part is then zero or
        // below, so both labels show the under-one-minute text.
        if (t.Days <= 0 && t.Hours <= 0 && t.Minutes <= 0)
            time = " < 1 " + I18NDictionary.Get("chat", "time_minute", "min");

        if (buttonText != null)
            buttonText.SetText(time);

        time = string.Empty;
        if (t.Days == 0)
        {
            bool showedHours = false;
            if(t.Hours > 0)
            {
                time += t.Hours + I18NDictionary.Get("chat", "time_hour", "h") ;
                // This flag drops the minutes once hours are shown, so the timer
                // shows only the largest unit.
                showedHours = true;
            }
            if (t.Minutes > 0 && !showedHours)
                time += t.Minutes + I18NDictionary.Get("chat", "time_minute", "min");
            if (t.Days <= 0 && t.Hours <= 0 && t.Minutes <= 0)
                time = "< 1 " + I18NDictionary.Get("chat", "time_minute", "min");

            if (timerText!=null)
                timerText.SetText(time);
        }
        
    }

    IEnumerator TimerRoutine() 
    {
        while(!timeIsUp) 
        {
            UpdateTimer();
            yield return new WaitForSeconds(5);
        }
    }


    public void Show() 
    {
        BackControlManager.SetPopupActive(true);
        mainHolder.SetActive(true);
    }

    public void Hide()
    {
        mainHolder.SetActive(false);
        ClearList();
        // 1 is the top of a vertical ScrollRect, so the list reopens scrolled to the top.
        scroll.verticalNormalizedPosition = 1;
        BackControlManager.SetPopupActive(false);
    }

    public void ClearList()
    { 
        foreach (SeasonRewardUI season in seasonRewardsUIList) 
        {
            Destroy(season.gameObject);
        }

        seasonRewardsUIList.Clear();
    }

    public void Init()
    {
        if (lastResponseData==null)
            return;
        ParseSeasonRewards(lastResponseData); 
    }

    public void ParseSeasonRewards(JSONNode data) 
    {
        int count = data.Count;
        // Rows are built for indexes 0 to count-2, so the final entry of the response gets no row;
        // 21 entries give 20 rows.
        for(int i = 0; i < count - 1; i++)
        {
            SeasonRewardUI season = Instantiate(SeasonRewardPrefab, listHolder).GetComponent<SeasonRewardUI>();
            season.Init(new SeasonRewardData(data[i]));
            seasonRewardsUIList.Add(season);
        }
        // Example: league 8 with 21 entries gives 8/21 + 0.05 ≈ 0.431; league 20 stops at 1, the
        // list's end. The scroll runs only for leagues above 5.
        float normalizedPosition = Mathf.Min((float)User.instance.league / (float)(count) + 0.05f, 1);
        if (User.instance.league > 5)
            StartCoroutine(ScrollToRank(normalizedPosition));
    }

    public IEnumerator ScrollToRank(float normalizedPosition) 
    {
        yield return new WaitForSeconds(0.7f);

        float time = 0;
        float effectTime = 1;
        float percent = 0;

        float scrollAmount = 0;

        do {
            time += Time.deltaTime;
            percent = Mathf.Clamp01( time / effectTime );
            // Moves linearly from 1 down to 1 − normalizedPosition over effectTime seconds,
            // starting 0.7 s after the call; with 0.431 it ends at about 0.569.
            scrollAmount = 1 -percent * normalizedPosition;
            scroll.verticalNormalizedPosition = scrollAmount;
            yield return null;
        } 
        while (percent < 1 || scrollAmount < 0);

        yield return null;

    }

}
