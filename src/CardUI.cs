/*
 * Draws one card from a CardData onto its UI parts and forwards in-game actions to an
 * IngameCardController. Init stores the data and sets flags from the active scene name. It then
 * fills background, face, name, tribe icons with a rarity-coloured border, frame and edge number
 * sprites, sets up an optional CollectionCardController, starts the border shine and sets the
 * skill badge. The shine loops through DOTween on a per-card material: skill cards get one
 * material, rarity 5 and above another, other cards none. Hand and blocking calls need
 * ingameController, set by the owner Init or InitIngameData.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardUI : MonoBehaviour {

    [Header("Cabecera")]
    public TMP_Text nameText;

    [Header("Marco")]
    public UnityEngine.UI.Image border;
    [Header("Fondo")]
    public Image backgroundImage;

    [Header("Stats")]
    public Image topText;
    public Image bottomText;
    public Image leftText;
    public Image rightText;

    [Header("Tribes")]
    public Image cataysImg;
    public Image imperiumImg;
    public Image nubisImg;
    public Image nortensImg;

    [Header("Stats Shiny")]
    public Image fondoShinyNorm;

    [Header("Caras")]
	public Image faceSprite;

    [Header("Counter")]
    public Text counterText;
    public Image counterSprite;
    public GameObject counterBlock;

    [Header("New")]
    public GameObject newIcon;

    [Header("Otros")]
    public GameObject darkOverlay;
    public GameObject glowLines;
    public GameObject numberGlowLines;
    [Header("Falling Number Animation")]
    public RectTransform puntoComienzoCaida;
    public RectTransform puntoFinalCaida;
    public float timeToFall;

    [Header("Skill")]
    public Image skillImage;
    [Header("Skill")]
    public Image bordeSkill;
    public GameObject cuadroSkill;
    public TextMeshProUGUI descSkill;
    public TextMeshProUGUI titleSkill;

    /// <summary>
    /// Target of MoveToHand, the StartEntrada methods, SetHandPosition and SetCardBlocked; those
    /// calls need it set.
    /// </summary>
    public IngameCardController ingameController;
    private SelectionCardController selectionController;
    [HideInInspector]
    public bool isDetail;
    [HideInInspector]
    public bool isActive;
    /// <summary>
    /// Card shown; set by Init and read by most other methods, so they need Init first.
    /// </summary>
    private CardData data;
    [HideInInspector]
    public bool isIngame;
    [HideInInspector]
    public bool isSeleccion;
    [HideInInspector]
    public bool isColeccion;
    public Player owner;

    /// <summary>
    /// Copy of the shown card's id, set by both Init overloads.
    /// </summary>
    public int IDCarta;
    public Image bordeTribu;

    /// <summary>
    /// Looping shine tween last started by AnimarBrillo or AnimarSuperLegen.
    /// </summary>
    private Sequence sequence;


    /// <summary>
    /// Game entry: records owner and optional controller, then shows the card in detail, active
    /// mode.
    /// </summary>
    public void Init(Player _owner, CardData data, IngameCardController controller = null) {
                if (data == null) {
            Debug.LogError("ERROR: card data null");
            return;
        }
        this.IDCarta = data.Id;
        this.owner = _owner;
        this.ingameController = controller;
            this.Init(data, true, true);
    }


    /// <summary>
    /// data is assigned before the steps because InitPlayerData, InitCollectionCardIfPresent,
    /// AnimarBrillo and UpdateSkillImage read the field rather than cd. A null card only logs an
    /// error and leaves the view unchanged.
    /// </summary>
    public void Init(CardData cd, bool detail, bool active = false) {
        if (cd == null) {
            Debug.LogError("ERROR: card data null");
            return;
        }
        this.IDCarta = cd.Id;
        data = cd;
        InitSceneFlags(detail, active);
        InitFondos(cd);
         InitFaces(cd);
        InitPlayerData();
        InitTribeIcons(cd);
        InitMarco(cd);
        InitNumbers(cd);
        
        InitCollectionCardIfPresent();
        AnimarBrillo();
        UpdateSkillImage();

    }

    /// <summary>
    /// Opens the skill panel with the skill's name and description and plays its animation; does
    /// nothing for skill-less cards or when no panel is assigned.
    /// </summary>
    public void ActiveInfoSkill() {
        if (data.skill != 0 && cuadroSkill != null) {
            cuadroSkill.SetActive(true);
            descSkill.SetText(User.instance.GetSkillData(data.skill).desc);
            titleSkill.SetText(User.instance.GetSkillData(data.skill).name);
            cuadroSkill.GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Actualiza la imagen de la carta para mostrar su skill (si la posee)
    /// </summary>
    public void UpdateSkillImage() {

        // The badge appears only when the skill's status is Equipped, and its border then takes
        // the rarity colour; unequipped and skill-less cards hide it.
        if (data.skill != 0) {
            if (User.instance.GetSkillData(data.skill).status != SkillStatus.Equipped) {
                skillImage.gameObject.SetActive(false);
            }
            else {
                skillImage.sprite = CardUIHelper.GetSkillImage((SkillType)data.skill);
                skillImage.gameObject.SetActive(true);
                ColoreaBordeSkill();
            }
        }
        else {
            skillImage.gameObject.SetActive(false);
        }
        // Always clears the dark overlay and restarts the shine, so the border material follows
        // the current skill.
        darkOverlay.SetActive(false);
        AnimarBrillo();
    }

    private void InitCollectionCardIfPresent() {
        // Only views carrying this component run the collection setup; elsewhere the step is
        // skipped.
        CollectionCardController collectionController = GetComponent<CollectionCardController>();
        if (collectionController == null) {
            return;
        }
        collectionController.Init(this.data);
    }

    private void InitNumbers(CardData cd) {
        // NumberImagesHelper picks each edge's sprite from its value and the card.
        this.topText.sprite = NumberImagesHelper.GetNumber(cd.Top, cd);
        this.leftText.sprite = NumberImagesHelper.GetNumber(cd.Left, cd);
        this.bottomText.sprite = NumberImagesHelper.GetNumber(cd.Bottom, cd);
        this.rightText.sprite = NumberImagesHelper.GetNumber(cd.Right, cd);
    }

    private void InitMarco(CardData cd) {
        this.border.sprite = CardUIHelper.getMarcoSprite(cd);
    }

    private void InitSceneFlags(bool detail, bool active) {
        this.isDetail = detail;
        this.isActive = active;
        string activeSceneName = SceneManager.GetActiveScene().name;
        // Game and Tutorial count as in-game, Selection and Home as selection, Collection as
        // collection; any other scene leaves all three false.
        this.isIngame = activeSceneName.Equals("Game") || activeSceneName.Equals("Tutorial");
        this.isSeleccion = activeSceneName.Equals("Selection") || activeSceneName.Equals("Home");
        this.isColeccion = activeSceneName.Equals("Collection");
    }

    private void InitActivado() {
    }

    /// <summary>
    /// Each tribe image gets its common sprite from indexes 0, 2, 4 and 6, all are hidden, then one
    /// is shown. Multi-tribe cards reuse the Imperium slot with the getVestaLogo sprite.
    /// Single-tribe cards other than Catay, Imperium and Nortens fall to Nubis.
    /// </summary>
    private void InitTribeIcons(CardData cd) {
        this.cataysImg.sprite = CardUIHelper.instance.commonTribus[0];
        this.imperiumImg.sprite = CardUIHelper.instance.commonTribus[2];
        this.nortensImg.sprite = CardUIHelper.instance.commonTribus[4];
        this.nubisImg.sprite = CardUIHelper.instance.commonTribus[6];

        this.bordeTribu.sprite = CardUIHelper.instance.bordeTribu;

        this.cataysImg.gameObject.SetActive(false);
        this.imperiumImg.gameObject.SetActive(false);
        this.nortensImg.gameObject.SetActive(false);
        this.nubisImg.gameObject.SetActive(false);
        if (cd.Teams.Count > 1) {
            this.imperiumImg.sprite = CardUIHelper.getVestaLogo(cd);
            this.imperiumImg.gameObject.SetActive(true);
        }
        else {
            switch (cd.Team) {
                case Team.Catay:
                    this.cataysImg.gameObject.SetActive(true);
                    break;
                case Team.Imperium:
                    this.imperiumImg.gameObject.SetActive(true);
                    break;
                case Team.Nortens:
                    this.nortensImg.gameObject.SetActive(true);
                    break;
                default:
                    this.nubisImg.gameObject.SetActive(true);
                    break;
            }
        }
        // Color de borde
        switch(cd.Rarity) {
            // Rarities 1 to 4 take RarityColors 0 to 3; every other value, including 5 and above,
            // takes index 4.
            case 1:
                bordeTribu.color = CardUIHelper.instance.RarityColors[0];
                break;
            case 2:
                bordeTribu.color = CardUIHelper.instance.RarityColors[1];
                break;
            case 3:
                bordeTribu.color = CardUIHelper.instance.RarityColors[2];
                break;
            case 4:
                bordeTribu.color = CardUIHelper.instance.RarityColors[3];
                break;
            default:
                bordeTribu.color = CardUIHelper.instance.RarityColors[4];
                break;
        }
    }

    private void InitPerlasRareza(int rareza, RarityDontDestroy.ColoresCartaRarezas colores) {
    }

    private void InitFondos(CardData cd) {
        this.backgroundImage.sprite = CardUIHelper.getBgSprite(cd);
    }

    // CARAS ---------------------------
    private void InitFaces(CardData cd) {
        this.faceSprite.sprite = RemoteImageRepository.LoadFaceFromBundle(cd);
    }

    /// <summary>
    /// Tints direct children only; children without an Image are skipped.
    /// </summary>
    private void TintChildren(Transform parent, Color color) {
        foreach (Transform child in parent) {
            Image image = child.gameObject.GetComponent<Image>();
            if (image != null) {
                image.color = color;
            }
        }
    }

    // COUNTER ------------------------------
    private void InitCounter(RarityDontDestroy.ColoresCartaRarezas colores) {
    }

    // NEW --------------------------
    private void InitNewIcon() {
        // Only in selection scenes: an active, non-detail card still marked new glows once and is
        // removed from the new list, so later views show it plain.
        if (this.isSeleccion) {
            if (User.instance.IsNewCard(this.data.Id) && isActive && !this.isDetail) {
                this.ShowCardGlow();
                User.instance.RemoveNewCard(this.data.Id);
            }
            else {
                this.HideCardGlow();
            }
        }
    }

    // SHINY ---------------------------
    private bool IsShinyActive() {
        // Shiny effects apply only to active cards whose data is shiny.
        return isActive && data.Shiny;
    }

    private void InitShiny(RarityDontDestroy.ColoresCartaRarezas colores) {
    }

    private void DisableAllShinyRelated() {
    }

    private void SetValue(Text campo, int valor) {
        // Shows 10 as "A" and any other value as digits, so 7 gives "7".
        campo.text = ((valor != 10) ? valor.ToString() : "A");
    }

    private void InitPlayerData() {
        if (this.isActive) {
        }
        else {
            RarityDontDestroy.ColoresCartaRarezas coloresCartaRarezas = RarityDontDestroy.instance.GetColoresBloqueado();
        }
        // Name comes from data, so Init must have set it.
        this.nameText.text = this.data.Name.ToString();
    }

    public CardData getCardData() {
        return this.data;
    }

    public GameObject GetDarkOverlay() {
        return this.darkOverlay;
    }

    public int getTopAttack() {
        return this.data.Top;
    }

    public int getBottomAttack() {
        return this.data.Bottom;
    }

    public int getLeftAttack() {
        return this.data.Left;
    }

    public int getRightAttack() {
        return this.data.Right;
    }

    public void ShowCardGlow() {
    }

    public void HideCardGlow() {
    }

    public void ShowCardGlowNumber() {
    }

    public void HideCardGlowNumber() {
    }

    /// <summary>
    /// Only in the collection scene, and only for active cards with two or more copies: opens a
    /// sell overlay priced by rarity, so a last copy isn't offered this way.
    /// </summary>
    public void CartaPulsada() {
        if (!this.isColeccion) {
            return;
        }
        if (this.data.counter > 1 && this.isActive) {
            int price = RarityDontDestroy.instance.GetPrice((RarityDontDestroy.Types)this.data.Rarity);
            UIOverlayManager.CreateTextOverlaySellCard(this.data.Id, price, null, null);
        }
    }

    public void BeginDrag() {
    }

    public void PointerDown() {
    }

    public void PointerUp() {
    }

    /// <summary>
    /// Uses the assigned controller or finds one on this object; without one nothing happens. Flags
    /// are reset to active, non-detail before the controller gets the game, hand and hand position.
    /// </summary>
    public void InitIngameData(GameManager _gameManager, HandManager _handManager, RectTransform _handPosition) {
        if (this.ingameController == null) {
            this.ingameController = GetComponent<IngameCardController>();
        }
        if (this.ingameController == null) {
            return;
        }
        this.InitSceneFlags(false, true);
        ingameController.Init(_gameManager, _handManager, _handPosition);
    }

    public void MoveToHand() {
        this.ingameController.MoveToHand();
    }

    public void StartEntradaConFlip() {
        this.ingameController.StartEntradaConFlip();
    }

    public void StartEntradaSinFlip() {
        this.ingameController.StartEntradaSinFlip();
    }

    public Player GetOwner() {
        return this.owner;
    }

    public void SetHandPosition(RectTransform _handPosition) {
        this.ingameController.SetHandPosition(_handPosition);
    }

    public void SetCardBlocked(bool isBlocked) {
        this.ingameController.SetCardBlocked(isBlocked);
    }

    /// <summary>
    /// Animación de brillo que aplica a las cartas con skill, SUPERLEGENDARIAS aplican en otra función
    /// </summary>
    public void AnimarBrillo() {
        // Skill cards get their own instance of the brillo material, so each card's sweep runs
        // independently. _FlashPosition goes from 1.5 to -0.5 over 3 seconds, pauses 3 seconds and
        // repeats without end (loops -1). Cards without a skill go to AnimarSuperLegen.
        DOTween.Init();

        if (this.data.skill > 0) {
            sequence?.Kill();
            Material mat = new Material(CardUIHelper.instance.brilloMaterial);
            this.border.material = mat;
            this.border.material.SetFloat("_FlashPosition", 1.5f);
            sequence = DOTween.Sequence();
            sequence.Append(this.border.material.DOFloat(-0.5f, "_FlashPosition", 3f)); //Duración de la animación de brillo
            sequence.AppendInterval(3f); //Cada cuanto se repite la animación de brillo
            sequence.SetLoops(-1);
        }
        else {
            AnimarSuperLegen();
        }
    }

    /// <summary>
    /// Animación de brillo que aplica a las cartas SUPERLEGENDARIAS, las cartas con skill estan en otra función
    /// </summary>
    public void AnimarSuperLegen() {
        // Rarity 5 and above get a foil material instance with the same looping sweep, unless the
        // border already holds a material named like the foil one.
        if (this.data.Rarity >= 5) {
            if (this.border.material == null || this.border.material.name != CardUIHelper.instance.foilMaterial.name) {
                sequence?.Kill();
                Material mat = new Material(CardUIHelper.instance.foilMaterial);
                this.border.material = mat;
                this.border.material.SetFloat("_FlashPosition", 1.5f);
                sequence = DOTween.Sequence();
                sequence.Append(this.border.material.DOFloat(-0.5f, "_FlashPosition", 3f)); //Duración de la animación de brillo
                sequence.AppendInterval(3f); //Cada cuanto se repite la animación de brillo
                sequence.SetLoops(-1);
            }

        }
        else {
            // Cards below rarity 5 without a skill lose any shine material.
            if (this.data.skill <= 0 && this.data.Rarity < 5) {
                sequence?.Kill();
                this.border.material = null;
            }
        }
    }

    /// <summary>
    /// Same rarity-to-colour mapping as the tribe border; skill-less cards keep the current colour.
    /// </summary>
    public void ColoreaBordeSkill() {
        switch (data.Rarity) {
            case 1:
                if (data.skill != 0) {
                    bordeSkill.color = CardUIHelper.instance.RarityColors[0];
                }
                break;
            case 2:
                if (data.skill != 0) {
                    bordeSkill.color = CardUIHelper.instance.RarityColors[1];
                }
                break;
            case 3:
                if (data.skill != 0) {
                    bordeSkill.color = CardUIHelper.instance.RarityColors[2];
                }
                break;
            case 4:
                if (data.skill != 0) {
                    bordeSkill.color = CardUIHelper.instance.RarityColors[3];
                }
                break;
            default:
                if (data.skill != 0) {
                    bordeSkill.color = CardUIHelper.instance.RarityColors[4];
                }
                break;
        }
    }
}
