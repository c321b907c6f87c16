/*
 * Keeps one persistent instance that handles three kinds of notification work: it records the
 * device token from remote-notification registration, passes incoming friend match requests and
 * cancellations to FriendRequestManager, and schedules local reminder notifications. The push
 * handlers are attached in OnEnable and removed in OnDisable. InitPushes must run with the config
 * JSON before LocalPushesSchedeule does anything useful, because all seventeen flags start false
 * and scheduling stops right after cancelling pending notifications when the general flag is off.
 * Each scheduling pass cancels every local notification, then works out delays from the current
 * UTC Unix time and the User's registration and season timestamps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using SimpleJSON;

public class PushServiceManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; when a second instance wakes, the older one's GameObject is destroyed and the
    /// newest becomes the instance.
    /// </summary>
    public static PushServiceManager instance;

    /// <summary>
    /// Lets only the first non-empty device token through; registration callbacks after that are
    /// ignored for the life of this instance.
    /// </summary>
    bool tokenRegistered = false;


    #region Local pushes vars

    /// <summary>
    /// Master switch for LocalPushesSchedeule; set only by InitPushes when
    /// config_localPushes_general is positive.
    /// </summary>
    bool localPushes_general = false;

    /// <summary>
    /// Per-reminder switches, each true only when its config_localPushes_N value is above zero.
    /// </summary>
    bool localPushes_1 = false;
    bool localPushes_2 = false;
    bool localPushes_3 = false;
    bool localPushes_4 = false;
    bool localPushes_5 = false;
    bool localPushes_6 = false;
    bool localPushes_7 = false;
    bool localPushes_8 = false;
    bool localPushes_9 = false;
    bool localPushes_10 = false;
    bool localPushes_11 = false;
    bool localPushes_12 = false;
    bool localPushes_13 = false;
    bool localPushes_14 = false;
    bool localPushes_15 = false;
    bool localPushes_16 = false;

    #endregion

	public PushServiceManager ()
	{
	}

	private void Awake()
	{
        // A leftover instance is logged as an error and its GameObject destroyed, so this newer
        // one takes over.
        if (instance != null) {
            Debug.LogError("PushServiceManager is \"Don't destroy\" !! Any instance outside from Loading scene must be deleted");
            Destroy (instance.gameObject);
        }

        instance = this;

        // Keeps the object alive across scene loads so the handlers and flags persist.
        DontDestroyOnLoad(gameObject);
	}

	public void InitPushes(JSONNode data)
	{
        // With the general value at zero or below this returns at once, leaving every flag as a
        // previous call left it and registering no notification types.
        if (data["config_localPushes_general"].AsInt <= 0)
            return;

        // The per-reminder flags below are read only when the general value is positive.
        localPushes_general = true;

        localPushes_1 =  (data["config_localPushes_1"].AsInt > 0);
        localPushes_2 =  (data["config_localPushes_2"].AsInt > 0);
        localPushes_3 =  (data["config_localPushes_3"].AsInt > 0);
        localPushes_4 =  (data["config_localPushes_4"].AsInt > 0);
        localPushes_5 =  (data["config_localPushes_5"].AsInt > 0);
        localPushes_6 =  (data["config_localPushes_6"].AsInt > 0);
        localPushes_7 =  (data["config_localPushes_7"].AsInt > 0);
        localPushes_8 =  (data["config_localPushes_8"].AsInt > 0);
        localPushes_9 =  (data["config_localPushes_9"].AsInt > 0);
        localPushes_10 = (data["config_localPushes_10"].AsInt > 0);
        localPushes_11 = (data["config_localPushes_11"].AsInt > 0);
        localPushes_12 = (data["config_localPushes_12"].AsInt > 0);
        localPushes_13 = (data["config_localPushes_13"].AsInt > 0);
        localPushes_14 = (data["config_localPushes_14"].AsInt > 0);
        localPushes_15 = (data["config_localPushes_15"].AsInt > 0);
        localPushes_16 = (data["config_localPushes_16"].AsInt > 0);

        // Si la config está activada, habilitamos la vinculación a las notificaciones locales

        NPBinding.NotificationService.ClearNotifications();
        // Notification types are registered with badge, sound and alert only when the config
        // enables local pushes.
        NPBinding.NotificationService.RegisterNotificationTypes((NotificationType.Badge | NotificationType.Sound | NotificationType.Alert));
    }

	private void OnEnable()
	{
        // Subscribing here and unsubscribing in OnDisable keeps one handler per event even if the
        // component is disabled and enabled again.
        NotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent += DidReceiveRemoteNotificationEvent;
	}

	private void OnDisable()
	{
        NotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent -= DidReceiveRemoteNotificationEvent;
	}

    void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
    {
        // The _error argument is not inspected; a null or empty token is skipped without setting
        // tokenRegistered, so a later callback can still register.
        if (tokenRegistered || string.IsNullOrEmpty(_deviceToken))
            return;

        tokenRegistered = true;
        // The accepted token goes both to Services for storage and onto the User.
        Services.instance.StoreDeviceToken(_deviceToken);
        User.instance.deviceToken = _deviceToken;
    }

    void DidReceiveRemoteNotificationEvent (CrossPlatformNotification _notification)
    {
        // Notifications without UserInfo are ignored entirely.
        if (_notification.UserInfo != null)
        {
            FriendRequestManager requestManager = FriendRequestManager.GetInstance ();
            if (requestManager == null)
            {
                // With no FriendRequestManager available the notification is dropped.
                return;
            }

            // Request
            if (_notification.UserInfo["type"].ToString().Equals("1"))
            {
                // Type "1" is a match request; the sender's idFB from the payload identifies who
                // sent it.
                requestManager.ReceiveMatchRequest (_notification.UserInfo["idFB"].ToString());
            }

            // Cancel request
            if (_notification.UserInfo["type"].ToString().Equals("2"))
            {
                // Type "2" cancels a request; the two type checks are independent of each other.
                requestManager.CancelRequest();
            }
        }
    }

    #region Schedule local pushes

    /// <summary>
    /// Cancels every pending local notification, then schedules each enabled reminder with a delay
    /// in seconds from now; calling it again replaces the whole set.
    /// </summary>
    public void LocalPushesSchedeule()
    {
        // Cancelamos todas las notificaciones
        NPBinding.NotificationService.CancelAllLocalNotification();

        if (!localPushes_general)
            return;

        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Current time as whole Unix seconds, the same scale as the User timestamps subtracted
        // below.
        int timestamp = (int) (System.DateTime.UtcNow.Subtract(epochStart).TotalSeconds);

        double hora = 3600;
        double dia = 24 * hora;
        // Seconds until the season ends and until the next one starts; either goes negative once
        // that moment has passed.
        double fin_de_temporada = User.instance.season_end - timestamp;
        double inicio_de_prox_temporada = User.instance.season_next - timestamp;
        double tiempo_registrado = timestamp - User.instance.registerDate;
        double tiempo_temporada = timestamp - User.instance.season_start;
        // The "more than 3 days" condition holds once at least 259200 seconds have passed since
        // registration.
        bool usuario_lleva_mas_de_3_dias = (tiempo_registrado >= 3 * dia);

        if (
            localPushes_1
            && tiempo_registrado <= dia 
       	   )
    	{
		    // Fires when the first day since registration is complete; for a user registered 6
		    // hours ago the delay is 86400 - 21600 = 64800 seconds.
		    var notificacion = LocalPush(
		    	(long) (dia - tiempo_registrado),
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                User.instance.FreeTournament ? I18NDictionary.Get("pushes", "local_push_1_cont", "¿Has jugado ya tu primer torneo gratis?") : I18NDictionary.Get("pushes", "local_push_1_cont_alt", "¿Has recogido tu premio diario?")
		    );

		    // The body text switches on FreeTournament, and the third argument to Get is the
		    // fallback text.
		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Fires a fixed 2 days from now, whatever the season or registration state.
		if (localPushes_2)
		{
		    var notificacion = LocalPush(
		    	(long) (2 * dia),
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
		    	I18NDictionary.Get("pushes", "local_push_2_cont", "¡Se te están acumulando los premios!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Fires a fixed 4 days from now.
		if (localPushes_3)
		{
		    var notificacion = LocalPush(
		    	(long) (4 * dia),
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
		    	I18NDictionary.Get("pushes", "local_push_3_cont", "¿Seguro que quieres quedarte atrás? Tus guerreros te necesitan")
		    );
		    
		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Only while the next season has not started; with it one day away the delay is 86400 +
		// 259200 + 75600 = 421200 seconds.
		if (localPushes_4 && inicio_de_prox_temporada >= 0)
		{
		    var notificacion = LocalPush(
		    	(long) (inicio_de_prox_temporada + (3 * dia) + (21 * hora)), // Nueva temporada + 3 días + 21 horas para que sea las 12 de la mañana
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_4_cont", "Nueva temporada, nuevas batallas. ¿Has recogido ya tu recompensa?")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Fires 3 hours short of day 5 of the season; the condition keeps the delay positive.
		if (localPushes_5 && tiempo_temporada < (5 * dia) - (3 * hora))
		{
		    // Delay counts from season_start rather than now; two days into the season it is
		    // 432000 - 10800 - 172800 = 248400 seconds.
		    var notificacion = LocalPush(
		    	(long) ((User.instance.season_start + ((5 * dia) - (3 * hora))) - timestamp), // A las 12 del medio día del quinto día desde el inicio de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_5_cont", "Nuevos guerreros, nuevas competiciones ¡Vamos!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Same day-7 target, but also needs the user registered for at least 3 days.
		if (localPushes_6 && usuario_lleva_mas_de_3_dias && tiempo_temporada < (7 * dia) - (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((User.instance.season_start + ((7 * dia) - (3 * hora))) - timestamp), // A las 12 del medio día del séptimo día desde el inicio de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_6_cont", "¡Hay cosas nuevas que todavía no has visto!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Day-10 target measured from season start, with no registration condition.
		if (localPushes_7 && tiempo_temporada < (10 * dia) - (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((User.instance.season_start + ((10 * dia) - (3 * hora))) - timestamp), // A las 12 del medio día del décimo día desde el inicio de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_7_cont", "¡Los eventos de esta semana son una locura!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Day-12 target, same form as the day-10 one.
		if (localPushes_8 && tiempo_temporada < (12 * dia) - (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((User.instance.season_start + ((12 * dia) - (3 * hora))) - timestamp), // A las 12 del medio día del duodécimo día desde el inicio de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_8_cont", "¡La temporada está en su mejor momento!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Uses <= unlike the earlier checks, so exactly at the boundary the delay is zero and the
		// notification is due immediately.
		if (localPushes_9 && usuario_lleva_mas_de_3_dias && tiempo_temporada <= (15 * dia) - (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((User.instance.season_start + ((15 * dia) - (3 * hora))) - timestamp), // A las 12 del medio día del décimo quinto día desde el inicio de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                 I18NDictionary.Get("pushes", "local_push_9_cont", "Reclutar nunca ha sido tan emocionante como lo es ahora.")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Days-before-end reminders are skipped once fewer than that many days and 3 hours remain;
		// with 12 days left the 10-day one fires in 2 days less 3 hours.
		if (localPushes_10 && usuario_lleva_mas_de_3_dias && fin_de_temporada >= (10 * dia) + (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((fin_de_temporada - (10 * dia)) - (3 * hora)), // A las 12 del medio día desde diez días antes de la finalización de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_10_cont", "Queda poco para que termine la temporada ¡No desistas ahora!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Seven days before season end less 3 hours; with 8 days left the delay is 86400 - 10800 =
		// 75600 seconds.
		if (localPushes_11 && usuario_lleva_mas_de_3_dias && fin_de_temporada >= (7 * dia) + (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((fin_de_temporada - (7 * dia)) - (3 * hora)), // A las 12 del medio día desde siete días antes de la finalización de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_11_cont", "Quedan 7 días para que termine la temporada.")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Three days before season end, same form as the one above.
		if (localPushes_12 && usuario_lleva_mas_de_3_dias && fin_de_temporada >= (3 * dia) + (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((fin_de_temporada - (3 * dia)) - (3 * hora)), // A las 12 del medio día desde tres días antes de la finalización de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_12_cont", "Quedan 3 días para que termine la temporada.")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// One day before season end, same form.
		if (localPushes_13 && usuario_lleva_mas_de_3_dias && fin_de_temporada >= (1 * dia) + (3 * hora))
		{
		    var notificacion = LocalPush(
		    	(long) ((fin_de_temporada - (1 * dia)) - (3 * hora)), // A las 12 del medio día desde un día antes de la finalización de la temporada
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_13_cont", "24 horas para que termine la temporada ¡Es hora de luchar!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Fires 21 hours after the next season begins, only while that start is still ahead and
		// the user has 3 or more days since registration.
		if (localPushes_14 && usuario_lleva_mas_de_3_dias && inicio_de_prox_temporada >= 0)
		{
		    var notificacion = LocalPush(
		    	(long) (inicio_de_prox_temporada + (21 * hora)), // Inicio de la temporada + 21 horas para que sea justo las 12 de la mañana
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_14_cont", "¡Nueva temporada, nuevos premios, nuevas batallas!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
		}

		// Requires OfferManager's remaining time to be greater than the value of dia, and then
		// fires one day from now.
		if (localPushes_16 && OfferManager.GetRemainingTime() > dia)
		{
		    var notificacion = LocalPush(
		    	(long) (dia),
		    	eNotificationRepeatInterval.NONE,
		    	Application.productName,
                I18NDictionary.Get("pushes", "local_push_16_cont", "¡Queda poco tiempo para que se acabe la oferta de principiante!")
		    );

		    NPBinding.NotificationService.ScheduleLocalNotification(notificacion);
        }

    }

	/// <summary>
	/// Builds an unscheduled notification; the fire time is the device's local clock plus
	/// _fireAfterSec, and titulo is used only as the Android content title.
	/// </summary>
	public CrossPlatformNotification LocalPush(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, string titulo, string contenido)
	{
	    // Extra data
	    IDictionary _userInfo = new Dictionary<string, string>();
		// UserInfo carries only the product name under "data", with no "type" key like the remote
		// payloads.
		_userInfo["data"] = Application.productName;

		// The iOS specific options
		CrossPlatformNotification.iOSSpecificProperties _iOSProperties	= new CrossPlatformNotification.iOSSpecificProperties ();
		_iOSProperties.HasAction										= true;
		// On iOS the alert action label is the product name.
		_iOSProperties.AlertAction										= Application.productName;

		// The android specific options
		CrossPlatformNotification.AndroidSpecificProperties _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties ();
		_androidProperties.ContentTitle                   				= titulo;
		_androidProperties.TickerText                     				= Application.productName;
		// Android large icon is referenced by this file name.
		_androidProperties.LargeIcon                      				= "AppIcon512.png";

	    CrossPlatformNotification _notification = new CrossPlatformNotification()
	    {
	        AlertBody       = contenido,
	        FireDate        = System.DateTime.Now.AddSeconds(_fireAfterSec),
	        RepeatInterval  = _repeatInterval,
	        UserInfo        = _userInfo,
	        iOSProperties   = _iOSProperties,
	        AndroidProperties = _androidProperties
	    };

	    return _notification;
	}

    #endregion
}
