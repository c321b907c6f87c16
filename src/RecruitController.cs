/*
 * Controls the recruit screen through a static instance, the parsed offer list and one GachaView
 * per offer inside a horizontal scroll snap. Enabling the screen asks ServicesRecruit for offers.
 * Its callback stores the JSON through SetLastResponseData, which also prefetches background
 * images, and then calls Refresh. Refresh reparses the offers, rebuilds the views and page
 * bubbles, selects the current page's offer and updates the buy buttons. Buying goes through
 * OpenConfirmationPanel: free offers open directly, and paid ones are checked against the balance
 * before a confirmation panel is shown. Update moves the animated background in parallax with the
 * scrolled content.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;

public class RecruitController : MonoBehaviour
{
    public Color activeBubbleColor;

    public Color disabledBubbleColor;

    public TMP_Text priceText;

    public TMP_Text freeText;

    public GameObject bubblePrefabItem;

    public GameObject gachaPrefab;

    public GameObject rateInfoPrefab;

    public GameObject pricesInfoPrefab;

    public GameObject infoPrefab;

    public Transform gachaHolder;

    public Transform bubblesHolder;

    public GachaData selectedGacha;

    /// <summary>
    /// Raw JSON array of offers from the last successful updateGachas reply. Refresh and
    /// CanOpenFirstGacha both read it.
    /// </summary>
    public static SimpleJSON.JSONNode lastResponseData;

    public static RecruitController instance;

    public HorizontalScrollSnap scroll;

    public GachaProgressView gachaProgressView;

    public GameObject confirmationPanel;

    public TMP_Text confirmationPanelPrice;

    public Image gemIconButton;

    public Image gemIconButtonConfirmation;

    public GameObject animatedBG;
    public GameObject scrollContent;

    private Vector3 bgInitialPos;

    public bool freeGacha = false;

    public Sprite[] tipoMonedas;

    public List<GachaView> gachaList = new List<GachaView>();
    public List<GachaData> gachaDataList = new List<GachaData>();



    /// <summary>
    /// The range keeps the divisor 10 - speed between 1 and 10. A higher value moves the background
    /// faster.
    /// </summary>
    [Range(0,9)]
    public float animatedBGSpeed = 2;

    bool firstTime = true;
    private float firstPosScrollContent; 


	public static void SetLastResponseData(SimpleJSON.JSONNode data)
    {
        lastResponseData = data;
        DownloadGachaImages();
    }

    static void DownloadGachaImages()
    {
        // Warms the image cache only: the callback is null, so nothing is applied here.
        for (int i = 0; i < lastResponseData.Count; i++)
        {
            RemoteImageRepository.GetRemoteImageAsync((string)lastResponseData[i]["image_back"], null);
        }
    }
    
    void Awake()
    {
        // Static methods and the service callbacks reach the screen through this instance.
        instance = this;
    }
	/// <summary>
	/// Clears the flag on the offer with a matching id and refreshes the buttons. An unknown id
	/// changes nothing.
	/// </summary>
	public void SetGachaFirstPullFreeFalse(int id_gacha)
	{
		for (int i = 0; i < gachaDataList.Count; i++) {
			if(id_gacha == gachaDataList[i].id)
			{
				gachaDataList[i].isFirstPullFree = false;
				UpdateBuyButton ();
				return;
			}
		}
	}

    public void DestroySpinnerDelayed( float delay = 0.1f)
    {
        StartCoroutine(DestroySpinnerDelayedRoutine(delay));
    }

    public IEnumerator DestroySpinnerDelayedRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        UIOverlayManager.DestroySpinner();
    }

    // Use this for initialization
    public void Start()
    {
        // Saved with y raised by 15 and used to reset the background on every refresh after the
        // first.
        bgInitialPos = scrollContent.transform.position;
        bgInitialPos.y += 15;

        AnalyticsFTB.Log_Recruit();
    }

    public void OnEnable()
    {
        // Baseline for the per-frame parallax delta in Update.
        firstPosScrollContent = scrollContent.transform.position.x;

        Debug.Log("Refreshing");
        ServicesRecruit.UpdateGachas();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton())
        {
            TabBarManager.instance.ChangeScreen(TabBarManager.instance.lastSection);
        }

        // Example: content moved 90 units left with speed 2 gives relative_dist 90, so the
        // background moves 90 / 8 = 11.25 left. The baseline is reset every frame, so each delta
        // is per frame.
        if (scrollContent.transform.position.x != firstPosScrollContent)
        {
            var relative_dist =  firstPosScrollContent - scrollContent.transform.position.x;
            animatedBG.transform.position = new Vector3(animatedBG.transform.position.x -   (relative_dist / (10 - animatedBGSpeed)), animatedBG.transform.position.y, animatedBG.transform.position.z);
        }
        firstPosScrollContent = scrollContent.transform.position.x;
    }

    public void OnEndDragScroll(PointerEventData data)
    {
       
    }

    public static void Refresh(bool refreshSnap = true)
    {
        if (instance != null)
        {
            instance.gachaDataList.Clear();
            instance.Init(lastResponseData);
            instance.RefreshGachaViews();
            instance.UpdateBubbles();
            // CurrentPage indexes gachaDataList, so Refresh needs at least as many offers as the
            // current page number.
            instance.selectedGacha = instance.gachaDataList[instance.scroll.CurrentPage];
            instance.UpdateBuyButton();
            if (refreshSnap)
            {
                // Turning the scroll snap off for one frame and back on makes it run its enable
                // logic again over the rebuilt pages.
                instance.StartCoroutine(instance.RefreshScrollSnap());
            }
            // The first refresh leaves the background where it is, and later ones snap it back to
            // bgInitialPos.
            if (instance.firstTime)
            {
                instance.firstTime = false;
            }
            else
            {
                instance.animatedBG.transform.position = instance.bgInitialPos;
            }
        }
    }

    IEnumerator RefreshScrollSnap()
    {
        instance.scroll.enabled = false;
        yield return new WaitForEndOfFrame();
        instance.scroll.enabled = true;
    }

    public void Init(SimpleJSON.JSONNode dataRaw)
    {
        if (dataRaw == null)
            return;
        ParseGachas(dataRaw);
    }

    public void RefreshGachaViews()
    {
        // Views are removed from the front of both the list and the scroll snap, so list index 0
        // and child 0 always match.
        while (gachaList.Count > 0) {
            var gacha = gachaList[0];
            gachaList.RemoveAt (0);
			GameObject temp;
            scroll.RemoveChild (0,out temp);
			Destroy (gacha.gameObject);
		}

        for (int i = 0; i < gachaDataList.Count; i++)
        {
            InstantiateGacha(gachaDataList[i]);
        }
    }

    void ParseGachas(SimpleJSON.JSONNode dataGachasRaw)
    {
        for (int i = 0; i < dataGachasRaw.Count; i++)
        {
            gachaDataList.Add(new GachaData(dataGachasRaw[i]));
        }
        
    }

    void InstantiateGacha(GachaData data)
    {
        GameObject newGacha = Instantiate(gachaPrefab, gachaHolder);
        newGacha.GetComponent<GachaView>().Init(data);
        gachaList.Add(newGacha.GetComponent<GachaView>());
    }

    public void UpdateBubbles()
    {
        foreach (Transform child in bubblesHolder)
        {
            Destroy(child.gameObject);
        }

        // One bubble per offer, where only the current page's bubble is tinted white. Destroy is
        // deferred, so the old bubbles remain until the end of the frame.
        for (int i = 0; i < gachaDataList.Count; i++)
        {
            GameObject newBubble = Instantiate(bubblePrefabItem, bubblesHolder);
            if (scroll.CurrentPage == i)
            {
                newBubble.GetComponent<Image>().color = Color.white;
            }
        }

    }

    public void UpdateBuyButton()
    {
        for (int i = 0; i < gachaList.Count; i++)
        {
            // Each card shows free by its own price and first-free flag.
            if(gachaList[i].data.prices[0] <= 0 || gachaList[i].data.isFirstPullFree)
            {
                gachaList[i].freeText.gameObject.SetActive(true);
                gachaList[i].freeText.SetText(I18NDictionary.Get("recruit", "free", "GRATIS"));
                gachaList[i].priceText.gameObject.SetActive(false);
                gachaList[i].gemIconButton.enabled = false;
                // A free offer greys out its video button whenever gacha videos are disabled.
                if (!AdsConfig.isGachaVideosActive)
                {
                    //desactivar boton
                    var button = gachaList[i].botonVideos.GetComponent<Button>();
                    button.interactable = false;
                    button.image.color = Color.grey;
                }
            }
            else
            {
                gachaList[i].freeText.gameObject.SetActive(false);
                gachaList[i].priceText.gameObject.SetActive(true);
                gachaList[i].priceText.text = gachaList[i].data.prices[0].ToString();
                gachaList[i].gemIconButton.enabled = true;
            }
            // Button height is re-fitted to the screen aspect on each update.
            gachaList[i].FineTuneButtonPosition();
        }
    }

    public void OpenPricesInfo()
    {
        var infoPrices = Instantiate(pricesInfoPrefab, CanvasOverlayManager.instance.transform);
        infoPrices.GetComponent<GachaPricesPopUp>().Init(selectedGacha);
    }

    public void OnSelectionPageChanged(int i)
    {
        if (instance.gachaDataList == null || instance.gachaDataList.Count <= 0)
            return;
        instance.selectedGacha = instance.gachaDataList[instance.scroll.CurrentPage];
        UpdateBubbles();
        UpdateBuyButton();
    }

    public void OpenGachaView(GachaProgressData gachaData)
    {
        gachaProgressView.gameObject.SetActive(true);
        gachaProgressView.Init(gachaData);
    }

    public void BuyGacha()
    {
        ServicesRecruit.OpenGacha(selectedGacha.id);
    }

    public void CloseConfirmationPanel()
    {
        confirmationPanel.SetActive(false);
    }
    public void OpenConfirmationPanel()
    {


        // freeGacha is only ever set to true here.
        if (selectedGacha.isFirstPullFree)
        {
            freeGacha = true;
        }

        // A free price or a free first pull skips confirmation and goes straight to the server.
        if (selectedGacha.prices[0] <= 0 || selectedGacha.isFirstPullFree)
        {
            BuyGacha();
        }
        else
        {
            // Any other pay type leaves the balance at 0, so a positive price fails the check. For
            // example, a price of 100 against 80 runes opens the shortage view with its runes flag
            // true.
            int balance = 0;
            if (selectedGacha.paytype == PayType.gems)
            {
                balance = User.instance.gems;
            }
            else if (selectedGacha.paytype == PayType.runes)
            {
                balance = User.instance.runes;
            }
            else if (selectedGacha.paytype == PayType.coins)
            {
                balance = User.instance.coins;
            }

            if (selectedGacha.prices[0] > balance)
            {
                NotEnoughResourcesView.instance.Init(true, true, selectedGacha.paytype == PayType.runes);
                return;
            }

            confirmationPanelPrice.text = selectedGacha.prices[0].ToString();
            // Uses the same shifted enum index as GachaView.SetImages.
            gemIconButtonConfirmation.sprite = tipoMonedas[(int)selectedGacha.paytype - 1]; //sumamos - 1 xq la enumeracoin falla
            gemIconButtonConfirmation.enabled = true;
            confirmationPanel.SetActive(true);
        }
    }

    public void MoveLeft()
    {
        if(scroll.CurrentPage > 0)
        {
            scroll.ChangePage(scroll.CurrentPage - 1);
        }
    }

    public void MoveRight()
    {
        // The bound uses gachaList, so the last page is gachaList.Count - 1.
        if (scroll.CurrentPage < gachaList.Count - 1)
        {
            scroll.ChangePage(scroll.CurrentPage + 1);
        }
    }

    public void StoppedDragging()
    {
        Debug.Log("Stopped dragging");
    }

    /// <summary>
    /// Parses a fresh list from the last response and checks only the first offer, comparing its
    /// price against the balance of its pay type.
    /// </summary>
    public static bool CanOpenFirstGacha()
    {
        // The list is parsed separately so controller state stays untouched, and lastResponseData
        // must already be set. For example, a first offer priced 50 against a balance of 50
        // returns true.
        List<GachaData> gachaDataList = new List<GachaData>();
        for (int i = 0; i < lastResponseData.Count; i++)
        {
            gachaDataList.Add(new GachaData(lastResponseData[i]));
        }
        if (gachaDataList.Count > 0)
        {
            if (gachaDataList[0].isFirstPullFree)
            {
                return true;
            }
            if (gachaDataList[0].prices[0] <= GachaProgressView.Balance(gachaDataList[0].paytype))
            {
                return true;
            }
        }
        return false;
    }
}
