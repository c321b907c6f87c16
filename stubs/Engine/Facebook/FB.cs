// Stand-in for the Facebook SDK's Facebook.Unity.FB: a login succeeds as the user the FACEBOOK_USER setting names (else it answers cancelled), the Graph call /me/friends answers the friends FACEBOOK_FRIENDS lists ("id:name,..."), other Graph calls answer an error, dialogs answer cancelled, app events are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            AccessToken.CurrentAccessToken = null;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// The permissions are ignored here; the real SDK asks the user for them in its login
        /// dialog.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string user = Environment.GetEnvironmentVariable("FACEBOOK_USER");
            if (!string.IsNullOrEmpty(user))
            {
                AccessToken.CurrentAccessToken = new AccessToken(user);
            }
            Debug.Log(IsLoggedIn ? "FB: logged in as " + user : "FB: login cancelled");
            if (callback != null)
            {
                callback(new FacebookResult(!IsLoggedIn, null));
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null)
            {
                callback(new FacebookResult(false, null));
            }
        }

        /// <summary>
        /// No dialog is shown and every argument but the message is ignored; the result always
        /// comes back cancelled.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log("FB: app request dialog closed: " + message);
            if (callback != null)
            {
                callback(new FacebookResult(true, null));
            }
        }

        /// <summary>
        /// The method and form data are never sent anywhere, and no query other than /me/friends
        /// gets data back.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            if (IsLoggedIn && query.StartsWith("/me/friends"))
            {
                string list = Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS");
                JsonArray data = new JsonArray((list == null ? "" : list).Split(',', StringSplitOptions.RemoveEmptyEntries)
                    .Select(f => (JsonNode)new JsonObject { ["id"] = f.Split(':')[0], ["name"] = f.Substring(f.IndexOf(':') + 1) }).ToArray());
                Debug.Log("FB: API " + query + " answered " + data.Count + " friends");
                callback(new FacebookResult(false, null, new JsonObject { ["data"] = data }.ToJsonString()));
                return;
            }
            Debug.Log("FB: API " + method + " " + query + " answered: not logged in");
            if (callback != null)
            {
                callback(new FacebookResult(false, "Not logged in"));
            }
        }

        /// <summary>
        /// The value and parameters are only logged here, and the parameters are dropped from the
        /// line; the real SDK sends the event to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB app event: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
        }
    }
}
