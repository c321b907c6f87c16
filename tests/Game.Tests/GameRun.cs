using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does: the server stand-in on a free loopback port, a fresh device
// (its own data folder), "Loading" opened and the loop stepped until the given scene runs.
public abstract class GameRun : IDisposable
{
    protected static readonly Server.GameServer server = new Server.GameServer();

    static GameRun()
    {
        Services.serverUrl = server.Start().TrimEnd('/');
    }

    protected GameRun()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        User.instance = new User();
        Settings(null, null);
    }

    // The settings that name the Facebook user and friends ("id:name,..."; none: a login answers
    // cancelled), the friends online on Photon, the rooms other devices hold there and, with a user, the
    // push service (the server's part).
    protected static void Settings(string facebookUser, string friends, string online = null, string rooms = null)
    {
        Environment.SetEnvironmentVariable("FACEBOOK_USER", facebookUser);
        Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", friends);
        Environment.SetEnvironmentVariable("PHOTON_ONLINE", online);
        Environment.SetEnvironmentVariable("PHOTON_ROOMS", rooms);
        Environment.SetEnvironmentVariable("PUSH_SERVICE_URL", facebookUser == null ? null : Services.serverUrl + "/push");
    }

    protected Server.PlayerState Player => server.Player(SystemInfo.deviceUniqueIdentifier);

    // Starts the game; with tutorialDone the server's player has finished the tutorial, so Home opens.
    protected void Start(bool tutorialDone = true)
    {
        if (tutorialDone)
        {
            Player.TutorialDone = true;
        }
        Engine.Start("Loading");
        string scene = tutorialDone ? "Home" : "Tutorial";
        Assert.True(Engine.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == scene, 30), "scene " + scene);
        Engine.RunSeconds(2);
    }

    protected static T Live<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    // The rival plays that card at that level on a cell, sent as the rival's client sends its play
    // (the card's catalogue record with "nivel"), and the event is handled.
    protected static void RivalPlays(int card, int level, int row, int column)
    {
        SimpleJSON.JSONNode sent = SimpleJSON.JSON.Parse(CardRepository.Instance.GetCardData(card).rawData.ToString());
        sent["nivel"] = level.ToString();
        sent["skill"] = "0";
        var play = new ExitGames.Client.Photon.Hashtable { [(byte)1] = card, [(byte)2] = row, [(byte)3] = column, [(byte)4] = sent.ToString() };
        Assert.True(PhotonNetwork.RaiseEventAsRival(NetworkManager.EvTileClick, play));
        Engine.Step();
    }

    protected static bool RunUntil(Func<bool> cond, float seconds = 60)
    {
        return Engine.RunUntil(cond, seconds);
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
