// Stand-in for the AppsFlyer SDK's AppsFlyer class: attribution events are written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer
{
    public static void trackEvent(string eventName, string eventValue)
    {
        Debug.Log("AppsFlyer event " + eventName + " " + eventValue);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("AppsFlyer event " + eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
