// Stand-in for VoxelBusters NativePlugins' NotificationService, CrossPlatformNotification and their enums: scheduled local notifications are kept in a list that can be read back; with the PUSH_SERVICE_URL setting, registering gives the device id as the push token and the remote notifications kept there for it arrive, fetched each second.
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE,
        MINUTE,
        HOUR,
        DAY,
        WEEK,
        MONTH,
        YEAR
    }

    public delegate void RegisterForRemoteNotificationCompletion(string _deviceToken, string _error);

    public delegate void ReceivedNotificationResponse(CrossPlatformNotification _notification);

    public class NotificationService
    {
        public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

        private readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();
        private int nextId;
        private RemoteNotificationReceiver receiver;

        // The local notifications scheduled and not cancelled, in scheduling order.
        public IList<CrossPlatformNotification> ScheduledLocalNotifications
        {
            get { return scheduled.AsReadOnly(); }
        }

        /// <summary>
        /// The remote registration also happens here, and only on the first call that finds the
        /// setting, with the event raised at once. The plugin only registers the notification types
        /// here and registers for remote notifications in a separate call.
        /// </summary>
        public void RegisterNotificationTypes(NotificationType _notificationTypes)
        {
            string service = Environment.GetEnvironmentVariable("PUSH_SERVICE_URL");
            if (string.IsNullOrEmpty(service) || receiver != null)
            {
                return;
            }
            GameObject go = new GameObject("RemoteNotifications");
            UnityEngine.Object.DontDestroyOnLoad(go);
            receiver = go.AddComponent<RemoteNotificationReceiver>();
            receiver.url = service.TrimEnd('/') + "/" + SystemInfo.deviceUniqueIdentifier;
            if (DidFinishRegisterForRemoteNotificationEvent != null)
            {
                DidFinishRegisterForRemoteNotificationEvent(SystemInfo.deviceUniqueIdentifier, null);
            }
        }

        internal static void Receive(CrossPlatformNotification _notification)
        {
            if (DidReceiveRemoteNotificationEvent != null)
            {
                DidReceiveRemoteNotificationEvent(_notification);
            }
        }

        /// <summary>
        /// The empty body leaves everything as it was, including the scheduled list. The plugin
        /// clears the app's delivered notifications from the device's notification area.
        /// </summary>
        public void ClearNotifications()
        {
        }

        public string ScheduleLocalNotification(CrossPlatformNotification _notification)
        {
            nextId++;
            _notification.ID = nextId.ToString();
            scheduled.Add(_notification);
            Debug.Log("Local notification " + _notification.ID + " at " + _notification.FireDate + ": " + _notification.AlertBody);
            return _notification.ID;
        }

        public void CancelAllLocalNotification()
        {
            scheduled.Clear();
        }
    }

    // The hidden object that fetches, each second, the notifications the push service keeps for this device.
    public class RemoteNotificationReceiver : MonoBehaviour
    {
        internal string url;
        private float next;

        private void Update()
        {
            if (Time.time < next)
            {
                return;
            }
            next = Time.time + 1f;
            WWW www = new WWW(url);
            if (!string.IsNullOrEmpty(www.error))
            {
                return;
            }
            foreach (JSONNode push in JSON.Parse(www.text).Childs)
            {
                Hashtable userInfo = new Hashtable();
                foreach (string key in push.Keys)
                {
                    userInfo[key] = push[key].Value;
                }
                NotificationService.Receive(new CrossPlatformNotification { UserInfo = userInfo });
            }
        }
    }

    public class CrossPlatformNotification
    {
        public string ID { get; internal set; }
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }
    }
}
