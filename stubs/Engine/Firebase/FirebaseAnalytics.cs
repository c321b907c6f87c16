// Stand-in for Firebase.Analytics (FirebaseAnalytics, Parameter): every event and setting is written to the log.
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string name;
        internal string value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
            : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
        {
        }

        public Parameter(string parameterName, double parameterValue)
            : this(parameterName, parameterValue.ToString(CultureInfo.InvariantCulture))
        {
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string UserPropertySignUpMethod = "sign_up_method";

        /// <summary>
        /// Only logged here; the real call switches collection on or off, while this stub logs
        /// events either way.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            Debug.Log("Firebase analytics collection enabled: " + enabled);
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("Firebase user property " + name + " = " + property);
        }

        public static void SetUserId(string userId)
        {
            Debug.Log("Firebase user id " + userId);
        }

        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        /// <summary>
        /// Events only reach the local log here; nothing goes to the Analytics service.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Firebase event " + name + " {" + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)) + "}");
        }
    }
}
