/*
 * Fills the match header with both players' names, division labels and pictures, and holds off
 * showing it until that data is in. Awake sets the static instance and starts a random picture
 * search: WaitForRequest picks one search hit and DescargaImagen turns its download into the
 * fotoPerfil sprite. SetHeaderInfo later puts fotoPerfil on the rival image for bot opponents
 * outside the tutorial. Facebook pictures come through FacebookFacade; the user's is read at once,
 * and the rival's is read when the LoadImage event calls LoadRivalPicture. ActiveHeader and
 * SetHeaderInfo share configured and shouldBeActive, so the header ends up shown whichever of the
 * two runs first.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class HeaderInfoManager : MonoBehaviour {

    /// <summary>
    /// Static handle assigned in Awake; a later Awake on another instance replaces it.
    /// </summary>
    public static HeaderInfoManager instance;

    #region headerinfo

    public TMP_Text userName;
    public TMP_Text remoteName;

    public TextMeshProUGUI userDivision;
    public TextMeshProUGUI remoteDivision;

    public TMP_Text userLeagueChampion;
    public TMP_Text remoteLeagueChampion;

    public UnityEngine.UI.Image userImage;
    public UnityEngine.UI.Image rivalImage;

    public UnityEngine.UI.Image userBack;
    public UnityEngine.UI.Image rivalBack;
    #endregion

    public GameObject optionsBtn;
    public bool rivalImageLoaded;
    public bool rivalImageSet;

    /// <summary>
    /// The away player's own division, kept even when a bot's label shows the user's league
    /// instead.
    /// </summary>
    public int enemyDivison;
    /// <summary>
    /// Kept because LoadRivalPicture is called by the event with no arguments and needs to know
    /// whose picture to fetch.
    /// </summary>
    private string remotePlayerFBID;
    /// <summary>
    /// Set at the end of SetHeaderInfo; until then ActiveHeader only records the request in
    /// shouldBeActive.
    /// </summary>
    private bool configured;
    private bool shouldBeActive;

    /// <summary>
    /// Replaced by DescargaImagen after a successful download; until then it keeps whatever sprite
    /// it already holds.
    /// </summary>
    public Sprite fotoPerfil;

    private void Awake() {
        instance = this;
        // Starting the search here gives the download time to finish before SetHeaderInfo reads
        // fotoPerfil.
        GetRandomImage();
    }

    public void SetHeaderInfo(Player homePlayer, Player awayPlayer) {
        this.userName.text = homePlayer.GetUsername().ToUpper();
        this.remoteName.text = awayPlayer.GetUsername().ToUpper();

        int playerDivision = homePlayer.GetDivision();
        int remoteDivision = awayPlayer.GetDivision();
        // The max division shows the localized "legend" text, with "LEGEND" as the fallback; any
        // other division shows "DIV " plus the number, so 7 gives "DIV 7".
        if (!DivisionManager.instance.IsMaxDivision(playerDivision)) {
            this.userDivision.text = "DIV " + playerDivision;
        } else {
            this.userDivision.text = I18NDictionary.Get("Game", "legend", "LEGEND");
        }

        if (!DivisionManager.instance.IsMaxDivision(remoteDivision)) {
            this.remoteDivision.text = "DIV " + remoteDivision;
        } else {
            this.remoteDivision.text = I18NDictionary.Get("Game", "legend", "LEGEND");
        }

        // For a bot the remote label is overwritten with User.instance.league, and the legend
        // check uses the home player's division, so the bot mirrors the user's tier. For example,
        // a user in a non-max division gets a bot labelled "DIV " plus the user's league.
        if (GameManager.instance.remotePlayer.IsBot()) {
            if (!DivisionManager.instance.IsMaxDivision(playerDivision)) {
                this.remoteDivision.text = "DIV " + User.instance.league;
            } else {
                this.remoteDivision.text = I18NDictionary.Get("Game", "legend", "LEGEND");
            }
        }

        // If FacebookFacade has no cached sprite for the ID, LoadImage leaves the current sprite
        // in place.
        LoadImage(FacebookFacade.userFBId, userImage);

        enemyDivison = remoteDivision;
        #region imagen
        // An empty Facebook ID skips this block and leaves the rival image as it is. The observer
        // is registered before the load is requested, so LoadRivalPicture is already listening
        // when the load starts.
        if (awayPlayer.GetFacebookID() != string.Empty) {
            remotePlayerFBID = awayPlayer.GetFacebookID();
            FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, this.LoadRivalPicture, remotePlayerFBID);
            FacebookFacade.instance.LoadRivalImage(awayPlayer.GetFacebookID());
        }
        #endregion

        // If the random picture has not finished downloading, the bot gets whatever sprite
        // fotoPerfil holds at this moment.
        if (GameManager.instance.remotePlayer.IsBot()) {
            if (SceneManager.GetActiveScene().name != "Tutorial") {
                this.rivalImage.sprite = fotoPerfil;
                this.rivalImage.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            }
        }
        // configured is set last, so that a header activation requested earlier is carried out
        // only once every field above has been filled.
        this.configured = true;

        if (this.shouldBeActive) {
            this.ActiveHeader();
        }
    }

    /// <summary>
    /// Waits for the download. A response with no texture starts a fresh random search, which can
    /// repeat the cycle. The sprite spans the whole texture, with a centred pivot and 100 pixels
    /// per unit. If Sprite.Create throws, the error is logged and fotoPerfil keeps its old value.
    /// </summary>
    IEnumerator DescargaImagen(string url) {
        using (WWW www = new WWW(url)) {
            yield return www;
            if (www.texture == null) {
                GetRandomImage();
                yield break;
            }
            try {
                fotoPerfil = Sprite.Create(
                    www.texture,
                    new Rect(0, 0, www.texture.width, www.texture.height),
                    new Vector2(0.5f, 0.5f),
                    100.0f
                );
            } catch {
                Debug.LogError("FOTOS SIN RESLTADOS");
            }

        }
    }

    /// <summary>
    /// Builds the search query from two randomly chosen words of prefix, joined by "+", with
    /// safesearch on and up to 100 results per page. The request is then handed to WaitForRequest.
    /// </summary>
    public void GetRandomImage() {
        string url = "https://pixabay.com/api/?key=YOUR_PIXABAY_API_KEY&q=profile+face&image_type=photo&per_page=100&pretty=true";

        string[] prefix = { "cats", "dogs", "games", "videogames", "art", "profile", "face", "fanart", "excursion", "music", "nature", "film", "movie", "name", "house", "football", "soccer", "hockey", "geek", "sport", "apple", "", "cloud", "fruit", "sound", "happy", "party", "fire", "heavy", "guitar", "drums", "anime", "manga" };
        // The int overload of Random.Range never returns its upper bound. Picking indices 3 and 5,
        // for example, gives the query "videogames+profile".
        url = "https://pixabay.com/api/?key=YOUR_PIXABAY_API_KEY&q=" + prefix[UnityEngine.Random.Range(0, prefix.Length - 1)] + "+" + prefix[UnityEngine.Random.Range(0, prefix.Length - 1)] + "&image_type=all&safesearch=true&per_page=100&pretty=true";

        WWW myRequest = new WWW(url);
        StartCoroutine(WaitForRequest(myRequest, null));
    }

    IEnumerator WaitForRequest(WWW response, System.Action<SimpleJSON.JSONNode> aCallback) {
        yield return response;
        SimpleJSON.JSONNode responseJSON = SimpleJSON.JSON.Parse(response.text);
        // A failed search or a body that is not JSON finds no picture.
        if (!string.IsNullOrEmpty(response.error) || responseJSON == null) {
            yield break;
        }
        int totalHits = responseJSON["totalHits"].AsInt;
        if (totalHits <= 0) {
            yield break;
        }
        // Capped at 100 to match per_page=100; any of the hits can be picked.
        if (totalHits > 100) { totalHits = 100; }
        // Random.Range(0, totalHits) yields an index from 0 to totalHits-1; with 37 hits, one of
        // hits[0] to hits[36] is picked. That hit's previewURL is what DescargaImagen downloads.
        StartCoroutine(DescargaImagen(responseJSON["hits"][UnityEngine.Random.Range(0, totalHits)]["previewURL"].Value));

    }

    /// <summary>
    /// Called before SetHeaderInfo, this only queues the activation; SetHeaderInfo calls it again
    /// when it finishes.
    /// </summary>
    public void ActiveHeader() {
        if (!this.configured) {
            this.shouldBeActive = true;
            return;
        }
        this.gameObject.SetActive(true);
    }

    //SE ANADE ESTA FUNCION PARA QUE FUNCIONE EN TUTORIAL
    public void ActiveTutorialHeader() {
        // Skips the configured check, so the header appears even if SetHeaderInfo has never run.
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Callback for FacebookFacade's LoadImage event; it uses the ID stored by SetHeaderInfo.
    /// </summary>
    void LoadRivalPicture() {
        LoadImage(remotePlayerFBID, rivalImage);
    }

    void LoadImage(string userFBID, UnityEngine.UI.Image imageTarget) {
        Sprite loadedImage = FacebookFacade.instance.GetImage(userFBID);
        // A missing image keeps the sprite the target already has.
        if (loadedImage == null) { return; }
        imageTarget.sprite = loadedImage;
    }

}
