/*
 * Shows the cards outside the lineup as pages of slots that can be swiped or stepped through,
 * beside a row of lineup slots, and moves cards between the two. Start builds localCollection as
 * the user's collection minus the lineup cards. SortLists orders both lists, recounts the pages,
 * refills the pages through recarga and redraws the lineup row, and every add or remove goes back
 * through it. Three panels take turns as the centered, left and right page, and estado records
 * which one is centered. GoLeft and GoRight refill the panel that will wait next and set a move
 * flag that Update animates; GoMainMenu stores the lineup if it differs from the one loaded at
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class albumController : MonoBehaviour
{
    /// <summary>
    /// Which panel is centered: 1 is albumPanel, 2 is nextAlbumPanel, 3 is prevAlbumPanel. A right
    /// move cycles 1 to 2 to 3 to 1, and a left move goes the other way.
    /// </summary>
    public int estado = 1;
    /// <summary>
    /// Cap on lineup size, used by AddCardLineUp, the vacancy text and GoMainMenu's change check.
    /// </summary>
    private const int TOTAL_PLAYERS_IN_LINEUP = 16;

    public GameObject cardPrefab;
    public GameObject albumPanel;
    public GameObject prevAlbumPanel;
    public GameObject nextAlbumPanel;

    public Button leftButton;
    public Button rightButton;
    public Text paginationText;

    public Text vacancyText;

    public int pageSize;

    public Transform centralPosition;
    public float velocidadPasarPagina = 10.0f;
    public float margenDerecha = 25.0f;
    public float margenIzquierda = -25.0f;
    /// <summary>
    /// Interpolation factor of the running slide; it grows each frame and is reset to 0 when the
    /// slide snaps into place.
    /// </summary>
    private float displacementLerpTime;

    private Vector2 swipeIni;
    /// <summary>
    /// pages is always at least 1; page is zero-based, so prevPage is -1 on the first page.
    /// </summary>
    private int pages;
    private int page;
    private int prevPage;
    private int lastPage;

    /// <summary>
    /// recarga, GoLeft and GoRight fill these as the slots of albumPanel, prevAlbumPanel and
    /// nextAlbumPanel, in that order.
    /// </summary>
    public GameObject[] pageCards;
    public GameObject[] prevPageCards;
    public GameObject[] nextPageCards;

    private int nextPage;

    /// <summary>
    /// localCollection holds only cards not in the lineup; both lists are re-sorted by SortLists
    /// after every change.
    /// </summary>
    private List<KeyValuePair<int, CardData>> localCollection;
    private List<KeyValuePair<int, CardData>> localLineUp;

    public LineUpCardUI[] lineUpCards;
    /// <summary>
    /// Copy of the lineup taken in Start, which GoMainMenu compares against to decide whether to
    /// store the selection.
    /// </summary>
    private Dictionary<int, CardData> auxLineUp;

    public GameObject padreBarra;
    public GameObject barraCoinsPrefab;

    /// <summary>
    /// Set by GoRight or GoLeft and cleared by Update when the slide lands. While either is set,
    /// swipes are ignored and the arrows cannot be pressed.
    /// </summary>
    private bool mueveDerecha = false;
    private bool mueveIzquierda = false;

    public GameObject[] AuxpageCards;

    public bool corutinaOcupada = false;

    /// <summary>
    /// When true, GoLeft and GoRight only play their sound.
    /// </summary>
    public bool swipeBlocked = false;

    public SelectionTutorial selectionTutorial;

    SoundManager sound;

    /// <summary>
    /// Set by UpdatePages when the current page no longer exists, so the next GoLeft refills the
    /// panel it prepares and then clears the flag.
    /// </summary>
    private bool paginaVacia = false;

    void Awake()
    {
        // With multi-touch off only one touch is reported, which the swipe code in Update reads as
        // touches[0].
        Input.multiTouchEnabled = false;

    }

    void Start()
    {
        sound = SoundManager.instance;
        if(sound == null){
            Debug.LogError("No se ha encontrado audio manager");
        }

        page = 0;
        prevPage = page - 1;
        nextPage = page + 1;

        // A new dictionary is built, so removing the lineup keys leaves User.instance.collection
        // unchanged.
        Dictionary<int, CardData> collection = new Dictionary<int, CardData>(User.instance.collection);
        for (int i = 0; i < User.instance.lineUpCards.Count; i++)
        {
            if (collection.ContainsKey(User.instance.lineUpCards.Keys.ElementAt(i)))
            {
                collection.Remove(User.instance.lineUpCards.Keys.ElementAt(i));
            }
        }

        // localCollection must exist before SortLists, which sorts it and sizes the pages from its
        // count.
        localCollection = new List<KeyValuePair<int, CardData>>(collection.ToList());

        SortLists();

        displacementLerpTime = 0.0f;

        auxLineUp = new Dictionary<int, CardData>();
        // Snapshot taken after sorting and before any edits, so it reflects the lineup as loaded.
        foreach (KeyValuePair<int, CardData> kvp in User.instance.lineUpCards)
        {
            auxLineUp.Add(kvp.Key, kvp.Value);
        }


        AnalyticsFTB.Log_Selection();

        GameObject barraFicha = Instantiate(barraCoinsPrefab);
        // With worldPositionStays false, the bar keeps its prefab-local layout under the Canvas
        // that contains padreBarra.
        barraFicha.transform.SetParent(padreBarra.GetComponentInParent<Canvas>().transform, false);

        if (PlayerPrefs.GetInt("SelectionTutorial") == 1)
        {
            selectionTutorial.gameObject.SetActive(true);
        }

        UpdatePaginationText();
    }

    /// <summary>
    /// Runs every frame from Update and again when a slide lands, so arrow state follows the flags
    /// and the page index.
    /// </summary>
    void ButtonControl()
    {
        if (mueveDerecha || mueveIzquierda || corutinaOcupada)
        {
            leftButton.interactable = false;
            rightButton.interactable = false;
        }
        else
        {
            leftButton.interactable = true;
            rightButton.interactable = true;
        }

        // A single page hides both arrows; the first page hides the left one and the last page
        // hides the right one.
        if (pages <= 1)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
        }
        else if (page == 0)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
        }
        else if (page == pages - 1)
        {
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(true);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }
    }

    private void SortLists()
    {
        // Order is rarity descending, then power descending, then name ascending; for example,
        // rarity 5 power 80 comes before rarity 5 power 70, which comes before any rarity 4 card.
        localCollection = localCollection
                    .OrderByDescending(x => x.Value.Rarity)
                    .ThenByDescending(x => x.Value.Power)
                    .ThenBy(x => x.Value.Name)
                    .ToList();
        localLineUp = new List<KeyValuePair<int, CardData>>(User.instance.lineUpCards.ToList());
        localLineUp = localLineUp
                    .OrderByDescending(x => x.Value.Rarity)
                    .ThenByDescending(x => x.Value.Power)
                    .ThenBy(x => x.Value.Name)
                    .ToList();

        // UpdatePages must follow the re-sort, since the page count and the refilled slots depend
        // on the new list.
        UpdatePages();
        FillLineUp();
    }

    private void FillPage(int pageToFill, ref GameObject[] gapsToFill)
    {
        // The array is passed on to the coroutine, which fills it in place.
        StartCoroutine(cargaAlbum(pageToFill, gapsToFill));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoMainMenu();
        }

        ButtonControl();

        // Swipes are read only when no slide or page fill is running.
        if (!mueveDerecha && !mueveIzquierda && !corutinaOcupada)
        {
            if (Input.touches.Count() > 0)
            {
                switch (Input.touches[0].phase)
                {
                    case TouchPhase.Began:
                        swipeIni = Input.touches[0].position;
                        break;
                    case TouchPhase.Moved:
                        float incX = Input.touches[0].position.x - swipeIni.x;
                        // A horizontal drag of a tenth of the screen width turns the page, for
                        // example 108 px on a 1080 px wide screen. A leftward drag goes to the
                        // next page. The drag then starts over from here, so one page turns
                        // for each such stretch of it.
                        if (Mathf.Abs(incX) >= Screen.width / 10)
                        {
                            swipeIni = Input.touches[0].position;
                            if (incX < 0)
                            {
                                // These checks keep a swipe from moving past the first or last
                                // page.
                                if (page < pages - 1)
                                {
                                    GoRight();
                                }
                            }
                            else
                            {
                                if (page > 0)
                                {
                                    GoLeft();
                                }
                            }
                        }
                        break;
                    case TouchPhase.Ended:
                        break;
                    case TouchPhase.Canceled:
                        break;
                    default:
                        break;
                }
            }
        }

        // Each branch below slides the entering panel to the center and the leaving one to x
        // -2000.9 or 2000.5. The lerp factor grows by velocidadPasarPagina times deltaTime; at 10
        // and 60 fps that is about 0.167 per frame. Lerp clamps it to 1, so the panel lands within
        // about six frames, and it snaps once within 5 units.
        if (estado == 1)
        {
            // nextAlbumPanel comes in from the right and albumPanel leaves left; estado becomes 2.
            if (mueveDerecha)
            {
                displacementLerpTime += velocidadPasarPagina * Time.deltaTime;
                nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);
                albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(-2000.9f, albumPanel.transform.position.y, 0.0f), displacementLerpTime);

                if (nextAlbumPanel.transform.position.x <= centralPosition.position.x + 5.0f)
                {
                    nextAlbumPanel.transform.position = new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0.0f);
                    albumPanel.transform.position = new Vector3(-2000.9f, albumPanel.transform.position.y, 0.0f);
                    mueveDerecha = false;
                    estado++;

                    ButtonControl();
                    displacementLerpTime = 0.0f;
                }
            }

            // prevAlbumPanel comes in from the left and albumPanel leaves right; estado becomes 3.
            if (mueveIzquierda)
            {
                displacementLerpTime += velocidadPasarPagina * Time.deltaTime;
                prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);
                albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(2000.5f, albumPanel.transform.position.y, 0.0f), displacementLerpTime);

                if (prevAlbumPanel.transform.position.x >= centralPosition.position.x - 5.0f)
                {
                    prevAlbumPanel.transform.position = new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0.0f);
                    albumPanel.transform.position = new Vector3(2000.5f, albumPanel.transform.position.y, 0.0f);
                    mueveIzquierda = false;
                    estado = 3;

                    ButtonControl();
                    displacementLerpTime = 0.0f;
                }
            }
        }
        else if (estado == 2)
        {
            // prevAlbumPanel comes in and nextAlbumPanel leaves left; estado becomes 3.
            if (mueveDerecha)
            {
                displacementLerpTime += velocidadPasarPagina * Time.deltaTime;
                prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);
                nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(-2000.9f, nextAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);

                if (prevAlbumPanel.transform.position.x <= centralPosition.position.x + 5.0f)
                {
                    prevAlbumPanel.transform.position = new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0.0f);
                    nextAlbumPanel.transform.position = new Vector3(-2000.9f, nextAlbumPanel.transform.position.y, 0.0f);
                    mueveDerecha = false;
                    estado++;

                    ButtonControl();
                    displacementLerpTime = 0.0f;
                }
            }

            // albumPanel returns to the center and nextAlbumPanel leaves right; estado goes back
            // to 1.
            if (mueveIzquierda)
            {
                displacementLerpTime += velocidadPasarPagina * Time.deltaTime;
                albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0.0f), displacementLerpTime);
                nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(2000.5f, nextAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);

                if (albumPanel.transform.position.x >= centralPosition.position.x - 5.0f)
                {
                    albumPanel.transform.position = new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0.0f);
                    nextAlbumPanel.transform.position = new Vector3(2000.5f, nextAlbumPanel.transform.position.y, 0.0f);
                    mueveIzquierda = false;
                    estado = 1;

                    ButtonControl();
                    displacementLerpTime = 0.0f;
                }
            }
        }
        else if (estado == 3)
        {
            // albumPanel comes in and prevAlbumPanel leaves left; estado becomes 1.
            if (mueveDerecha)
            {
                displacementLerpTime += velocidadPasarPagina * Time.deltaTime;
                albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0.0f), displacementLerpTime);
                prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(-2000.9f, prevAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);

                if (albumPanel.transform.position.x <= centralPosition.position.x + 5.0f)
                {
                    albumPanel.transform.position = new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0.0f);
                    prevAlbumPanel.transform.position = new Vector3(-2000.9f, prevAlbumPanel.transform.position.y, 0.0f);
                    mueveDerecha = false;
                    estado = 1;

                    ButtonControl();
                    displacementLerpTime = 0.0f;
                }
            }

            // nextAlbumPanel comes in and prevAlbumPanel leaves right; estado becomes 2.
            if (mueveIzquierda)
            {
                displacementLerpTime += velocidadPasarPagina * Time.deltaTime;
                nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);
                prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(2000.5f, prevAlbumPanel.transform.position.y, 0.0f), displacementLerpTime);

                if (nextAlbumPanel.transform.position.x >= centralPosition.position.x - 5.0f)
                {
                    nextAlbumPanel.transform.position = new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0.0f);
                    prevAlbumPanel.transform.position = new Vector3(2000.5f, prevAlbumPanel.transform.position.y, 0.0f);
                    mueveIzquierda = false;
                    estado = 2;

                    ButtonControl();
                    displacementLerpTime = 0.0f;
                }
            }
        }
    }

    public void GoLeft()
    {
        // The sound plays even when swipeBlocked stops the move.
        sound.PlayFx(3);
        if (!swipeBlocked)
        {
            // On the first page the indices are clamped back to 0, -1 and 1 instead of going
            // negative.
            if (page > 0)
            {
                page--;
                prevPage = page - 1;
                nextPage = page + 1;
            }
            else
            {
                prevPage = -1;
                page = 0;
                nextPage = 1;
            }

            // Stops any unfinished fill and a pending EsperarParaCambiar before new fills start.
            StopAllCoroutines();

            if (estado == 1)
            {
                // The third panel, neither centered nor entering, is moved to where the entering
                // panel waited on the left, and it gets the new previous page.
                nextAlbumPanel.transform.position = prevAlbumPanel.transform.position;
 
                if (prevPage > 0)
                {
                    FillPage(prevPage, ref nextPageCards);
                }

               // Set when the page count shrank, so prevPage is refilled even when it is 0.
               if (paginaVacia)
                {
                    Debug.LogWarning("****dentro de pagina vacia**** estado " + estado + " y prevPage " + prevPage + " page: " + page + " NextPage: " + nextPage);
                    FillPage(prevPage, ref nextPageCards);
                    paginaVacia = false;
                }
            }
            else if (estado == 2)
            {
                prevAlbumPanel.transform.position = albumPanel.transform.position;

                if (prevPage > 0)
                {
                    FillPage(prevPage, ref prevPageCards);
                }

               if (paginaVacia)
                {
                    Debug.LogWarning("****dentro de pagina vacia**** estado " + estado + " y prevPage " + prevPage + " page: " + page + " NextPage: " + nextPage);
                    FillPage(prevPage, ref prevPageCards);
                    paginaVacia = false;
                }
            }
            else if (estado == 3)
            {

                // In estado 3 this fill runs with no prevPage check; cargaAlbum turns a -1 into
                // page 0.
                albumPanel.transform.position = nextAlbumPanel.transform.position;
 
                FillPage(prevPage, ref pageCards);

               if (paginaVacia)
                {
                    Debug.LogWarning("****dentro de pagina vacia**** estado " + estado + " y prevPage " + prevPage + " page: " + page + " NextPage: " + nextPage);
                    FillPage(prevPage, ref pageCards);
                    paginaVacia = false;
                }
            }

            mueveIzquierda = true;
            ButtonControl();
            UpdatePaginationText();
        }
    }

    public void GoRight()
    {
        sound.PlayFx(3);
        if (!swipeBlocked)
        {
            // There is no bound check here; Update checks page < pages - 1 before calling, and
            // ButtonControl hides the right arrow on the last page.
            page++;
            prevPage = page - 1;
            nextPage = page + 1;
            StopAllCoroutines();

            if (estado == 1)
            {
                // The panel that left on the previous move is placed at the entering panel's
                // current spot on the right, and it gets the new next page.
                prevAlbumPanel.transform.position = nextAlbumPanel.transform.position;
                FillPage(nextPage, ref prevPageCards);
            }
            else if (estado == 2)
            {

                albumPanel.transform.position = prevAlbumPanel.transform.position;
                FillPage(nextPage, ref pageCards);
            }
            else if (estado == 3)
            {
                nextAlbumPanel.transform.position = albumPanel.transform.position;
                FillPage(nextPage, ref nextPageCards);
            }

            mueveDerecha = true;
            ButtonControl();
            UpdatePaginationText();
        }
    }

    public void FillLineUp()
    {

        // Slots past the lineup count are cleared with null; for example, 12 lineup cards fill
        // slots 0 to 11 and empty the rest.
        for (int i = 0; i < lineUpCards.Count(); i++)
        {
            if (i < localLineUp.Count)
            {
                lineUpCards[i].Init(localLineUp.ElementAt(i).Value);
            }
            else
            {
                lineUpCards[i].Init(null);
            }
            lineUpCards[i].UpdateInterfaceData();
        }

        UpdateVacancyText();
    }
    void UpdatePages()
    {
        // Ceiling division: 17 cards with pageSize 8 gives (17 + 7) / 8 = 3 pages. An empty
        // collection gives 0, which is raised to 1.
        pages = (localCollection.Count + pageSize - 1) / pageSize;

        if (pages <= 0)
        {
            pages = 1;
        }

       // If removals shrank the list, for example from 3 pages to 2 while on index 2, a step left
       // is scheduled for the end of the frame.
       if (page < 0)
            page = 0;
        else if (page > pages - 1)
        {
            paginaVacia = true;
            StartCoroutine(EsperarParaCambiar());
        }

        UpdatePaginationText();
        recarga();
    }
    IEnumerator EsperarParaCambiar()
    {
        // Waiting until the frame ends lets the refills started by recarga run before GoLeft moves
        // the page.
        yield return new WaitForEndOfFrame();
        GoLeft();
    }

    void UpdatePaginationText()
    {
        paginationText.text = (page + 1) + " / " + pages;
    }

    void UpdateVacancyText()
    {
        // Counts the live lineup, not the sorted copy, against the cap of 16.
        vacancyText.text = User.instance.lineUpCards.Count.ToString() + "/" + TOTAL_PLAYERS_IN_LINEUP;
    }

    /// <summary>
    /// Does nothing when the lineup is full. Dictionary.Add throws if the card's Id is already in
    /// the lineup.
    /// </summary>
    public void AddCardLineUp(CardUI card)
    {
        var cardData = card.getCardData();
        if (User.instance.lineUpCards.Count < TOTAL_PLAYERS_IN_LINEUP)
        {
            User.instance.lineUpCards.Add(cardData.Id, cardData);
            // The pair is removed only if an equal key and value pair is in the list.
            localCollection.Remove(new KeyValuePair<int, CardData>(cardData.Id, cardData));
            SortLists();
            // In tutorial phase 4, adding a card moves the tutorial to phase five.
            if (selectionTutorial.gameObject.activeInHierarchy && selectionTutorial.phase == 4)
            {
                selectionTutorial.PhaseFive();
            }
        }
    }

    public bool HasCardsNotLinedUp()
    {
        return localCollection.Count > 0;
    }

    public bool canRemoveCardsFromLineUp()
    {
        // Removal is allowed only with the tutorial at phase 0 or 2.
        return selectionTutorial.phase == 0 || selectionTutorial.phase == 2;
    }

    public void RemoveCardLineUp(LineUpCardUI card)
    {
        // Empty lineup slots, which have null data, are ignored.
        if (card.data != null)
        {
            localCollection.Add(new KeyValuePair<int, CardData>(card.data.Id, card.data));
            User.instance.lineUpCards.Remove(card.data.Id);
            SortLists();
            if (selectionTutorial.gameObject.activeInHierarchy && selectionTutorial.phase == 2)
            {
                selectionTutorial.PhaseThree();
            }
        }
    }

    public void GoMainMenu()
    {
        User.instance.DeleteNewCards();

        bool modificado = false;

        foreach (KeyValuePair<int, CardData> kvp in auxLineUp)
        {
            if (!User.instance.lineUpCards.ContainsKey(kvp.Key))
            {
                modificado = true;
                break;
            }
        }

        // Saves when a card loaded at start has left the lineup, or whenever the lineup did not
        // start at 16. For example, a full 16 with one card swapped is saved, and an unchanged
        // full 16 is not.
        if (modificado || auxLineUp.Count != TOTAL_PLAYERS_IN_LINEUP)
        {
            PlayerPrefs.SetInt("openPackRecently",0);
            Services.instance.StoreSelection(User.instance.lineUpCards);
        }

        sound.PlayFx(1);
        SceneLoadingManager.instance.LoadHomeAsync();
    }

    IEnumerator cargaAlbum(int pageToFill, GameObject[] gapsToFill)
    {
        corutinaOcupada = true;
        // A previous-page index of -1 is treated as page 0.
        if (pageToFill < 0) pageToFill = 0;

        // The slot run starts at pageSize times the page; for example, with pageSize 9, page 2
        // covers indices 18 to 26.
        int i = pageSize * pageToFill;
        int count = 0;
        // Near the end all slots are hidden first, so slots past the last card stay hidden.
        if (page >= pages - 2)
        {
            for (int j = 0; j < gapsToFill.Length; j++)
            {
                gapsToFill[j].SetActive(false);
            }
        }
        CardRepository cr = CardRepository.Instance;
        while (count < pageSize && i < localCollection.Count)
        {
            bool hasCard = User.instance.hasCard(localCollection.ElementAt(i).Value.Id);
            // An unowned card of rarity 5 or more gets a hidden slot, but it still uses up that
            // slot and its index.
            if (!hasCard && localCollection.ElementAt(i).Value.Rarity >= 5)
            {
                gapsToFill[count].SetActive(false);
                count++;
                i++;
            }
            else
            {
                gapsToFill[count].SetActive(true);
                gapsToFill[count].GetComponent<CardUI>().Init(localCollection.ElementAt(i).Value, false, hasCard);
                i++;
                count++;
            }
        }
        // All the work happens before the first yield, so the slots are already filled when
        // StartCoroutine returns in FillPage.
        corutinaOcupada = false;



        yield return null;
    }

    /// <summary>
    /// Fills the page, previous and next indices into the card arrays that match the panels'
    /// current roles for estado; the previous page is skipped when it is below 0.
    /// </summary>
    void recarga()
    {
        if (estado == 1)
        {
            if (pageCards != null)
            {
                FillPage(page, ref pageCards);
            }

            if (prevPage >= 0 && prevPageCards != null)
            {
                FillPage(prevPage, ref prevPageCards);
            }

            if (nextPageCards != null)
            {
                FillPage(nextPage, ref nextPageCards);
            }
        }
        else if (estado == 2)
        {
            if (pageCards != null)
            {
                FillPage(page, ref nextPageCards);
            }

            if (prevPage >= 0 && prevPageCards != null)
            {
                FillPage(prevPage, ref pageCards);
            }

            if (nextPageCards != null)
            {
                FillPage(nextPage, ref prevPageCards);
            }
        }
        else if (estado == 3)
        {
            if (pageCards != null)
            {
                FillPage(page, ref prevPageCards);
            }

            if (prevPage >= 0 && prevPageCards != null)
            {
                FillPage(prevPage, ref nextPageCards);
            }

            if (nextPageCards != null)
            {
                FillPage(nextPage, ref pageCards);
            }
        }
    }
}
