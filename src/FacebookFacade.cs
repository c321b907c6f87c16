using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's one door to Facebook: login, friends, profile pictures and invites. It lives in the
/// Loading scene and survives scene loads. An observer is called once, when its event happens.
/// </summary>
public class FacebookFacade : MonoBehaviour
{
    public enum Events
    {
        DoLogin,
        DoServerLogin,
        LoadImage,
        LoadFriends
    }

    public static FacebookFacade instance;
    public static string userFBId = string.Empty;

    public string deepLink;

    private static List<FacebookFriendData> friends = new List<FacebookFriendData>();
    private Dictionary<string, Sprite> pictures = new Dictionary<string, Sprite>();
    private Dictionary<string, List<Action>> observers = new Dictionary<string, List<Action>>();

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        FB.Init(OnInitComplete);
    }

    private void OnInitComplete()
    {
        FB.GetAppLink(OnAppLink);
    }

    private void OnAppLink(IAppLinkResult result)
    {
        if (!string.IsNullOrEmpty(result.Url))
        {
            deepLink = result.Url;
        }
    }

    public static bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// The Facebook session is the one of the account the game is linked to.
    /// </summary>
    public static bool IsCorrectFacebookUser()
    {
        return IsLoggedIn() && userFBId != string.Empty && userFBId == User.instance.idFB;
    }

    public static void LogOut()
    {
        FB.LogOut();
        userFBId = string.Empty;
        friends.Clear();
    }

    public static void InviteFriends()
    {
        FB.AppRequest(I18NDictionary.Get("facebook", "invite_message", "Come and play with me!"), callback: OnInviteResult);
    }

    private static void OnInviteResult(IAppRequestResult result)
    {
        Debug.Log("Facebook invite: " + (result.Cancelled ? "cancelled" : result.Error ?? "sent"));
    }

    /// <summary>
    /// Asks Facebook for the friends who play the game; LoadFriends observers run when the list
    /// is there. Without a session the list is empty.
    /// </summary>
    public static void GetFriends()
    {
        if (!IsLoggedIn())
        {
            friends.Clear();
            instance.Notify(Events.LoadFriends, null);
            return;
        }
        FB.API("/me/friends?fields=id,name", HttpMethod.GET, instance.OnFriends);
    }

    private void OnFriends(IGraphResult result)
    {
        friends.Clear();
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            JSONNode data = JSON.Parse(result.RawResult)["data"];
            for (int i = 0; i < data.Count; i++)
            {
                FacebookFriendData friend = new FacebookFriendData();
                friend.id = data[i]["id"].Value;
                friend.name = data[i]["name"].Value;
                friend.img = PictureURL(friend.id);
                friend.registered = true;
                friends.Add(friend);
            }
        }
        Notify(Events.LoadFriends, null);
    }

    public static string[] GetFriendsID()
    {
        return friends.ConvertAll(friend => friend.id).ToArray();
    }

    public static List<FacebookFriendData> GetFriendsList()
    {
        return friends;
    }

    public static FacebookFriendData GetFriendData(string id)
    {
        return friends.Find(friend => friend.id == id);
    }

    /// <summary>
    /// name is the Photon user id, which is the Facebook id for players linked to Facebook.
    /// </summary>
    public static void SetFriendStatus(string name, int status)
    {
        FacebookFriendData friend = GetFriendData(name);
        if (friend != null)
        {
            friend.status = status;
        }
    }

    /// <summary>
    /// An observer given an fbId runs when that picture arrives; one without runs for any.
    /// </summary>
    public void AddObserver(Events evt, Action callback, string fbId = null)
    {
        string key = evt + "|" + fbId;
        if (!observers.ContainsKey(key))
        {
            observers[key] = new List<Action>();
        }
        observers[key].Add(callback);
    }

    private void Notify(Events evt, string fbId)
    {
        Call(evt + "|" + fbId);
        if (fbId != null)
        {
            Call(evt + "|");
        }
    }

    private void Call(string key)
    {
        List<Action> callbacks;
        if (!observers.TryGetValue(key, out callbacks))
        {
            return;
        }
        observers.Remove(key);
        foreach (Action callback in callbacks)
        {
            // A callback whose component was destroyed meanwhile is skipped.
            if (callback.Target == null || !callback.Target.Equals(null))
            {
                callback();
            }
        }
    }

    /// <summary>
    /// autoLogin is the silent login of an account already linked; a login from a button also
    /// links the account on the server (DoServerLogin).
    /// </summary>
    public void DoLogin(bool autoLogin)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result => OnLogin(result, autoLogin));
    }

    private void OnLogin(ILoginResult result, bool autoLogin)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
        {
            Debug.Log("Facebook login: " + (result.Cancelled ? "cancelled" : result.Error));
            return;
        }
        userFBId = AccessToken.CurrentAccessToken.UserId;
        Notify(Events.DoLogin, null);
        if (autoLogin)
        {
            LoadProfile();
            return;
        }
        // The server links the account to this Facebook id and answers it as idFB.
        Services.instance.Login(() =>
        {
            Notify(Events.DoServerLogin, null);
            LoadProfile();
        }, userFBId);
    }

    private void LoadProfile()
    {
        LoadRivalImage(userFBId);
        GetFriends();
    }

    public Sprite GetImage(string fbId)
    {
        Sprite picture;
        if (fbId == null || !pictures.TryGetValue(fbId, out picture))
        {
            return null;
        }
        return picture;
    }

    /// <summary>
    /// Fetches a profile picture once; LoadImage observers of that id run when it is there.
    /// Pictures are only fetched with a Facebook session.
    /// </summary>
    public void LoadRivalImage(string fbId)
    {
        if (string.IsNullOrEmpty(fbId) || !IsLoggedIn())
        {
            return;
        }
        if (pictures.ContainsKey(fbId))
        {
            Notify(Events.LoadImage, fbId);
            return;
        }
        RemoteImageRepository.GetRemoteImageAsync(PictureURL(fbId), (Sprite picture) =>
        {
            pictures[fbId] = picture;
            Notify(Events.LoadImage, fbId);
        });
    }

    public void RemovePicture(string fbId)
    {
        if (fbId != null)
        {
            pictures.Remove(fbId);
        }
    }

    private static string PictureURL(string fbId)
    {
        return "https://graph.facebook.com/" + fbId + "/picture?width=128&height=128";
    }
}
