/*
 * Shows the cards from an opened pack one at a time over a darkened background. SetPlayerData
 * fills token slots in arrival order. FondoNegroOnEnable opens the view at the first position and
 * fades the background in. Horizontal swipes in Update move a 1-based index through the tokens,
 * and each move flips the cards, sets the "position" parameter on the tokens' Animator and redraws
 * the name, team and rarity colours. FondoNegroOnDisable resets the index and card list and fades
 * the background out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VisionFichas : MonoBehaviour
{
    /// <summary>
    /// Positions are 1-based: position p shows child p − 1 of tokensParent and card p − 1 of
    /// playerDataList.
    /// </summary>
    private const int DEFAULT_TOKENS_POSITION = 1;

    public static VisionFichas instance;
    public GameObject _salida_fichas;
    public List<TokenTextureController> _Fichas_ocultas;
    public ParticleSystem _sistema_particulas_principal;
    public ParticleSystem _sistema_particulas_secundario;
    public GameObject _decoInfo;
    public Image _fondo_negro;
    public GameObject _escenaFichas;
    public Text _Nombre;
    public Text _NombreEquipo;
    public Image _Decoracion;
    public Animator animatorLogo;
    public Animator tokensParent;
    private Packs packsManager;
    private int _indice;
    /// <summary>
    /// The position before the last move, so FlipTokenDisplayed can flip that card too.
    /// </summary>
    private int previousIndex;
    /// <summary>
    /// When false, Update ignores touches, so swipes only act while the view is open.
    /// </summary>
    private bool _Fondo_negro_onEnable;
    /// <summary>
    /// Time base for both fades; it is reset on open and close so each fade starts from zero.
    /// </summary>
    private float _starTime;
    /// <summary>
    /// When true, moving between cards does not redraw the name and rarity overlay.
    /// </summary>
    private bool _Block_Rareza;
    /// <summary>
    /// Fade speed multiplier: 1 makes each fade last one second, and 2 would make it half a second.
    /// </summary>
    private float _velocidad_de_transicion_de_color = 1f;
    private bool sobreAbierto;
    private SoundManager sound;
    private Vector2 _toquePosIni;
    private Vector2 _toquePosFin;
    private List<CardData> playerDataList;
    private GameObject ControlTextura;

    public bool Sobre_On
    {
        get
        {
            return sobreAbierto;
        }
    }

    private void Awake()
    {
        instance = this;
        playerDataList = new List<CardData>();
    }

    private void Start()
    {
        sound = SoundManager.instance;
        _indice = DEFAULT_TOKENS_POSITION;
        previousIndex = DEFAULT_TOKENS_POSITION;

        packsManager = Packs.instance;
    }
    
    /// <summary>
    /// Hides the decoration, optionally flips cards and waits 0.15 s, then sets the Animator
    /// position. It waits a further 0.3 s so the slide can finish before the overlay is redrawn and
    /// the decoration returns.
    /// </summary>
    private System.Collections.IEnumerator UpdateCardPositions(bool FlipTokens = false)
    {
        DesactivarDecoracion();
        if(FlipTokens)
        {
            FlipTokenDisplayed();
            yield return new WaitForSeconds(0.15f);
        }
        
        // An inactive Animator is skipped; ControlDeEstado_fichas_sacadas sets the position again
        // when the tokens are shown.
        if (tokensParent.isActiveAndEnabled)
        {
            tokensParent.SetInteger("position", _indice);
        }
        yield return new WaitForSeconds(0.3f);
        if (!_Block_Rareza)
        {   
            // Only positions 1 to 5 draw the overlay.
            if(_indice>=1 && _indice<=5)
            {
                DrawPlayerDataOverlay();
            }
        }

        ActivarDecoracion();
    }


    private CardData GetPlayerData(int position)
    {
        // An out-of-range index returns null, and DrawPlayerDataOverlay then draws nothing.
        if(playerDataList.Count <= position || position < 0)
        {
            return null;
        }
        return playerDataList[position];
    }

    private void MoveForwardPosition()
    {
        ChangeCardPosition(true);
    }

    private void MoveBackwardPosition()
    {
        ChangeCardPosition(false);
    }

    private void ChangeCardPosition(bool forward)
    {
        // The old index is saved before the change so the card being left can be flipped.
        previousIndex = _indice;
        if (forward) { _indice++; }
        else { _indice--; }

        sound.PlayFx((int) SoundManager.SoundFx.SHOW_NEW_CARD);
        StartCoroutine(UpdateCardPositions(true));
    }

    void Update()
    {
        if (_Fondo_negro_onEnable == false) { return; }

        bool toqueLiberado = false;
        // Only the first touch is read. Began records the start, Ended or Canceled records the end
        // and marks a release, and other phases are ignored.
        if (Input.touchCount > 0)
        {
            Touch toque = Input.GetTouch(0);

            switch (toque.phase)
            {
                case TouchPhase.Began:
                    _toquePosIni = toque.position;
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    _toquePosFin = toque.position;
                    toqueLiberado = true;
                    break;
            }
        }

        // A leftward swipe of at least a fifth of the screen width advances, up to the number of
        // token slots. On a 1080-pixel-wide screen the threshold is 216, so a swipe from x 800 to
        // x 500 (300 pixels) moves forward.
        if(_indice<_Fichas_ocultas.Count && toqueLiberado && _toquePosIni.x > _toquePosFin.x && Mathf.Abs(_toquePosFin.x - _toquePosIni.x)>=Screen.width/5)
        {
            MoveForwardPosition();
        }

        // A rightward swipe of the same length goes back, never below position 1; at most one
        // branch fires, since the start must lie right or left of the end.
        if(_indice>1 && toqueLiberado && _toquePosIni.x < _toquePosFin.x && _toquePosFin.x - _toquePosIni.x >= Screen.width / 5)
        {
            MoveBackwardPosition();
        }
    }

    public void ControlDeEstado_salida_fichas(bool active)
    {
        _salida_fichas.SetActive(active);
    }

    public void ControlDeEstado_fichas_sacadas(bool active)
    {
        tokensParent.gameObject.SetActive(active);
        if(active)
        {
            tokensParent.SetInteger("position", _indice);
            sobreAbierto = true;
        }
        // Pending packs are refreshed both when the tokens are shown and when they are hidden.
        packsManager.UpdatePendingPacks();
        _sistema_particulas_principal.gameObject.SetActive(active);
    }

    public void FondoNegroOnEnable()
    {
        _indice = DEFAULT_TOKENS_POSITION;
        _starTime = Time.time;
        _escenaFichas.SetActive(true);
        _Fondo_negro_onEnable = true;
        StartCoroutine(UpdateCardPositions());
        StartCoroutine(AnimationShowBlackBackground());
        
    }

    public void FondoNegroOnDisable()
    {
        _starTime = Time.time;
        _escenaFichas.SetActive(false);
        _Fondo_negro_onEnable = false;
        // Clears the pending flip trigger on the current card before the index is reset; this
        // requires _indice to be at least 1.
        Animator _animator = tokensParent.transform.GetChild(_indice - 1).GetComponent<Animator>();
        _animator.ResetTrigger("doRotation");
        previousIndex = DEFAULT_TOKENS_POSITION;
        _indice = DEFAULT_TOKENS_POSITION;
        ControlDeEstado_fichas_sacadas(false);
        sobreAbierto = false;
        // The card list is emptied so the next pack fills its slots from the first slot again.
        playerDataList.Clear();

        StartCoroutine(AnimationHideBlackBackground());

        #region Comprobar si estamos en el tutorial de Plantilla y mostrar mensaje
        if (PlayerPrefs.GetInt("SelectionTutorial") == 1)
        {
            UIOverlayManager.CreateWelcomeLineUpMessage();
        }
        #endregion
    }
    public void LoadHome()
    {
        Home.instance.LoadHome();
        sound.PlayFx((int) SoundManager.SoundFx.BUTTON_TAPPED);
    }

    public void GoSelection()
    {
        // The Photon message queue is paused before the Selection scene loads.
        PhotonNetwork.isMessageQueueRunning = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Selection");
    }

    public void CompartirFacebook()
    {
        // Every received card id is collected, including cards beyond the available slots.
        List<int> tokenListId = new List<int>();
        foreach (CardData playerData in playerDataList)
        {
            tokenListId.Add(playerData.Id);
        }

        UIOverlayManager.CreateTokenFacebookScreenshoot(tokenListId);
        // The league is reported when it is above zero, and legendRank otherwise.
        if (User.instance.league > 0)
        {
            AnalyticsFTB.Event_Shared_pack_opened(User.instance.league);
        }
        else
        {
            AnalyticsFTB.Event_Shared_pack_opened(User.instance.legendRank);
        }
        // waitForAskForReview is invoked by name 1.5 s later.
        Invoke("waitForAskForReview", 1.5f);
    }

    private void waitForAskForReview()
    {
        FTBRateMyAppWrapper.instance.SetPlacement("compartir_sobre");
        FTBRateMyAppWrapper.instance.AskForReview();
    }

    public void SetPlayerData(CardData cardData)
    {
        playerDataList.Add(cardData);
        // Zero-based slot for the new card. With 5 slots, a sixth card gets slot 5; it is kept in
        // the list but not drawn.
        int slot = playerDataList.Count - 1;
        if (slot >= _Fichas_ocultas.Count) { return; }
        TokenTextureController tokenToUpdate = _Fichas_ocultas[slot];
        tokenToUpdate.asignaTextura(cardData, cardData.Top, cardData.Bottom, cardData.Left, cardData.Right, cardData.Rarity, cardData.Shiny);
        tokenToUpdate.SetColorBorder(User.instance.GetFranchiseID());
    }

    /// <summary>
    /// Fades alpha from 0 to 0.9 over 1/_velocidad_de_transicion_de_color seconds (1s at the
    /// default). The loop stops once alpha reaches 0.9, which Lerp only reaches at its clamp.
    /// </summary>
    private System.Collections.IEnumerator AnimationShowBlackBackground()
    {
        while (_fondo_negro.color.a < 0.9f)
        {
            yield return new WaitForEndOfFrame();
            float _colorTime = (Time.time - _starTime) * _velocidad_de_transicion_de_color;
            _fondo_negro.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.9f), _colorTime);
        }
    }

    private System.Collections.IEnumerator AnimationHideBlackBackground()
    {
        // Mirrors the fade-in and stops only when Lerp clamps alpha to 0, after the same duration,
        // timed from _starTime set in FondoNegroOnDisable.
        while (_fondo_negro.color.a > 0f)
        {
            yield return new WaitForEndOfFrame();
            float _colorTime = (Time.time - _starTime) * _velocidad_de_transicion_de_color;
            _fondo_negro.color = Color.Lerp(new Color(0, 0, 0, 0.9f), new Color(0, 0, 0, 0f), _colorTime);
        }
    }

    private void DrawPlayerDataOverlay()
    {
        // The 1-based position becomes a 0-based list index.
        CardData playerData = GetPlayerData(_indice - 1);
        if (playerData == null)
        {
            return;
        }

        _Nombre.text = playerData.Name.ToUpper();
        _Nombre.color = TeamsUtil.GetColorPrincipalTeam();

        _NombreEquipo.text = playerData.TeamName;

        _Decoracion.color = TeamsUtil.GetColorPrincipalTeam();

        ControlColorRareza(playerData.Rarity, playerData.Shiny);
    }

    private void DesactivarDecoracion()
    {
        _sistema_particulas_principal.gameObject.SetActive(false);
        _decoInfo.SetActive(false);
    }

    private void ActivarDecoracion()
    {
        _sistema_particulas_principal.gameObject.SetActive(true);
        _decoInfo.SetActive(true);
    }

    private void ControlColorRareza(int rarity, bool isShiny)
    {
        Color colorAsignado;
        // Shiny cards use their rarity palette's shiny background colour instead of the base
        // colour, for both particle systems.
        if (!isShiny)
        {
            colorAsignado = RarityDontDestroy.instance.GetColoresRareza(rarity).colorBase;
        }
        else
        {
            colorAsignado = RarityDontDestroy.instance.GetColoresRareza(rarity).fondoShinyNorm;
        }
        _sistema_particulas_principal.startColor = colorAsignado;
        _sistema_particulas_secundario.startColor = colorAsignado;
    }

    public bool IsTokenOverlayActive()
    {
        return _escenaFichas.GetActive();
    }

    public void FlipTokenDisplayed() 
    {
        // Nothing flips when there are fewer token children than the current position.
        if(tokensParent.transform.childCount < _indice) { return; }
        Animator _animator;

        // When the position changed, the card being left flips as well as the newly shown one.
        if (previousIndex != _indice)
        {
            _animator = tokensParent.transform.GetChild(previousIndex - 1).GetComponent<Animator>();
            _animator.SetTrigger("doRotation");
        }

        _animator = tokensParent.transform.GetChild(_indice-1).GetComponent<Animator>();
        _animator.SetTrigger("doRotation");
    }
}
