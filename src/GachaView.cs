/*
 * One page of the recruit carousel, showing a single gacha offer. Init sets the title, header text
 * and buttons by offer type. Video offers (video == 1) hide the normal button and grey out the ad
 * button when gacha videos are off. Other offers show the normal button, with header text chosen
 * by pay type. The background is hidden at once and fades in over 0.5 s when the remote sprite
 * arrives. A coroutine refreshes the countdown every 5 seconds until time runs out, and the buy
 * button leads either to the controller's confirmation flow or to a rewarded ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class GachaView : MonoBehaviour
{
    public Image background;
    public TMP_Text title;
    public TMP_Text timer_text;
    public GachaData data;
    private Color buttonsColor;
    public Image infoBtnImg;
    public Image rateBtnImg;

    [Header("Button")]
    public TMP_Text priceText;
    public Image gemIconButton;
    public TMP_Text freeText;

    public TMP_Text cabecera;

    public Transform button;
    public Sprite[] tipoMonedas;
    public Image iconoMoneda;

    public GameObject botonNormal;
    public GameObject botonVideos;
    public GameObject botonVideosIpad;

    private bool timeIsUp;

    public void Init(GachaData data)
    {
        // The video button is switched on first, and the branches below then decide its final
        // state.
        botonVideos.SetActive(true);
        this.data = data;
        title.text = data.title;
        SetImages();
        SetButtonsColor();
        StartCoroutine(TimerRoutine());
        //si es un gacha de anuncios
        if (data.video == 1)
        {
            //desactivar boton normal
            botonNormal.SetActive(false);
            //activar boton anuncios
            if (AdsConfig.isGachaVideosActive)
            {
                botonVideos.SetActive(true);
            }
            else
            {
                //desactivar boton
                var videoButton = botonVideos.GetComponent<Button>();
                videoButton.interactable = false;
                videoButton.image.color = Color.grey;
            }
            cabecera.text = I18NDictionary.Get("reclutar", "recluta_videos", "RECLUTA ALIADOS DE LAS DISTINTAS TRIBUS.");

        }
        else
        {
            //activar boton normal
            botonNormal.SetActive(true);
            //desacivar boton anuncios
            botonVideos.SetActive(false);
            if (data.paytype == PayType.runes)
            {
                cabecera.text = I18NDictionary.Get("reclutar", "recluta_gemas","RECLUTA ALIADOS DE LAS DISTINTAS TRIBUS.¡CUANTOS MÁS RECLUTES A LA VEZ MÁS RUBÍES PODRÁS AHORRAR!");
            }
            else
            {
                cabecera.text = I18NDictionary.Get("reclutar", "recluta_main", "RECLUTA ALIADOS DE LAS DISTINTAS TRIBUS.¡CUANTOS MÁS RECLUTES A LA VEZ MÁS CRISTALES PODRÁS AHORRAR!");
            }
                
        }
        botonVideosDevice();
    }

    void SetImages()
    {
        // Alpha drops to 0 with no duration, so nothing shows until SetBackground fades the
        // downloaded sprite in.
        background.CrossFadeAlpha(0,0,true);
        RemoteImageRepository.GetRemoteImageAsync(data.backgroundURL, SetBackground);
        // The enum value is shifted by one to index the sprite array, so a paytype with value 2
        // uses tipoMonedas[1].
        iconoMoneda.sprite = tipoMonedas[(int)data.paytype - 1]; //sumamos -1 porque la enumeracion fallaba
    }

    void SetBackground(Sprite sp)
    {
        background.CrossFadeAlpha(1, 0.5f, true);
        background.sprite = sp;
    }

    void SetButtonsColor()
    {
        infoBtnImg.color = data.buttonsColor;
        rateBtnImg.color = data.buttonsColor;
    }

    public void UpdateTimer()
    {
        // -1 marks an offer with no end. It always reads "> 30 d", and the coroutine keeps
        // rewriting that text.
        if(data.timeLeft == -1)
        {
            timer_text.text = "> 30 "+ I18NDictionary.Get("chat", "time_day", "d");
            return;
        }
        // Remaining seconds are timeLeft minus the real time elapsed since timeStartedAt. For
        // example, timeLeft 3700, started at 100 and now 160 gives 3640 s, which is 1 h 0 min 40 s
        // and shows as "1h " because zero minutes are left out.
        int time = (int)(data.timeLeft - (Time.realtimeSinceStartup - data.timeStartedAt));
        // Reaching zero ends TimerRoutine's loop after this update. Zero or negative time falls
        // through to "< 1 min" below.
        if (time <= 0)
        {
            timeIsUp = true;
        }

        var timespan = TimeSpan.FromSeconds(time);

        string gachaLeftStr = string.Empty;

        if (timespan.Days > 0)
            gachaLeftStr += timespan.Days+ I18NDictionary.Get("chat", "time_day", "d")+" ";

        if (timespan.Hours > 0)
            gachaLeftStr += timespan.Hours+ I18NDictionary.Get("chat", "time_hour", "h")+" ";

        if (timespan.Minutes > 0)
            gachaLeftStr += timespan.Minutes+ I18NDictionary.Get("chat", "time_minute", "min");
        // Any time under a minute, including zero or negative, shows "< 1 min".
        if (timespan.Days <= 0 && timespan.Hours <= 0 && timespan.Minutes <= 0)
            gachaLeftStr = "< 1 "+ I18NDictionary.Get("chat", "time_minute", "min");
        if (timer_text.text != null)
            timer_text.text = gachaLeftStr;
    }
    IEnumerator TimerRoutine()
    {
        while (!timeIsUp)
        {
            UpdateTimer();
            // Minute-level text only needs a coarse refresh, so the loop runs every 5 seconds.
            yield return new WaitForSeconds(5f);
        }
    }

    public void OpenGachaRateInfo()
    {
        // Both popups are parented to the overlay canvas and receive this page's data.
        var rateInfo = Instantiate(RecruitController.instance.rateInfoPrefab, CanvasOverlayManager.instance.transform);
        rateInfo.GetComponent<RatePopUpView>().Init(data);
    }

    public void OpenGachaInfo()
    {
        var rateInfo = Instantiate(RecruitController.instance.infoPrefab, CanvasOverlayManager.instance.transform);
        rateInfo.GetComponent<GachaInfoPopUpView>().Init(data);
    }

    public void OpenConfirmation()
    {
        //si el gacha es el normal entramos por el flujo normal
        if(data.video != 1)
        {
            RecruitController.instance.OpenConfirmationPanel();
        }
        else
        {
            UnityAdsFTB.instance.ShowAd("rewardedVideo", UnityAdsType.FREE_GACHA);
        }
    }

    public void FineTuneButtonPosition()
    {
        
        // Known aspect ratios are matched exactly (for example 0.75 for 3:4), and a band covers
        // about 2:3. Any other ratio falls back to -639. Only the button's local y changes.
        float aspect = Camera.main.aspect;

        int yPos = 0;

        if (aspect == 0.45f)
            yPos = -730;
        else if (aspect == 0.75f)
            yPos = -538;
        else if (aspect == 0.625f)
           yPos = -597;
        else if (aspect > 0.65f && aspect < 0.67f)
            yPos = -575;
        else
            yPos = -639;

        button.localPosition = new Vector3(button.localPosition.x, yPos, button.localPosition.z);
    }

    private void botonVideosDevice()
    {
        // Acts only when the video button is currently shown in the hierarchy.
        if (!botonVideos.activeInHierarchy)
            return;

        bool ipad = false;

        if (ipad)
        {
            botonVideos.SetActive(false);
            botonVideosIpad.SetActive(true);
        }
    }
}
