/*
 * Sends the game's analytics events to Firebase Analytics and, while the static log switch is on,
 * prints many of them to the Unity console. One scene component handles setup. Awake starts two
 * one-shot play timers whose completion is remembered in PlayerPrefs. Start checks the Firebase
 * dependencies and repairs them if needed, then enables collection, sets a user property and sends
 * a login event. Every other member is a static method that game code calls when something
 * happens: each builds its parameters from its arguments, from User.instance or from
 * PhotonManager.isTournamentMatch, then makes one LogEvent call, and a few use PlayerPrefs flags
 * so their event fires at most once.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Must sit on a GameObject in a scene for Awake, Start and the timer coroutines to run; the static
/// event methods can be called without an instance, but setup only happens through a live instance.
/// </summary>
public class AnalyticsFTB : MonoBehaviour
{
    /// <summary>
    /// Switch for the gated console messages: each method checks it after sending its event, so
    /// changing it affects debug output only, never what reaches Firebase; the few ungated
    /// messages, such as those in Payment_Recruit_Warrior and Daily_Bonus_Prize, print regardless.
    /// </summary>
    static bool log = false;
    /// <summary>
    /// Holds the result of the Firebase dependency check; it starts as UnavailableOther so nothing
    /// reads as ready before Start has checked, and the continuation rewrites it after the repair
    /// attempt.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    private void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never written, so on a first launch both
        // timers start; once a coroutine has finished and stored 1, later launches skip it.
        if (PlayerPrefs.GetInt("sesenta") < 1)
        {
            // The coroutine belongs to this component, so destroying or deactivating its
            // GameObject before the wait ends stops it without writing the flag, and the timer
            // starts over on the next launch.
            StartCoroutine(Espera_Sesenta());
        }
        // Both timers start from the same Awake and run side by side, so the 180-second one
        // measures from launch, not from the end of the 60-second one.
        if (PlayerPrefs.GetInt("cientoOchenta") < 1)
        {
            StartCoroutine(Espera_CientoOchenta());
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // CheckDependencies answers synchronously; when it reports Available, setup runs at once
        // in the else branch on Unity's main thread.
        dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // The continuation runs once the repair task ends, whether or not it succeeded, and
            // ContinueWith without a scheduler does not return to Unity's main thread; the status
            // is checked again because a finished task alone does not mean the dependencies are
            // now usable.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    // When the repair does not help, only this error is written;
                    // InitializeFirebase is skipped, so this component enables no collection, sets
                    // no user property and sends no login event.
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    private void InitializeFirebase()
    {
        // Enabling collection is the first setup step; the user property and the login event
        // follow in that order.
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        // The value stored under the standard sign-up-method user property is User.instance.league
        // as text, for example league 7 gives "7"; User.instance must already exist when setup
        // runs, or this line throws before AnalyticsLogin is reached.
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(
                          Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod, User.instance.league.ToString()
                          );
        // Sends the standard login event once each time setup completes, so every instance of this
        // component that starts sends its own login event.
        AnalyticsLogin();
    }
    void OnDestroy()
    {
    }
    /// <summary>
    /// Public so other code can send the standard login event again; InitializeFirebase also calls
    /// it as its last step.
    /// </summary>
    public void AnalyticsLogin()
    {
        FirebaseAnalytics.LogEvent(
           FirebaseAnalytics.EventLogin);
    }
    /// <summary>
    /// The screen events from here on each send one event with a fixed name and no parameters, and
    /// print only when log is true.
    /// </summary>
    public static void Log_Home()
    {
        FirebaseAnalytics.LogEvent("Home");
        if (log)
        {
            Debug.Log("Log Home");
        }
    }
    public static void Log_Board()
    {
        FirebaseAnalytics.LogEvent("Board");
        if (log)
        {
            Debug.Log("Log Board");
        }
    }
    public static void Log_Selection()
    {
        // The event name is Line_up, not the method name, so this screen appears under Line_up in
        // reports.
        FirebaseAnalytics.LogEvent("Line_up");
        if (log)
        {
            Debug.Log("Line_up");
        }
    }
    public static void Log_Packs()
    {
        // This screen is reported under the event name Store.
        FirebaseAnalytics.LogEvent("Store");
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void LogPremiumPacks()
    {
        if (log)
        {
            Debug.Log("FIREBASE: LOG ELIMINADO");
        }
    }
    public static void Log_Win_Star()
    {
        FirebaseAnalytics.LogEvent("Won_Lost_Star");
        if (log)
        {
            Debug.Log("Won_Lost_Star");
        }
    }
    public static void Log_Division_up()
    {
        // Sends the parameterless Division_up event; Event_Division_up further down sends
        // Achievement_Division_up with division numbers, so they are separate events and calling
        // one does not send the other.
        FirebaseAnalytics.LogEvent("Division_up");
        if (log)
        {
            Debug.Log("Log Division_Up");
        }
    }
    public static void Log_You_win()
    {
        // You_win and You_lose carry no parameters; the detailed results go through
        // Event_Finish_Game_Won and Event_Finish_Game_Lost.
        FirebaseAnalytics.LogEvent("You_win");
        if (log)
        {
            Debug.Log("Log You_win");
        }
    }
    public static void Log_You_lose()
    {
        FirebaseAnalytics.LogEvent("You_lose");
        if (log)
        {
            Debug.Log("Log you_lose");
        }
    }
    public static void Collection()
    {
        FirebaseAnalytics.LogEvent("Colection");
        if (log)
        {
            Debug.Log("Colection");
        }
    }
    public static void Collection_type(string type)
    {
        // Uses the single-parameter LogEvent overload with the same event name as Collection, so
        // both methods feed the same Colection event and only this one carries TypeOfCollection.
        FirebaseAnalytics.LogEvent("Colection", "TypeOfCollection", type);
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void Log_Friends()
    {
        FirebaseAnalytics.LogEvent("Friends");
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void Log_Missions()
    {
        FirebaseAnalytics.LogEvent("Missions");
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void Log_Messages()
    {
        FirebaseAnalytics.LogEvent("Messages");
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void Log_Recruit()
    {
        FirebaseAnalytics.LogEvent("Recruit");
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void Log_Profile()
    {
        FirebaseAnalytics.LogEvent("Profile");
        if (log)
        {
            Debug.Log("Store");
        }
    }
    public static void Log_Arena()
    {
        FirebaseAnalytics.LogEvent("Arena");
        if (log)
        {
            Debug.Log("Store");
        }
    }

    public static void Log_Skills()
    {
        FirebaseAnalytics.LogEvent("Line_up_skills");
        if (log)
        {
            Debug.Log("Line_up_skills");
        }
    }
    public static void Event_Begin_Tutorial(string Fb_Anonimous, string Refered_NotRefered)
    {
        // Each Parameter picks its constructor from the argument type: ints widen to the long
        // overload and are stored as numbers, strings such as Fb_Anonimous are stored as text.
        FirebaseAnalytics.LogEvent("Onboarding_Begin_Tutorial",
        new Parameter("Division_Number", 20),
        new Parameter("Fb_Anonimous", Fb_Anonimous)
        );
        if (log)
        {
            // When log is on, this and several other methods print through Debug.LogError, so
            // their messages show in the console as errors even on success.
            Debug.LogError("Event_Begin_Tutorial: " + Fb_Anonimous + " " + Refered_NotRefered);
        }

    }
    public static void Event_Finish_Tutorial_Step(string name_step, int Warriors_Won_Number, int Experience_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Begin_Tutorial_Step",
        new Parameter("name_step", name_step),
        new Parameter("Warriors_Won_Number", Warriors_Won_Number),
        new Parameter("Experience_Won_Number", Experience_Won_Number)
        );
        if (log)
        {
            Debug.LogError("Event_Finish_Tutorial_Step: " + name_step);
        }

    }
    public static void Event_Initial_Coins(int initialCoins, int Coins_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Initial_Coins",
        new Parameter("initialCoins", initialCoins),
        new Parameter("Coins_Won_Number", Coins_Won_Number)
        );
        if (log)
        {
            Debug.Log("Initial_Coins: " + initialCoins + " " + Coins_Won_Number);
        }
    }
    public static void Event_Initial_Players(int Initial_Warriors, int Warriors_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Initial_Players",
        new Parameter("Initial_Warriors", Initial_Warriors),
        new Parameter("Warriors_Won_Number", Warriors_Won_Number)
        );
        if (log)
        {
            Debug.Log("Initial_Players: " + Initial_Warriors + " " + Warriors_Won_Number);
        }
    }
    public static void Event_FB_Connect(int coins_won_number)
    {
        // FB is the constant 1 on every call; only coins_won_number varies between these events.
        FirebaseAnalytics.LogEvent("Onboarding_FB_connect",
        new Parameter("FB", 1),
        new Parameter("coins_won_number", coins_won_number)
        );
        if (log)
        {
            Debug.Log("FB_Connect");
        }
    }

    public static void Onboarding_First_Recruit(int Division_Number, int Warriors_Won_Number)
    {
        // The Warriors_Won_Number argument is sent under the key Players_Won_Number, so reports
        // must look for that key.
        FirebaseAnalytics.LogEvent("Onboarding_First_Recruit",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Players_Won_Number", Warriors_Won_Number)
        );
        if (log)
        {
            Debug.LogError("Onboarding_First_Recruit" + Warriors_Won_Number);
        }
    }
    public static void Warriors_Level_up(int Level_Player, int Coins_Lost_Number)
    {
        FirebaseAnalytics.LogEvent("Warriors_Level_up",
        new Parameter("Level_Player", Level_Player),
        new Parameter("Coins_Lost_Number", Coins_Lost_Number)
        );
        if (log)
        {
            Debug.Log("Warriors_Level_up");
        }
    }
    public static void Warriors_Use_Skill(int Level_Player, int Skill_Used)
    {
        FirebaseAnalytics.LogEvent("Warriors_Use_Skill",
        new Parameter("Level_Player", Level_Player),
        new Parameter("Skill_Used", Skill_Used)
        );
        if (log)
        {
            Debug.Log("Warriors_Use_Skill");
        }
    }
    public static void Payment_cooldown_skill(string Crystals_Lost_Number)
    {
        // Crystals_Lost_Number arrives as a string and is sent as a text parameter, unlike the
        // numeric crystal counts elsewhere here, so it cannot be summed in reports without
        // conversion.
        FirebaseAnalytics.LogEvent("Payment_cooldown_skill",
                new Parameter("Crystals_Lost_Number", Crystals_Lost_Number)
            );
        if (log)
        {
            Debug.Log("Payment_cooldown_skill: " + Crystals_Lost_Number);
        }
    }
    public static void Warriors_Unuse_Skill(int Level_Player, int Skill_UnUsed)
    {
        FirebaseAnalytics.LogEvent("Warriors_Unuse_Skill",
        new Parameter("Level_Player", Level_Player),
        new Parameter("Skill_UnUsed", Skill_UnUsed)
        );
        if (log)
        {
            Debug.Log("Warriors_Unuse_Skill");
        }
    }
    public static void Open_First_Pack(int Division_Number, int Warriors_Won_Number)
    {
        // As in Onboarding_First_Recruit, Warriors_Won_Number goes out under the key
        // Players_Won_Number.
        FirebaseAnalytics.LogEvent("Onboarding_Open_First_Pack",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Players_Won_Number", Warriors_Won_Number)
        );
        if (log)
        {
            Debug.Log("Open_First_Pack" + Warriors_Won_Number);
        }
    }
    public static void EventTutorialGameFinished(int points1, int points2)
    {
        // The two scores go as two separate numeric parameters here, whereas Event_Finish_Game
        // joins them into one text value.
        FirebaseAnalytics.LogEvent("Onboarding_Game_Tutorial_Result",
        new Parameter("points1", points1),
        new Parameter("points2", points2)
        );
        if (log)
        {
            Debug.Log("Game_Tutorial_Result: " + points1 + "-" + points2);
        }

    }
    public static void Onboarding_Initial_Crystals(int InitialCristals, int CrystalsWon)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Initial_Crystals",
        new Parameter("Initial_Cristals", InitialCristals),
        new Parameter("Crystals_Won_Number", CrystalsWon)
        );
        if (log)
        {
            Debug.Log("Game_Tutorial_Result: " + InitialCristals + "-" + CrystalsWon);
        }
    }
    public static void Team_Selected(string team)
    {
        if (log)
        {
            Debug.Log("Team_Selected: DELETED EVENT");
        }
    }
    public static void Sixty_secs_ingame()
    {
        // Normally reached from Espera_Sesenta after 60 seconds; it neither checks nor sets the
        // sesenta flag, so only the coroutine path keeps it to once, and a direct call would send
        // it again.
        FirebaseAnalytics.LogEvent("Onboarding_60_secs_ingame");
        if (log)
        {
            Debug.Log("60_secs_ingame");
        }
    }
    public static void oneHundredAndAighty_secs_ingame()
    {
        // Sent by Espera_CientoOchenta; like Sixty_secs_ingame, it leaves the cientoOchenta flag
        // to its caller.
        FirebaseAnalytics.LogEvent("Onboarding_180_secs_ingame");
        if (log)
        {
            Debug.Log("180_secs_ingame");
        }
    }
    public static void First_game_Finished()
    {
        // The First_game_Finished key reads 0 until this method stores 1, so the event is sent on
        // the first call and every later call does nothing.
        if (PlayerPrefs.GetInt("First_game_Finished") == 0)
        {
            FirebaseAnalytics.LogEvent("Onboarding_First_game_Finished");
            if (log)
            {
                Debug.Log("First_game_Finished");
            }
            // The flag is written after LogEvent, so an exception there leaves it at 0 and the
            // next call tries again; no PlayerPrefs.Save follows, so the value reaches disk when
            // Unity next saves preferences, such as on a normal quit.
            PlayerPrefs.SetInt("First_game_Finished", 1);
        }
    }
    public static void First_game_Began()
    {
        // Same once-only pattern with its own key, so the first begin and the first finish are
        // tracked independently: a player who began but never finished a game has Began set and
        // Finished still pending.
        if (PlayerPrefs.GetInt("First_game_Began") == 0)
        {
            FirebaseAnalytics.LogEvent("Onboarding_First_game_Began");
            if (log)
            {
                Debug.Log("First_game_Began");
            }
            PlayerPrefs.SetInt("First_game_Began", 1);
        }
    }
    public static void Event_Begin_Game(int Division_Number, int SubDivision_Number, int Coins_User_Number, int Warriors_User_Number, int Crystals_User_Number)
    {
        // Arena_Game is 1 when PhotonManager.isTournamentMatch is true at the moment of the call
        // and 0 otherwise; the flag is read, not stored, so the call must come while it still
        // describes the match being started.
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        // Five int arguments plus the computed flag become six numeric parameters; for example
        // division 3, subdivision 2 in a tournament sends Division_Number 3, SubDivision_Number 2
        // and Arena_Game 1.
        FirebaseAnalytics.LogEvent("Game_Begin_Game",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number),
        new Parameter("Coins_User_Number", Coins_User_Number),
        new Parameter("Warriors_User_Number", Warriors_User_Number),
        new Parameter("Crystals_User_Number", Crystals_User_Number),
        new Parameter("Arena_Game", arenegame)
        );
        if (log)
        {
            Debug.Log("Begin_Game: " + Division_Number + " " + SubDivision_Number + " " + Coins_User_Number + " " + Warriors_User_Number);
        }
    }
    public static void Event_Begin_Game_with_bot()
    {
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        FirebaseAnalytics.LogEvent("Game_Begin_Game_with_Bot",
        new Parameter("Division_Number", User.instance.league),

        new Parameter("Arena_Game", arenegame)
        );

        if (log)
        {
            Debug.Log("Begin_Game_with_bot");
        }
    }
    public static void Event_Begin_Game_Friend(int Division_Number, int Coins_User_Number, int Warriors_User_Number, int Crystals_User_Number)
    {
        FirebaseAnalytics.LogEvent("Event_Begin_Game_Friend",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_User_Number", Coins_User_Number),
        new Parameter("Warriors_User_Number", Warriors_User_Number),
        new Parameter("Crystals_User_Number", Crystals_User_Number)
        );
        if (log)
        {
            Debug.Log("Begin_Game_with_friend");
        }
    }
    public static void Event_Movement_in_game(int movement)
    {
        FirebaseAnalytics.LogEvent("Game_Movement_in_game",
        new Parameter("movement", movement)
        );
        if (log)
        {
            Debug.Log("Movement_in_game " + movement);
        }
    }
    public static void Event_Finish_Game(int points1, int points2, int Division_Number, int Coins_Won_Number, int Crystals_Won_Number, int Experience_Won_Number, string Abandoned_NotAbandoned)
    {
        // Same tournament check as at game start, read again at finish time.
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        FirebaseAnalytics.LogEvent("Game_Finish_Game",
        new Parameter("Points", points1 + "-" + points2),
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Crystals_Won_Number", Crystals_Won_Number),
        new Parameter("Experience_Won_Number", Experience_Won_Number),
        new Parameter("Abandoned_NotAbandoned", Abandoned_NotAbandoned),
        new Parameter("ArenaGame", arenegame)
        );
        if (log)
        {
            Debug.Log("Finish_Game: " + Division_Number + " " + Crystals_Won_Number + " " + Abandoned_NotAbandoned + " " + Coins_Won_Number);
        }
    }
    public static void Event_Finish_Game_Lost(int Division_Number, int SubDivision_Number, string Abandoned_NotAbandoned)
    {
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        // Lost, won and draw each send their own event name with division, subdivision and the
        // tournament flag; only the lost event also records the Abandoned_NotAbandoned text.
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Lost",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number),
        new Parameter("Abandoned_NotAbandoned", Abandoned_NotAbandoned),
        new Parameter("ArenaGame", arenegame)
        );
        if (log)
        {
            Debug.Log("Finish_Game_Lost: " + Division_Number + " " + SubDivision_Number + " " + Abandoned_NotAbandoned);
        }
    }
    public static void Event_Finish_Game_Won(int Division_Number, int SubDivision_Number)
    {
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Won",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number),
        new Parameter("ArenaGame", arenegame)
        );
        if (log)
        {
            Debug.Log("Finish_Game_Won: " + Division_Number + " " + SubDivision_Number);
        }
    }
    public static void Event_Abandoned_Game()
    {
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        // Carries only the tournament flag, so this event counts abandonments apart from
        // Game_Finish_Game_Lost, which reports abandonment through its own text parameter.
        FirebaseAnalytics.LogEvent("Game_Abandoned_Game",
        new Parameter("ArenaGame", arenegame)
        );
        if (log)
        {
            Debug.Log("Event_Abandoned_Game");
        }
    }
    public static void Event_Game_Won_Begin_First()
    {
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        FirebaseAnalytics.LogEvent("Game_Won_Begin_First",
             new Parameter("ArenaGame", arenegame)
        );
        if (log)
        {
            Debug.Log("Game_Won_Begin_First");
        }
    }
    public static void Event_Finish_Game_Draw(int Division_Number, int SubDivision_Number)
    {
        int arenegame = 0;
        if (PhotonManager.isTournamentMatch)
        {
            arenegame = 1;
        }
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Draw",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number),
        new Parameter("ArenaGame", arenegame)
        );
        if (log)
        {
            Debug.Log("Finish_Game_Draw: " + Division_Number + " " + SubDivision_Number);
        }

    }
    public static void Movement_time_out(int Division_Number, int SubDivision_Number)
    {
        // No tournament flag is computed here, so time-outs are not split by match type.
        FirebaseAnalytics.LogEvent("Game_Movement_time_out",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number)
        );
        if (log)
        {
            Debug.LogError("Movement_time_out: " + Division_Number + " " + SubDivision_Number);
        }

    }
    public static void Event_Division_up(int Division_Number, int SubDivision_Number)
    {
        FirebaseAnalytics.LogEvent("Achievement_Division_up",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number)
        );
        if (log)
        {
            Debug.Log("Event_Division_Up");
        }
    }
    public static void Event_Division_down(int Division_Number, int SubDivision_Number)
    {
        // Mirrors Event_Division_up with the down event name; both pass the division and
        // subdivision through as given.
        FirebaseAnalytics.LogEvent("Achievement_Division_down",
        new Parameter("Division_Number", Division_Number),
        new Parameter("SubDivision_Number", SubDivision_Number)
        );
        if (log)
        {
            Debug.Log("Event_Division_Down");
        }
    }
    public static void Event_Get_Price_End_Season(int novedades, int division, bool legend, int igbCobrado, int igbFinal, int numCartas, int cardCobrada, int gemasFinales, int gemasCobradas, int runasCobradas)
    {
        // The bool becomes text: true sends "Legend", false keeps string.Empty, so Legend_Division
        // is never a boolean in the data.
        string Legend_Div = string.Empty;
        if (legend) { Legend_Div = "Legend"; }
        // All ten values go out in one event; prize and Division_Number_Price_End_Season are
        // passed straight through with no lookup here.
        FirebaseAnalytics.LogEvent("Achievement_Get_Price_End_Season",
        new Parameter("prize", novedades),
        new Parameter("Division_Number_Price_End_Season", division),
        new Parameter("Legend_Division", Legend_Div),
        new Parameter("Coins_Won_Number", igbCobrado),
        new Parameter("Coins_User_Number", igbFinal),
        new Parameter("Warriors_User_Number", numCartas),
        new Parameter("Warriors_Won_Number", cardCobrada),
        new Parameter("Crystals_User_number", gemasFinales),
        new Parameter("Crystals_Won_Number", gemasCobradas),
        new Parameter("Runas_Won_Number", runasCobradas)
        );
        if (log)
        {
            Debug.LogError("Event_Get_Price_End_Season: Coins: " + igbCobrado +
                    " GEMS: " + gemasCobradas + " RUNAS: " + runasCobradas);
        }
    }
    public static void Event_Begin_Season_Message(int Division_begin_Season, int Coins_User_Number, int Warriors_User_Number, int Crystals_Number)
    {
        // The Crystals_Number argument is reported under the key Crystals_Won_Number.
        FirebaseAnalytics.LogEvent("Achievement_Event_Begin_Season_Messag",
        new Parameter("Division_begin_Season", Division_begin_Season),
        new Parameter("Coins_User_Number", Coins_User_Number),
        new Parameter("Warriors_User_Number", Warriors_User_Number),
        new Parameter("Crystals_Won_Number", Crystals_Number)
        );
        if (log)
        {
            Debug.Log("Event_Begin_Season_Message");
        }
    }
    public static void Event_Begin_Legend_Division(
        int price,
        int Division_Number_Price_End_Season,
        int Coins_Won_Number,
        int Coins_User_Number,
        int Players_User_Number,
        int Players_Won_Number)
    {

        FirebaseAnalytics.LogEvent("Achievement_Event_Begin_Legend_Division",
        new Parameter("Division_Number_Price_End_Season", Division_Number_Price_End_Season),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Players_User_Number", Players_User_Number),
        new Parameter("Players_User_Number", Players_User_Number),
        new Parameter("Players_Won_Number", Players_Won_Number)
        );
        if (log)
        {
            Debug.Log("Begin_Legend_Division");
        }
    }
    public static void Event_Collection_Completed(string prize,int Coins_Won_Number, int Warriors_Won_Number, int Crystals_Won_Number, int Division_Number)
    {
        // prize is a string here while Event_Get_Price_End_Season takes an int prize, so the same
        // key carries text in this event and a number in that one.
        FirebaseAnalytics.LogEvent("Achievement_Colection_Completed",
        new Parameter("prize", prize),
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Warriors_Won_Number", Warriors_Won_Number),
        new Parameter("Crystals_Won_Number", Crystals_Won_Number)
        );
        if (log)
        {
            Debug.Log("Event_Colection_Completed");
        }
    }
    static void EventPackBoughtWithCoins(string type, int Coins_Lost_Number, int division_number)
    {
        if (log)
        {
            Debug.Log(type + " EVENT DELETED");
        }

    }
    public static void Event_Buyed_pack_Coins(int Coins_Lost_Number, int division_number)
    {
    }
    public static void EventPremiumPackBoughtWithCoins(int Coins_Lost_Number, int division_number)
    {
    }
    public static void EventClickProductButtonToBuy(int numberPacks, int division_number)
    {
        if (log)
        {
            Debug.Log("Event_Buyed_pack_cash EVENT DELETED");
        }
    }
    public static void Event_Cancel_Payment(int numberPacks)
    {
        if (log)
        {
            Debug.Log("Event_Buyed_pack_cash  EVENT DELETED");
        }
    }
    public static void Event_Touch_BuyButton(int numberPacks)
    {

    }
    static void EventPackOpened(string type, int division_number, int Players_Won_Number)
    {
        if (log)
        {
            Debug.Log(" EVENT DELETED");
        }
    }
    public static void Event_Pack_Opened(int division_number, int Players_Won_Number)
    {
    }
    public static void EventPremiumPackOpened(int division_number, int Players_Won_Number)
    {
    }
    public static void Payment_Recruit_Warrior(int Crystals_Lost_Number, int Number_Level_Recruited, string Type_Warrior_Selected, string type_Warrior_Get, int Warriors_Won_Number, int Experience_Won_Number, int Runas_Lost_Number)
    {
        // A Number_Level_Recruited of 0 returns before anything is sent, and the Debug.Log on this
        // path ignores log, so it prints even when log is false.
        if (Number_Level_Recruited == 0)
        {
            Debug.Log("Number_Level_Recruited = 0");
            return;
        }
        FirebaseAnalytics.LogEvent("Payment_Recruit_Warrior",
           new Parameter("Division_Number", User.instance.league),
           new Parameter("Coins_Lost_Number", 0),//esto no impporta , se esta tratando de summon con coins en desuso
           new Parameter("Crystals_Lost_Number", Crystals_Lost_Number),
           new Parameter("Number_Level_Recruited", Number_Level_Recruited),
           new Parameter("Type_Warrior_Selected", Type_Warrior_Selected),
           new Parameter("type_Warrior_Get", type_Warrior_Get),
           new Parameter("Warriors_Won_Number", Warriors_Won_Number),
           new Parameter("Experience_Won_Number", Experience_Won_Number),
           new Parameter("Runas_Lost_Number", Runas_Lost_Number)
           );
        if (log)
        {
            Debug.LogError("Payment_Recruit_Warrior: Crystals_Lost_Number" + Crystals_Lost_Number + " Type_Warrior_Selected" + Type_Warrior_Selected +
                "type_Warrior_Get" + type_Warrior_Get + " Number_Level_Recruited: " + Number_Level_Recruited +
                " Warriors_Won_Number: " + Warriors_Won_Number + " Experience_Won_Number: " + Experience_Won_Number + "RUNAS: " + Runas_Lost_Number);
        }

    }
    public static void Payment_Buyed_Crystals(int Division_Number, int Crystals_Lost_Number)
    {
        FirebaseAnalytics.LogEvent("Payment_Buyed_Crystals",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Lost_Number", Crystals_Lost_Number)
        );
        if (log)
        {
            Debug.Log("Payment_Buyed_Crystals");
        }
    }
    public static void Payment_Buyed_Coins(int Division_Number, int Coins_Won_Number, int Crystals_Lost_Number)
    {
        FirebaseAnalytics.LogEvent("Payment_Buyed_Coins",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Crystals_Lost_Number", Crystals_Lost_Number)
        );
        if (log)
        {
            Debug.Log("Payment_Buyed_Coins");
        }
    }
    public static void Event_Give_User_Players_Pro(int ProCards)
    {
        if (log)
        {
            Debug.Log("Event_Give_User_Players_Pro  EVENT DELETED");
        }
    }
    public static void Event_Give_User_Players_Star(int StarCards)
    {
        if (log)
        {
            Debug.Log("Event_Give_User_Players_Star  EVENT DELETED");
        }
    }
    public static void Event_Give_User_Players_Superstar(int SuperStarCards)
    {
        if (log)
        {
            Debug.Log("Event_Give_User_Players_Superstar  EVENT DELETED");
        }
    }
    public static void Event_Give_User_Players_Legend(int LegendCards)
    {
        if (log)
        {
            Debug.Log("Event_Give_User_Players_Legend  EVENT DELETED");
        }
    }
    public static void Event_Give_User_Players_Mytic(int MyticCards)
    {
        if (log)
        {
            Debug.Log("Event_Give_User_Players_Mytic  EVENT DELETED");
        }
    }
    public static void Event_Player_Sold(int Number_players, int Coins_Won_Number, int Players_sold)
    {
        if (log)
        {
            Debug.Log("Event_Player_Sold:  EVENT DELETED");
        }
    }
    public static void Warriors_Convert_Warrior_Crystals(int Division_Number, int Crystals_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Warriors_Convert_Warrior_Crystals",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Crystals_Won_Number", Crystals_Won_Number)
        );
        if (log)
        {
            Debug.Log("Warriors_Convert_Warrior_Crystals");
        }
    }
    public static void Event_Line_up_Changed_First(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Warriors_Line_up_Changed_First",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.LogError("Line_up_Changed_First " + Division_Number);
        }
    }
    public static void Event_Give_Golden_Card()
    {
        if (log)
        {
            Debug.Log("Give_Golden_Card  EVENT DELETED");
        }
    }
    public static void Event_Coins_won_friend_invited(int Division_Number, int Coins_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Coins_won_friend_invited",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number)
        );
        if (log)
        {
            Debug.Log("Coins_won_friend_invited");
        }
    }
    public static void Event_Shared_player_achived()
    {
        // The Social events from here on send a fixed name plus at most a division number, a coin
        // amount or a count; several of them, such as Event_Shared_End_Season, write no console
        // line even when log is on.
        FirebaseAnalytics.LogEvent("Social_Shared_player_achived"
        );
        if (log)
        {
            Debug.Log("Event_Shared_player_achived");
        }
    }
    public static void Event_Shared_line_up()
    {
        FirebaseAnalytics.LogEvent("Social_Shared_line_up"
        );
        if (log)
        {
            Debug.Log("Event_Shared_line_up");
        }
    }
    public static void Event_Shared_division_up(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_division_up",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Event_Shared_division_up");
        }
    }
    public static void Event_Shared_players_sold(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_players_sold",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Event_Shared_players_sold");
        }
    }
    public static void Event_Shared_End_Season(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_End_Season",
        new Parameter("Division_Number", Division_Number)
        );
    }
    public static void Event_Shared_Game(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_Game",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Event_Shared_Game");
        }
    }
    public static void Event_Stars_Ranking_friends_won(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Stars_Ranking_friends_won",
        new Parameter("Division_Number", Division_Number)
        );
    }
    public static void Event_Total_Friends_At_game(int Division_Number, int totalFriends)
    {
        // Event_Total_Friends_At_game and Event_Total_Friends send the same two values under
        // different event names, so the caller's choice of method decides which total is recorded.
        FirebaseAnalytics.LogEvent("Social_Total_Friends_At_Game",
        new Parameter("Division_Number", Division_Number),
        new Parameter("totalFriends", totalFriends)
        );
    }
    public static void Event_Total_Friends(int Division_Number, int totalFriends)
    {
        FirebaseAnalytics.LogEvent("Social_Total_Friends",
        new Parameter("Division_Number", Division_Number),
        new Parameter("totalFriends", totalFriends)
        );
    }
    public static void Event_Shared_game_won()
    {
        FirebaseAnalytics.LogEvent("Social_Shared_game_won"
        );
        if (log)
        {
            Debug.Log("Event_Shared_game_won");
        }
    }
    public static void Event_Invite_Friends(int Number_Friends_invited)
    {
        FirebaseAnalytics.LogEvent("Social_Invite_Friends"
        );
    }
    public static void Event_Shared_game_won_friend(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_game_won_friend",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Event_Shared_game_won_friend");
        }
    }
    public static void Event_Shared_pack_opened(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_pack_opened",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Event_Shared_pack_opened");
        }
    }
    public static void Event_Get_Friend_Refered(int Coins_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Get_Friend_Refered",
        new Parameter("Coins_Won_Number", Coins_Won_Number)
        );
    }
    public static void Event_Coins_Won_because_ads(int Coins_Won_Number)
    {
        // This one-int overload sends the ad-reward event; the two overloads with string arguments
        // further down share its name but send different events, and C# picks among them by the
        // argument types at each call site.
        FirebaseAnalytics.LogEvent("Ads_Coins_Won_because_ads",
        new Parameter("Coins_Won_Number", Coins_Won_Number)
        );
    }
    public static void Event_Coins_Won_double_finish_game(int Extra_Coins, int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Ads_Coins_Won_double_finish_game",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Extra_Coins", Extra_Coins)
        );
        if (log)
        {
            Debug.Log("Event_Coins_Won_double_finish_game: " + Extra_Coins);
        }
    }
    public static void Event_Interstitial_finished_game(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Ads_Interstitial_finished_game",
        new Parameter("Division_Number", Division_Number)
        );
    }
    public static void Event_Lost_For_Disconnect()
    {
        // The disconnect results carry no tournament flag and no division, unlike the regular
        // finish events.
        FirebaseAnalytics.LogEvent("Game_Game_Lost_Desconexion"
        );
    }
    public static void Event_Won_For_Disconnect()
    {
        FirebaseAnalytics.LogEvent("Game_Game_Won_Desconexion"
        );
    }
    public static void Event_Game_Lost_Begin_First()
    {
        FirebaseAnalytics.LogEvent("Game_Game_Lost_Begin_First"
        );
        if (log)
        {
            Debug.Log("Event_Game_Lost_Begin_First");
        }
    }
    public static void Finish_Game_Friend(int Division_Number, int Coins_Won_Number, int Players_Won_Number, int player_lost)
    {
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Friend",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Players_Won_Number", Players_Won_Number),
        new Parameter("player_lost", player_lost)
        );
        if (log)
        {
            Debug.Log("Finish_Game_Friend");
        }
    }
    public static void Match_With_Chat(int Division_Number, string emoji)
    {
        FirebaseAnalytics.LogEvent("Game_Match_With_Chat",
        new Parameter("Division_Number", Division_Number),
        new Parameter("emoji", emoji)
        );
        if (log)
        {
            Debug.Log("Match_With_Chat");
        }
    }
    public static void Show_double_finish_game(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Ads_Show_double_finish_game",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Show_double_finish_game");
        }
    }
    public static void Arena_Enter_Arena_Coins(int Division_Number, int Coins_Lost_Number, int Crystals_Lost_Number)
    {
        FirebaseAnalytics.LogEvent("Arena_Enter_Arena_Coins",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Lost_Number", Coins_Lost_Number),
        new Parameter("Crystals_Lost_Number", Crystals_Lost_Number)
        );
        if (log)
        {
            Debug.Log("Arena_Enter_Arena_Coins");
        }
    }
    public static void Arena_Enter_Arena_Payment(int Division_Number)
    {
        // The event name uses the Tournaments prefix, so this entry appears as
        // Tournaments_Enter_Tournament_Payment in reports even though the method sits with the
        // Arena methods.
        FirebaseAnalytics.LogEvent("Tournaments_Enter_Tournament_Payment",
        new Parameter("Division_Number", Division_Number)
        );
        if (log)
        {
            Debug.Log("Arena_Enter_Arena_Payment");
        }
    }
    public static void Arena_Finished_Arena(int Division_Number, int Number_Matches_Won, int Coins_Won_Number, int Warriors_Won_Number, int Crystals_Won_Number, int Experience_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Arena_Finished_Arena",
        new Parameter("Number_Matches_Won", Number_Matches_Won),
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Warriors_Won_Number", Warriors_Won_Number),
        new Parameter("Crystals_Won_Number", Crystals_Won_Number),
        new Parameter("Experience_Won_Number", Experience_Won_Number)
        );
        if (log)
        {
            Debug.Log("Arena_Finished_Arena");
        }
    }

    public static void Enter_Arena_Free(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Enter_Arena_Free"
        );
        if (log)
        {
            Debug.Log("Enter_Arena_Free");
        }
    }
    public static void Show_Screen_Review(string placement, string response)
    {
        // Both branches below overwrite this 0, so it never reaches the event.
        int division = 0;
        // In the top division the legend rank is reported in place of the league: if league 10
        // were the maximum and the player had legendRank 4, Division_Number would be 4, while a
        // player in league 6 sends 6; DivisionManager.instance and User.instance must both be set.
        if (DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            division = User.instance.legendRank;
        }
        else
        {
            division = User.instance.league;
        }
        // Placement and response are joined with one space, for example "menu" and "yes" give
        // "menu yes", so both arrive in the single Placement parameter.
        string resp = placement + " " + response;
        FirebaseAnalytics.LogEvent("Reviews_Show_Screen_Review",
        new Parameter("Placement", resp),
        new Parameter("Division_Number", division)
        );
        if (log)
        {
            Debug.Log("Show_Screen_Review: " + placement);
        }
    }
    public static void Event_Mission_Appear(int type, int level, int rarity)
    {
        int totalCartas = User.instance.collection.Count;
        // The label from GetMissionLabel is the only parameter sent.
        FirebaseAnalytics.LogEvent("Missions_Mission_Appear",
        new Parameter("Tipo-Nivel", GetMissionLabel(type, level, rarity))
        );
    }
    static string GetMissionLabel(int type, int level, int rarity)
    {
        // Joins type and level with a dash and adds a third part only for a positive rarity: type
        // 3, level 2, rarity 0 gives "3-2", rarity 4 gives "3-2-4", and a negative rarity is
        // dropped like zero.
        return type + "-" + level + (rarity > 0 ? "-" + rarity : string.Empty);
    }
    public static void Event_Mission_Finished(int type, int level, int rarity)
    {

        FirebaseAnalytics.LogEvent("Missions_Mission_Finished",
        new Parameter("TipoNivel", GetMissionLabel(type, level, rarity))
        );
        if (log)
        {
            Debug.LogError("Missions_Mission_Finished:" + GetMissionLabel(type, level, rarity));
        }
    }
    public static void Event_Get_Prize_Missions(int Division_Number, int Coins_Won_Number, int Warriors_Won_Number, int Crystals_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Missions_Get_Prize_Missions",
        new Parameter("Division_Number", Division_Number),
        new Parameter("Coins_Won_Number", Coins_Won_Number),
        new Parameter("Warriors_Won_Number", Warriors_Won_Number),
        new Parameter("Crystals_Won_Number", Crystals_Won_Number)
        );
        if (log)
        {
            Debug.LogError("Missions_Get_Prize_Missions:" + Coins_Won_Number + Warriors_Won_Number + Crystals_Won_Number);
        }
    }
    public static void Event_Replace_Mission_Video(int type, int level, int rarity)
    {

        // Builds the same label format as the other mission events, so appear, finish and replace
        // entries for one mission share the same label value.
        FirebaseAnalytics.LogEvent("Missions_Replace_Mission_Video",
        new Parameter("Tipo-Nivel", GetMissionLabel(type, level, rarity))
        );
    }
    #region Prizes
    public static void Daily_Bonus_Prize(DailyBonusData monedas, DailyBonusData gemas)
    {
        // Any exception in the try, such as a null argument or a currentBonusIndex past the end of
        // an array, is caught and only prints NO DAiLY BONUS, ungated by log; no event is sent
        // then, but the method still reaches the log check below.
        try
        {
            FirebaseAnalytics.LogEvent("Daily_Bonus_Prize",
            new Parameter("Num_Day_Daily_Bonus", monedas.currentBonusIndex),
            new Parameter("Coins_Won_Number", monedas.gemsArray[monedas.currentBonusIndex]),
            new Parameter("Warriors_Won_Number", 0),
            new Parameter("Crystals_Won_Number", gemas.gemsArray[monedas.currentBonusIndex])
            );
        }
        catch
        {
            Debug.Log("NO DAiLY BONUS");
        }
        if (log)
        {
            Debug.Log("Daily_Bonus_Prize");
        }
    }
    public static void Event_Coins_Won_because_ads(string ID_payment, string Product_Buyed, float Revenue)
    {
        FirebaseAnalytics.LogEvent("Event_Coins_Won_because_ads",
        new Parameter("ID_payment", ID_payment),
        new Parameter("Product_Buyed", Product_Buyed),
        new Parameter("Revenue", Revenue),
        new Parameter("CurrencyCode", "EUR")
        );
    }

    public static void Event_Coins_Won_because_ads(string ID_paymen, string Product_Buyed, string Product_ID, float price)
    {
        FirebaseAnalytics.LogEvent("Event_Coins_Won_because_ads",
        new Parameter("ID_paymen", ID_paymen),
        new Parameter("Product_Buyed", Product_Buyed),
        new Parameter("Product_ID", Product_ID),
        new Parameter("price", price),
        new Parameter("CurrencyCode", "EUR")
        );
    }
    public static void product_buyed(string transactionIdentifier, string productIdentifier, float price, int cantidad, string CurrencyCode, Payments.TypeProduct typeProduct)
    {
        // For example, a price of 10 becomes 7 here and, with cantidad 2, is sent as 3.5.
        price *= 0.7f;//Ponemos el precio de promocion del 30% fijo

        string parameter = string.Empty;
        // Offer, Gems, PackPremium and Tournament map to the labels Offer, Packs, PremiumPacks and
        // Tournament; any other TypeProduct leaves parameter as string.Empty.
        if (typeProduct == Payments.TypeProduct.Offer)
        {
            parameter = "Offer";
        }
        else if (typeProduct == Payments.TypeProduct.Gems)
        {
            parameter = "Packs";
        }
        else if (typeProduct == Payments.TypeProduct.PackPremium)
        {
            parameter = "PremiumPacks";
        }
        else if (typeProduct == Payments.TypeProduct.Tournament)
        {
            parameter = "Tournament";
        }
        // price is a float, so price / cantidad is floating-point division: 3 units at a reduced
        // price of 7 give about 2.333, and a cantidad of 0 with a non-zero price gives infinity
        // instead of throwing.
        FirebaseAnalytics.LogEvent("product_buyed",
        new Parameter("transactionIdentifier", transactionIdentifier),
        new Parameter("productIdentifier", productIdentifier),
        new Parameter("type", parameter),
        new Parameter("cantidad", cantidad),
        new Parameter("price / cantidad", price / cantidad),
        new Parameter("CurrencyCode", "EUR")
        );
        if (log)
        {
            // The printed price is the value after the 0.7 multiplication, not the argument as
            // passed.
            Debug.LogError("Product_Buyed: " + transactionIdentifier + " " + productIdentifier + " " + price);
        }
    }
    #endregion
    public static void userID()
    {
        // Sets Firebase's user id to User.instance.id as text; it must run after User.instance has
        // its id, and calling it again replaces the earlier id.
        FirebaseAnalytics.SetUserId(User.instance.id.ToString());
        if (log)
        {
            Debug.Log("User ID: " + User.instance.id);
        }
    }
    /// <summary>
    /// An instance coroutine rather than a static method, because StartCoroutine in Awake runs it
    /// on this MonoBehaviour.
    /// </summary>
    IEnumerator Espera_Sesenta()
    {
        // WaitForSeconds counts scaled game time, so a Time.timeScale of 0 pauses the countdown.
        yield return new WaitForSeconds(60);
        AnalyticsFTB.Sixty_secs_ingame();
        // The flag is stored only after the event is sent, so quitting before 60 seconds leaves
        // sesenta at 0 and the next launch waits again from zero.
        PlayerPrefs.SetInt("sesenta", 1);
    }
    IEnumerator Espera_CientoOchenta()
    {
        // Same pattern as Espera_Sesenta with a 180-second wait and the cientoOchenta key; the two
        // flags are independent, so a 100-second session records only the 60-second milestone.
        yield return new WaitForSeconds(180);
        AnalyticsFTB.oneHundredAndAighty_secs_ingame();
        PlayerPrefs.SetInt("cientoOchenta", 1);
    }

}
