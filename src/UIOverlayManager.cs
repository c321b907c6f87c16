/*
 * Static factory for overlays and popups. Each method loads a prefab from Resources by path,
 * instantiates it, and usually parents it under the overlay canvas with worldPositionStays false.
 * It then passes its arguments to the prefab's component. The canvas transform is cached in a
 * static field, set through SetMainCanvasOverlay or found lazily on first use. Some methods leave
 * the object unparented, CrearOverlayFinTorneo takes a caller-given parent, and ValoraApp parents
 * to CanvasOverlayManager instead. The casts and GetComponent calls expect the prefab to exist at
 * its path and to carry the named component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class UIOverlayManager
{
    /// <summary>
    /// Unity's overloaded == treats a destroyed object as null, so after the canvas is destroyed
    /// the lookup below runs again.
    /// </summary>
    private static Transform mainTransformCanvasOverlay;

    public static void SetMainCanvasOverlay(Transform transformCanvasOverlay)
    {
        mainTransformCanvasOverlay = transformCanvasOverlay;
    }

    private static Transform GetMainCanvasOverlay()
    {
        if (mainTransformCanvasOverlay == null)
        {
            // The lookup prefers an object named "CanvasOverlay" and otherwise uses the first
            // Canvas found. If no Canvas exists, reading .transform throws a
            // NullReferenceException.
            GameObject mainGameObjectCanvasOverlay = GameObject.Find("CanvasOverlay");

            if (mainGameObjectCanvasOverlay != null)
            {
            mainTransformCanvasOverlay = mainGameObjectCanvasOverlay.transform;
            } else {
                mainTransformCanvasOverlay = GameObject.FindObjectOfType<Canvas>().transform;
            }

            

        }
        return mainTransformCanvasOverlay;
    }

    public static void CreateTextOverlay(string title, string message, Action newCallback = null)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayMessage")));
        UIOverlayFTB newOverlayFTB = newGameObject.GetComponent<UIOverlayFTB>();
        // Passing false keeps the prefab's local layout relative to the canvas instead of
        // preserving its world position.
        newOverlayFTB.transform.SetParent(GetMainCanvasOverlay(), false);
        newOverlayFTB.SetTitle(title);
        newOverlayFTB.SetMessage(message);
        // A null callback is allowed, because UIOverlayFTB.Close checks for null before invoking
        // it.
        newOverlayFTB.SetCallBack(newCallback);
        return;
    }

    public static void CreateTextOverlayWithCancel(string title, string message, Action acceptCallback = null, Action cancelCallback = null)
    {
        GenerateUIOverlayWithCancel(title, message, acceptCallback, cancelCallback);
    }

    public static void CreateTextOverlayWithYesNo(string title, string message, Action acceptCallback = null, Action cancelCallback = null)
    {
        // The same overlay as the cancel variant, with only the button text keys replaced
        // afterwards.
        UIOverlayWithCancel overlay = GenerateUIOverlayWithCancel(title, message, acceptCallback, cancelCallback);
        overlay.SetAcceptKey("btn_yes");
        overlay.SetCancelKey("btn_no");
    }

    private static UIOverlayWithCancel GenerateUIOverlayWithCancel(string title, string message, Action acceptCallback = null, Action cancelCallback = null)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayMessageWithCancel")));

        UIOverlayWithCancel overlayFTB = newGameObject.GetComponent<UIOverlayWithCancel>();

        // The null check only logs; the calls below still run on the result.
        if (overlayFTB == null) { Debug.LogError("No encuentro overlay"); }
        overlayFTB.transform.SetParent(GetMainCanvasOverlay(), false);

        overlayFTB.SetTitle(title);
        overlayFTB.SetMessage(message);
        overlayFTB.SetCallBack(acceptCallback);
        overlayFTB.SetCancelCallBack(cancelCallback);

        return overlayFTB;
    }

    public static void CreateTextOverlaySellRepeat(string message, bool hasRepeated, int miticaRepeat, int legendRepeat, int superstarRepeat, int starRepeat, int proRepeat, Action acceptCallback = null, Action cancelCallback = null)
    {
        GameObject                                      newGameObject    = (GameObject) (GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlaySellRepeat")));

        UIOverlaySellRepeat                             overlay         = newGameObject.GetComponent<UIOverlaySellRepeat>();
        if (overlay == null) { Debug.LogError("No encuentro Overlay"); }
        overlay.transform.SetParent(GetMainCanvasOverlay(), false);
        // hasRepeated goes to SetMessage together with the message, and the five counts go to
        // SetValues in the same order.
        overlay.SetMessage(message, hasRepeated);
        overlay.SetCallBack(acceptCallback);
        overlay.SetValues(miticaRepeat,  legendRepeat, superstarRepeat, starRepeat, proRepeat);
    }

    public static void CreateTextOverlaySellCard(int id, int price, Action acceptCallback = null, Action cancelCallback = null)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlaySellCard")));

        UIOverlaySellCard overlay = newGameObject.GetComponent<UIOverlaySellCard>();
        if (overlay == null) { Debug.LogError("No encuentro Overlay"); }
        overlay.transform.SetParent(GetMainCanvasOverlay(), false);
        // The callback and price are set before iniciaCarta receives the card id.
        overlay.SetCallBack(acceptCallback);
        overlay.priceCard(price);
        overlay.iniciaCarta(id);
    }

    public static void CreateErrorOverlay(string message, Action newCallback = null)
    {
        // Error overlays reuse UIOverlayFTB but set only the message and callback, leaving the
        // title as the prefab has it.
        GameObject              newGameObject    = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/ErrorGlitchOverlay")));
        UIOverlayFTB            newOverlayFTB   = newGameObject.GetComponent<UIOverlayFTB>();

        newOverlayFTB.transform.SetParent(GetMainCanvasOverlay(), false);
        newOverlayFTB.SetMessage(message);
        newOverlayFTB.SetCallBack(newCallback);
        return;
    }


    public static void CreateCoinsErrorOverlay(string message, Action newCallback = null)
    {
        // This prefab's name is the one UIOverlayFTB.Close checks, so closing this overlay also
        // calls Home.instance.LoadPacks.
        GameObject              newGameObject    = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/ErrorCoinsOverlay")));
        UIOverlayFTB            newOverlayFTB   = newGameObject.GetComponent<UIOverlayFTB>();

        newOverlayFTB.transform.SetParent(GetMainCanvasOverlay(), false);
        newOverlayFTB.SetMessage(message);
        newOverlayFTB.SetCallBack(newCallback);
        return;
    }

    public static void CreateGemsErrorOverlay(string message, Action newCallback = null)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/ErrorGemsOverlay")));
        UIOverlayFTB newOverlayFTB = newGameObject.GetComponent<UIOverlayFTB>();

        newOverlayFTB.transform.SetParent(GetMainCanvasOverlay(), false);
        newOverlayFTB.SetMessage(message);
        newOverlayFTB.SetCallBack(newCallback);
        return;
    }
    public static void  CreateCardRewardOverlayMessage(int cardId)
    {
        GameObject          newGameObject   = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayCardRewardMessage")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
        OverlayCardRewardMessage newCard = newGameObject.GetComponent<OverlayCardRewardMessage>();
        newCard.SetCard( cardId );
    }
    public static void CreateWelcomeLineUpMessage()
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("Tutorial/WelcomeLineUpTutorial")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);

    }

     public static void CreateRewardMessage( int ID )
    {
        // This overlay is left at the scene root rather than placed under the overlay canvas.
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayReward-Card")));
        Rewar_Ctrl_Card ventanaRecompensa = newGameObject.GetComponent<Rewar_Ctrl_Card>();
        ventanaRecompensa.Init( ID );
    }


    //overlay reto
    public static void  CrearOverlayReto(FacebookFriendData friend, string friendRequestIdFB)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayHasSidoRetado")));;
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
        UIOverlayHasSidoRetado newCard = newGameObject.GetComponent<UIOverlayHasSidoRetado>();
        // The friend's name, division and photo, plus the request id, are passed to the overlay
        // one by one.
        newCard.PonerNombreUsuario(friend.name);
        newCard.PonerRango(friend.division);
        newCard.SetFBID(friendRequestIdFB);
        newCard.ponerFoto(friend);
    }

    //nueva recompensa Temporada
    public static void SeasonRewardMessage(int numeroEstrellas, int numeroCoins = 0, int IdCarta = 0)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/SeasonReward")));
        SeasonRewardCtrl newCard = newGameObject.GetComponent<SeasonRewardCtrl>();
        // Init runs before SetRecompensas. Coins and card id default to 0 when omitted.
        newCard.Init();
        newCard.SetRecompensas(numeroEstrellas, numeroCoins, IdCarta);
        
    }

    public static void  CreatePopupMejorDivision()
    {
    }

    public static void  CreatePopuLimiteCoins()
    {
        // Instantiated at the scene root, and the created object is not kept.
        GameObject.Instantiate(Resources.Load("UI/Prefabs/Popups/PopupLimiteCoins"));
    }

    public static void CreateTokenFacebookScreenshoot(List<int> Ids_fichas)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayScreenshotFichas")));;
        FichasScreenshoot newScript =  newGameObject.GetComponent<FichasScreenshoot>();
        newScript.init(Ids_fichas);
    }

    public static void  CrearPopupTorneos()
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/PopupTorneoUI")));;
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    public static void CrearOverlayFinTorneo(int finalStatusTournament, RewardPRINOTRA reward, Transform parent)
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayFinalTorneo")));
        // The parent comes from the caller instead of the overlay canvas.
        newGameObject.transform.SetParent(parent, false);
        newGameObject.GetComponent<OverlayFinalTorneo>().Init( finalStatusTournament, reward);
    }

    public static void CreateGameFaccebookScreenshoot()
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/OverlayFaceGame")));
        newGameObject.GetComponent<ViralGame>().Init();
    }

   public static void  CreateTimedSpinner(float timeToLive = 0)
   {
       GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/SpinnerOverlay")));
       newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
       // The overlay canvas is activated so the spinner shows even if the canvas was hidden. A
       // timeToLive of 0 keeps the spinner until DestroySpinner is called, and the new spinner's
       // Awake destroys any earlier one.
       GetMainCanvasOverlay().gameObject.SetActive(true);
       newGameObject.GetComponent<UIOverlaySpinner>().Init(timeToLive);

   }
    public static void OpenSeasonRewardOverlay()
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/SeasonPrizeOverlay")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    public static void OpenLegendReachedOverlay()
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/LegendReachedOverlay")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    public static void CreateInvalidCodeOverlay()
    {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/ErrorCodeOverlay")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    public static void CreateDoubleRewardsOverlay() {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/double_rewards_ad_overlay")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    public static void CreateFreeGemsOverlay() {
        GameObject newGameObject = (GameObject)(GameObject.Instantiate(Resources.Load("UI/Prefabs/free_gems_ad_reward")));
        newGameObject.transform.SetParent(GetMainCanvasOverlay(), false);
    }

   public static void  DestroySpinner()
   {
       // A spinner that has already been destroyed also compares equal to null here, so the call
       // only logs and returns.
       if  (UIOverlaySpinner.instance == null)
       {
           Debug.Log("Trying to destroy a game object without a instance");
           return;
       }

       GameObject.Destroy(UIOverlaySpinner.instance.gameObject);
   }
    
    public static void ValoraApp()
    {
        // The rating prompt is skipped when mostrarRate is 0, when either wrapper singleton is
        // missing, or when the wrapper says it cannot ask for a review.
        if( Config.mostrarRate == 0 || FTBRateMyAppWrapper.instance == null || !FTBRateMyAppWrapper.instance.CanAskForReview() || CanvasOverlayManager.instance == null )
            return;

        // This Instantiate overload places the prompt under the given parent, keeping its local
        // layout.
        GameObject.Instantiate(Resources.Load("UI/Prefabs/RateNuevo"), CanvasOverlayManager.instance.gameObject.transform);
    }
}
