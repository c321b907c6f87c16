/*
 * Drives the single-card popup: Init rebuilds the panel from a CardData and picks one of three
 * states: a completed card, a card still short of experience, or a card ready to level up. Reward
 * cards also get team text. SubirLevel checks experience and coins, sets the evolving and
 * leveledUp flags and asks the collection service to level the card up. The upgrade then plays as
 * a chain. StartAnimDestello starts a white flash that waits for continueSignal. As the flash
 * fades, FallingNumberAnimation and NumberAnimation drop a card number into place, and
 * ShakeFinished re-initializes with newCardData and clears evolving. While evolving is set, Escape
 * and the history button are ignored.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectionOverlayController : MonoBehaviour {
    /// <summary>
    /// Set in Start, so it stays null until this component has been enabled and started once.
    /// </summary>
    public static CollectionOverlayController instance;
    public bool randomize = true;
    public int incValue = 1;
    public GameObject skipper;
    /// <summary>
    /// Ends the arrow coroutine loop when set; RestartUI sets it back to false so a new loop can
    /// run.
    /// </summary>
    public bool stopFlechas = false;
    /// <summary>
    /// Set by StartAnimDestello and read by AnimacionDestello to choose whether to hide the
    /// evolution overlay; every Init clears it through RestartUI.
    /// </summary>
    bool hasEvolved = false;
    /// <summary>
    /// True from a successful SubirLevel until ShakeFinished; while set, Escape does not close the
    /// popup and OpenCardHistory does nothing.
    /// </summary>
    public bool evolving = false;


    #region variables
    
        public CardUI cardObj;

        public Transform cardPrefabHolder; // Donde instanciaremos el prefab de la carta, debe tener el layout group component
        public TMP_Text priceGems;
        public GameObject cardPrefab;
        public ParticleSystem resplandor;
        public Color[] shinyColorsByRarity;

        // Variables para los cuadrados q contienen la info de las recompensas
        public GameObject buyHolder, rewardHolder; // En buyHolder va la info que aparecera solo si el jugador ya tiene la carta, en reward la que aparecera si no
        public GameObject historyBtn; //Btn de abrit historial
        // En rewardHolder hay el texto que informa de que se gana en caso de no tener la carta y la card en modo silueta

        public GameObject notOwnedSection;

        public Image progressBar; // Barra de progreso de exp
        public Sprite fullExpBarImg, expBarImg;
        public TMP_Text progressBarText; // el texto q aparece encima dla barra de exp

        public TMP_Text rewardHeaderText; // Texto "SUBE A NIVEL X T
        public TMP_Text rewardText; // Texto "de nuestros castillos, y desbloquearÂ´/á la

        public GameObject oneLevel, fromLevelTo; //NormalHolder lvlUpHolder son lo q representan la linea de abajo del "texto de arriba" ej: "conseguii 36xp para subir a lvl 2" y el de "LVL2 -> LVL3"
        public Image levelFromText, levelToText, levelOnText, levelFromSheetImg, levelToSheetImg, levelOnSheetImg, levelFromD, levelFromU, levelToD, levelToU, levelOnD, levelOnU; // Aqui hay los datos del nivel de la carta y a cual subirÂ´/á
        public GameObject infoBtn; // Aqui el general esÂ´/á en lvlUpHolder y en este caso el general es el btn de ir al historial de la carta
        public Button buyBtn;
        public TMP_Text lvlUpPriceText;

        public GameObject textosNormal; //Normal seria e caso que no subas lvl, por lo tanto ambos los selecciono
        public GameObject textosLvlUp;
        public TMP_Text normalHeader;
        public TMP_Text normalBody;
        public TMP_Text LvlUpHeader;
        public TMP_Text LvlUpBody;

        // Level sheets de cartas por rareza
        public Sprite[] levelSheets;
        // Figura flechas a clikar
        public GameObject flechas;

        //Evolution Overlay
        public GameObject evolutionOverlay;

        [Header("Arrows animation")]
        public float cycleTime = 1;
        public Sprite arrowOn; // Para que sea mas facil el script, la animacion de flecha encendida es a true
        public Sprite arrowOff;
        public Image[] arrows;

        [Header("Flash animation")] 
        public bool continueSignal;

        public float flashTime;
        public Image whiteScreen;


        [Header("Falling number animation")]
        public string upgradeSide;
        public Animator animator;
        public ParticleSystem[] numberImpactPositions; // Posiciones donde estarÂ´/án los partículos dependiendo del lado que se suba
        public ParticleSystem currentPos; // Posicion actual del la parttícula cuando necesitemos reproducirla
        [Header("Number upgrade value animation")]
        public RectTransform[] positions;
        public Animator upgradeValueAnimator;
        public Image numberImage;

        /// <summary>
        /// Card currently shown; every Init replaces it, and SubirLevel, the side calculation and
        /// the flash read it.
        /// </summary>
        private CardData cd;
        /// <summary>
        /// Data for after the upgrade; StartAnimDestello, AnimacionDestello and ShakeFinished all
        /// pass it to Init, so it has to be assigned before that chain starts.
        /// </summary>
        public CardData newCardData;
        /// <summary>
        /// Marks that a level-up was requested during this opening; OnEnable clears it and
        /// OnDisable uses it to decide whether to rebuild the collection page.
        /// </summary>
        bool leveledUp = false;
    #endregion

    #region GAMEOBECT METHODS

        void Update(){
		// The evolving check keeps the popup open while an upgrade animation runs.
		if(Input.GetKeyDown(KeyCode.Escape) && BackControlManager.CanProcessEscapeButton() && !evolving) {
            gameObject.SetActive(false);
        }
	}
    public void OnDisable() {
        LineupController lController = LineupController.instance;
        if (lController != null && lController.gameObject.activeInHierarchy)
        {
            // Re-enables the lineup sections that OnEnable turned off.
            lController.EnableSections(true);
        }

        BackControlManager.SetPopupActive(false);
        // Clearing both static card references leaves AnimacionDestello no card to update once the
        // popup has closed.
        CollectionCardController.cardToLvlUp = null;
        LineupCardController.cardToLvlUp = null;

        //Fill the page
        if(CollectionController.instance != null && TabBarManager.instance != null && TabBarManager.instance.currentSection == 0 && leveledUp){
            // The page is refreshed only after a level-up and only on tab section 0. The
            // normalized scroll position is saved before the refill and restored after it, so a
            // list scrolled to 0.3 stays at 0.3.
            CollectionController.instance.BuildAndSortLocalList();
            float curPos = CollectionController.instance.scroll.verticalNormalizedPosition;
            CollectionController.instance.FillPageCurrent();
            CollectionController.instance.scroll.verticalNormalizedPosition = curPos;
        }
    }
    
    public void OnEnable()
    {
        leveledUp = false;
        LineupController lController = LineupController.instance;
        if (lController != null && lController.gameObject.activeInHierarchy)
        {
            // Lineup sections stay disabled until OnDisable turns them back on.
            lController.EnableSections(false);
        }
        BackControlManager.SetPopupActive(true);
    }

    public void Start() {
        instance = this;
    }
    #endregion

    #region UI interaction functions

    public void RestartUI() {
        // Hides every optional element so Init can switch on only what the current card state
        // needs; Rebind returns the main animator to its default state.
        animator.Rebind();
        rewardHeaderText.gameObject.SetActive(false);
        rewardText.gameObject.SetActive(false);
        oneLevel.SetActive(false);
        fromLevelTo.SetActive(false);
        textosNormal.SetActive(false);
        textosLvlUp.SetActive(false);
        infoBtn.SetActive(true);
        buyBtn.interactable = true;
        buyBtn.gameObject.SetActive(false);
        flechas.SetActive(false);
        stopFlechas = false;
        hasEvolved = false;
        upgradeValueAnimator.gameObject.SetActive(false);
        upgradeValueAnimator.enabled = false;
        
        levelFromU.gameObject.SetActive(false);
        levelFromD.gameObject.SetActive(false);
        levelToD.gameObject.SetActive(false);
        levelToU.gameObject.SetActive(false);
        levelOnD.gameObject.SetActive(false); 
        levelOnU.gameObject.SetActive(false);
        levelOnText.gameObject.SetActive(false);
        levelFromText.gameObject.SetActive(false);
        levelToText.gameObject.SetActive(false);
    }

    public void Init(CardData data, bool isLvlUp, bool isFirst) {
        // Runs on every Init, including the re-inits during the upgrade animation, so each call
        // starts from a blank panel.
        RestartUI();
        data.UpdateAsRewardCard();
        cd = data;
        cardObj.Init(data, false, true);
        // Rarity counts from 1, so rarity 1 takes shinyColorsByRarity[0]; unlike GetSheet, this
        // lookup has no fallback.
        resplandor.startColor = shinyColorsByRarity[cd.Rarity - 1]; //Ponemos el brillo de la carta de un color o de otro dependiendo de la rareza de la mÂ´/ísma
        // Ponemos la imagen del nivel de la carta
        SetLevelOnSheets(data);
        // Reescribimos el texto q iria por encima de la barra de progreso
        progressBarText.text = data.counter + " / " + data.neededToUpgrade;
        // Cambiamos el material de la barra de progreso si estÂ´/á llena o no
        if (cd.Counter >= cd.neededToUpgrade) {
            // The full sprite appears once counter reaches neededToUpgrade. The fill below divides
            // as floats, so 18 of 36 gives 0.5 rather than the 0 of an integer division.
            progressBar.sprite = fullExpBarImg;
        }
        else {
            progressBar.sprite = expBarImg;
        }
        // Y al final le ponemos la barra de progreso de cuanta  exp lleva la carta en realaciÂ´/ón a la necesitada para subir de nivel
        progressBar.fillAmount = (float)data.counter / (float)data.neededToUpgrade;
        // Cogemos el sprite del nivel de la hoja que nos interese por la rareza y los mostramos
        levelOnSheetImg.sprite = GetSheet(cd);
        // The from and to badges use the same rarity sheet as the current-level badge.
        levelFromSheetImg.sprite = GetSheet(cd);
        levelToSheetImg.sprite = GetSheet(cd);
        // Refreshes upgradeSide from the current level before any animation reads it.
        ChangeSideToUpgrade();
        //Si la carta es aleatoria y no tenemos la carta entera o si es aleatoria y completar la carta no nos hace subir de nivel
        if (data.IsReward && data.counter < data.neededToUpgrade) {
                // Team ids outside 1 to 4 leave this empty; the name only goes along with the
                // team_ key in the texts below.
                string teamName = string.Empty;
                    switch (data.Teams[0]) {
                        case 1:
                            teamName = "CATAYS";
                        break;
                        case 2:
                            teamName = "IMPERIUM";
                        break;
                        case 3:
                            teamName = "NORTHENS";
                        break;
                        case 4:
                            teamName = "NUBIS";
                        break;
                    }
            //en el caso que tengamos la carta pero nos den un random
            if (data.IsOwned()) {
                // Texto de encima: "SUBE A NIVEL X TODAS TUS CARTAS" y debajo el equipo y la carta que subira de nivel
                rewardHeaderText.text = I18NDictionary.Get("level_up", "level_up_to", "SUBE A NIVEL") + " " + (data.level + 1) + " " + I18NDictionary.Get("level_up", "all_cards", "TODAS TUS CARTAS");
                // The header names the next level, so a level 3 card reads as level 4.
                rewardHeaderText.gameObject.SetActive(true);
                rewardText.text = I18NDictionary.Get("level_up", "of", "DE") + " " + I18NDictionary.Get("level_up", "team_" + cd.Teams[0], teamName) + " " + I18NDictionary.Get("level_up", "and_get_level", "Y CONSEGUIRAS UN NIVEL MAS EN LA CARTA DE") + " " + data.Name;
                rewardText.gameObject.SetActive(true);
            }
            //En el caso que no tengamos 
            else {
                // Le quitamos el resplandor a la carta q puede serr random
                resplandor.Stop();
                // Texto de encima: "OBTEN TODAS LAS CARTAS" y debajo el equipo y la carta que se desbloqueara
                rewardHeaderText.text = I18NDictionary.Get("level_up", "get_all_your_cards", "OBTEN TODAS LAS CARTAS");
                rewardHeaderText.gameObject.SetActive(true);
                rewardText.text = I18NDictionary.Get("level_up", "of", "DE") + " " + I18NDictionary.Get("level_up", "team_" + cd.Teams[0], teamName) + " " + I18NDictionary.Get("level_up", "and_get_card", "Y CONSEGUIRAS LA CARTA DE") + " " + data.Name;
                rewardText.gameObject.SetActive(true);
            }
            // The one-level row ends up shown only for owned cards; for unowned reward cards, both
            // the row and the info button are hidden.
            oneLevel.SetActive(true);
            if(!data.IsOwned()){
                oneLevel.SetActive(false);
                infoBtn.SetActive(false);
            }
			
        }
        // From level 14 the card counts as complete. The bar is forced full, the history button is
        // shown and the method returns early, so neither the experience texts nor the reward
        // cleanup at the end run.
        if (data.level >= Config.MAX_LEVEL_CARDS) {
            // Completamos texto
            progressBarText.text = I18NDictionary.Get("collection", "completed", "Completada");
            // Completamos la barra de exp
            progressBar.sprite = fullExpBarImg;
            progressBar.fillAmount = 1;
            // Mostramos el botón de historial
            historyBtn.SetActive(true);
            // Seleccionamos el holder que lleve textoNormal y lo activamos
            oneLevel.SetActive(true);
            return;
        }

        // Si la carta no ha llegado a completar exp, se mostrarÂ´/á esto q contiene los textos de que le falta 
        else if (data.counter < data.neededToUpgrade) {
            // Mostramos cuanta exp le falta para subir de nivel
            normalHeader.text = I18NDictionary.Get("level_up", "get", "CONSIGUE") + " " + (data.neededToUpgrade - data.counter).ToString() + " " + I18NDictionary.Get("level_up", "exp_points", "PUNTOS DE EXPERIENCIA");
            // Example: a counter of 20 out of 36 asks for 16 more points in the header.
            textosNormal.SetActive(true);
            // Seleccionamos el holder que lleve textoNormal y lo activamos
            oneLevel.SetActive(true);
        }

        // Si la carta ha completado la exp, se muestra la opcion de subir de nivel
        else {
            // Nivel actual
            SetLevelFromToSheets(data);
            /*Preparamos los textos*/
            textosLvlUp.SetActive(true);
            
            //Dejamos de mostrar datos de exp pq ya hemos llegado al límite del nivel actual y ocultamos la info a la derecha de la carta
            infoBtn.SetActive(false);
            // Only with isLvlUp are the arrows, the from-to row, the price and the buy button
            // shown; otherwise the card stays on the one-level row with its info button.
            if(isLvlUp){
                flechas.SetActive(true);
                // StopAllCoroutines ends every coroutine on this component, not only an earlier
                // arrow loop, so any flash or falling-number coroutine still running stops as
                // well.
                if(isFirst){
                    StopAllCoroutines();
                    StartAnimateArrows();
                }
                // Cambiamos el panel a la opcioÂ´/ón de poder subir de nivel
                fromLevelTo.SetActive(true);
                
                //Ponemos el precio de subir lvl a gemas o monedas o lo q sea
                lvlUpPriceText.text = cd.priceToUpgrade.ToString();
                buyBtn.gameObject.SetActive(true);
                // The upgrade value glow is skipped during an evolution; ShakeFinished starts it
                // afterwards if another upgrade is possible.
                if (!evolving)
                    StartBrightAnimation();
            } else {
                oneLevel.SetActive(true);
                infoBtn.SetActive(true);
            }
        }

        //Si es reward de carta rota desactivamos la cartilla para q no aparezcan cosas raras
        if (cd != null && cd.isReward == true) {
            // For reward cards, the experience texts are hidden and the one-level row follows
            // ownership, overriding what the branches above chose.
            normalHeader.gameObject.SetActive(false);
            normalBody.gameObject.SetActive(false);
            oneLevel.SetActive(cd.IsOwned());
        }
    }
    
    /// <summary>
    /// Rotates the upgrade side one step per level from initialSide. With initialSide 2, level 3
    /// gives (2+3-1)%4 = 0, left, and level 4 gives 1, top. The error branch is reached only by a
    /// negative sum, since the C# remainder keeps its sign.
    /// </summary>
    private void ChangeSideToUpgrade() {
        switch ((cd.initialSide + cd.level - 1) % 4) {
        case 1://Top
            upgradeSide = "top";
            break;
        case 2://Right
            upgradeSide = "right";
            break;
        case 3://Bottom
            upgradeSide = "bottom";
            break;
        case 0://Left
            upgradeSide = "left";
            break;
        default:
            Debug.LogError("ERROR: Algo ha ido mal en ChangeSideToUpgrade()");
            break;
        }
    }
    
    /// <summary>
    /// Two-digit levels use the tens and units images, so 12 shows 1 and 2; lower levels use the
    /// single image. Both sets start hidden from RestartUI.
    /// </summary>
    public void SetLevelOnSheets(CardData cdata) {
        if (cdata.level >= 10) {
            levelOnD.gameObject.SetActive(true);
            levelOnU.gameObject.SetActive(true);
            levelOnD.sprite = NumberImagesHelper.GetNumber(cdata.level/10);
            levelOnU.sprite = NumberImagesHelper.GetNumber(cdata.level%10);
        } else {
            levelOnText.gameObject.SetActive(true);
            levelOnText.sprite = NumberImagesHelper.GetNumber(cdata.level);
        }
        
    }
    
    public void SetLevelFromToSheets(CardData cdata) {
        if (cdata.level >= 10) {
            levelFromD.gameObject.SetActive(true);
            levelFromU.gameObject.SetActive(true);
            levelFromD.sprite = NumberImagesHelper.GetNumber(cdata.level/10); 
            levelFromU.sprite = NumberImagesHelper.GetNumber(cdata.level%10);
        } else {
            levelFromText.gameObject.SetActive(true);
            levelFromText.sprite = NumberImagesHelper.GetNumber(cdata.level);
        }

        // The target level is split on its own, so level 9 shows a single 9 on the left and 1 and
        // 0 on the right.
        if (cdata.level + 1 >= 10) {
            levelToD.gameObject.SetActive(true);
            levelToU.gameObject.SetActive(true);
            levelToD.sprite = NumberImagesHelper.GetNumber((cdata.level + 1)/10); 
            levelToU.sprite = NumberImagesHelper.GetNumber((cdata.level + 1)%10);
        } else {
            levelToText.gameObject.SetActive(true);
            levelToText.sprite = NumberImagesHelper.GetNumber(cdata.level + 1);
        }
    }
    
    public void SetHolderStatus(CardData data) {
            // Cambiamos los holders para mostrar un panel u otro dependiendo de si tenemos la carta o no tenemos la carta

        // Evitamos que se vea el btn de "Mostrar historial" de la carta si no tenemos la carta
        historyBtn.SetActive(false);
        // en el caso q SI tengamos la carta activamos el "buyHolder" y desactivamos el "notOwnedSection"
        if (data.counter > 0 || data.level > 1) {
            buyHolder.SetActive(true);
            notOwnedSection.SetActive(false);
            // Activamos el btn de ver la historia de la carta
            historyBtn.SetActive(true);
        }
    }

    public void OpenCardHistory(){
        // Ignored while the upgrade animation runs.
        if (evolving) return;

        UIManager.instance.OpenCardHistory(cd);
    }

    #endregion


    #region Visual animations management
    public void Close() {
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Rarity 1 maps to levelSheets[0]; a rarity outside the array throws an index error, which is
    /// caught and answered with the first sheet.
    /// </summary>
    public Sprite GetSheet(CardData cd) {
        try {
            return levelSheets[cd.Rarity-1];
        } catch (Exception) {
            return levelSheets[0];
        }
    }
    
    public void StartAnimateArrows() {
        StartCoroutine(AnimateArrows());
    }
    
    /// <summary>
    /// Each cycle splits cycleTime into one step per arrow plus one. With cycleTime 1 and three
    /// arrows, one more arrow lights every 0.25 s, then all switch off together and the loop checks
    /// stopFlechas again.
    /// </summary>
    public IEnumerator AnimateArrows() {
        while(!stopFlechas){
            WaitForSeconds wfs = new WaitForSeconds(cycleTime / (arrows.Length + 1));
            yield return wfs;
            {
                for (int i = 0; i < arrows.Length; i++) {
                    arrows[i].sprite = arrowOn;
                    yield return wfs;
                }
            }
            for (int i = 0; i < arrows.Length; i++) {
                arrows[i].sprite = arrowOff;
            }
        }
    }
    
    public void StartAnimDestello() {
        // Shows the upgraded data at once and sets hasEvolved before the coroutine reads it.
        Init(newCardData, true, false);
        hasEvolved = true;
        StartCoroutine(AnimacionDestello());
    }
    
    public IEnumerator AnimacionDestello() {
        // The white screen catches touches during the flash; ShakeFinished releases them.
        whiteScreen.raycastTarget = true;
        // After a pause of a fifth of flashTime, the coroutine checks continueSignal every 0.4 s
        // and goes on only once it is true.
        yield return new WaitForSeconds(flashTime/5);
        double elapsedTime = 0;
        Color initialColor = new Color(255f, 255f, 255f, 0);
        // Wait for the next subida to be called
        do {
            yield return new WaitForSeconds(0.4f);
        } while (continueSignal == false);
        /* ACTIONS BEFORE VISUAL EFFECTS FINISH */
        resplandor.Stop();
        upgradeValueAnimator.enabled = false;
        upgradeValueAnimator.gameObject.SetActive(false);
        // Change the card graphics
        if (CollectionCardController.cardToLvlUp != null) {
            CollectionCardController.cardToLvlUp.UpdateUI(newCardData);
        }else if(LineupCardController.cardToLvlUp != null){ //LINEUP LEVELED UP    
            LineupCardController.cardToLvlUp.UpdateUI(newCardData);
            LineupController.instance.Init();
        }
        UserHeaderInfo.instance.UpdateCoins();
        // Change the card display if the next upgrade will be a spacial event
        if (hasEvolved) {
            evolutionOverlay.gameObject.SetActive(false);
        } else if (Config.SPECIAL_LEVELS.Contains(cd.level) && !hasEvolved) {
            evolutionOverlay.gameObject.SetActive(true);
            Init(newCardData, true, false);
        } else {
            Init(newCardData, true, false);
        }
        // Play fadeOut animation
        elapsedTime = 0;
        bool onlyOnceCall = false;
        // Fades the white screen toward initialColor, whose alpha is 0, over flashTime. On the
        // first frame past 0.01 s, and only if the evolution overlay is not active, the glow
        // restarts and the falling number starts, once.
        while (elapsedTime < flashTime) {
            if (elapsedTime > 0.01 && !evolutionOverlay.GetActive() && !onlyOnceCall) {
                resplandor.Play();
                onlyOnceCall = true;
                FallingNumberAnimation(upgradeSide);
            }
            elapsedTime += Time.deltaTime;
            // Example: with flashTime 0.5, the blend is halfway after 0.25 s.
            whiteScreen.color = Color.Lerp(Color.white, initialColor,(float)(elapsedTime/flashTime));
            yield return null;
        }
    }
    #endregion

    public void SubirLevel() {
        // Without full experience the call does nothing; with too few coins, the shortage popup
        // opens and nothing else changes.
        if (cd.counter < cd.neededToUpgrade) return;

        if (User.instance.coins < cd.priceToUpgrade) {
            NotEnoughResourcesView.instance.Init(false, true, false);
            return;
        }

        // leveledUp makes OnDisable rebuild the collection page; evolving blocks Escape and the
        // history button until ShakeFinished.
        leveledUp = true;
        evolving = true;
        AnalyticsFTB.Warriors_Level_up(cd.level, cd.priceToUpgrade);
        // Llamamos a los servicios para subir de nivel
        CollectionServices.GetInstance().LevelUpCard(cd);
    }

    public CardData GetCardData(){
        return cd;
    }

    #region falling number aimations
    
    /// <summary>
    /// Each side animates a different number and impact particle: top uses the left number and
    /// numberImpactPositions[2], bottom the right number and [3], left the bottom number and [1],
    /// and right the top number and [0].
    /// </summary>
    public void FallingNumberAnimation(string upgradeSide) {
        // Set the initial position where the growing card will grow/stand
        GameObject objToDestello = null;
        switch (upgradeSide) {
        case "top":
            objToDestello = cardObj.leftText.gameObject;
            currentPos = numberImpactPositions[2];
            break;
        case "bottom":
            objToDestello = cardObj.rightText.gameObject;
            currentPos = numberImpactPositions[3];
            break;
        case "left":
            objToDestello = cardObj.bottomText.gameObject;
            currentPos = numberImpactPositions[1];
            break;
        case "right":
            objToDestello = cardObj.topText.gameObject;
            currentPos = numberImpactPositions[0];
            break;
        }
        try {
            // The end point takes the number's resting position and scale before the number is
            // moved to the start point, so its place on the card is kept.
            cardObj.puntoFinalCaida.anchoredPosition = objToDestello.GetComponent<RectTransform>().anchoredPosition;
        }catch(Exception e){
            Debug.LogError(e);
        }
        cardObj.puntoFinalCaida.localScale = objToDestello.GetComponent<RectTransform>().localScale;
        // Set the initial position where our object between will start
        RectTransform currentRT = objToDestello.GetComponent<RectTransform>();
        currentRT.anchoredPosition = cardObj.puntoComienzoCaida.anchoredPosition;
        currentRT.localScale = cardObj.puntoComienzoCaida.localScale;
        // Put the selected image transparent
        objToDestello.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // Calling the coroutine that animates the number falling into place
        StartCoroutine(NumberAnimation(cardObj.puntoComienzoCaida, currentRT, objToDestello));
    }
    
    /// <summary>
    /// Over cardObj.timeToFall, the number fades in and moves and scales from posInicial to
    /// puntoFinalCaida. In the last 0.05 s the main animator is enabled, and in the first 0.08 s
    /// each frame adds a 0.03 s wait. When the loop ends, the impact particle plays.
    /// </summary>
    public IEnumerator NumberAnimation(RectTransform posInicial, RectTransform currentRT, GameObject toAnimate) {
        yield return new WaitForSeconds(0.02f);
        Color transparent = new Color(1, 1, 1, 0);
        double elapsedTime = 0;
        //while is until the fraction is bigger than 0 or lt 1
        while (elapsedTime < cardObj.timeToFall) {
            if (elapsedTime > cardObj.timeToFall - 0.05) {
                animator.enabled = true;
            }
            elapsedTime += Time.deltaTime;
            // Example: with a timeToFall of 0.5, at 0.25 s the fraction is 0.5 and the number sits
            // halfway along its path.
            float fraction = (float)elapsedTime / cardObj.timeToFall;
            // Fade in
            toAnimate.GetComponent<Image>().color = Color.Lerp(transparent,Color.white, fraction);
            // Move number
            currentRT.anchoredPosition = Vector2.Lerp(posInicial.anchoredPosition, cardObj.puntoFinalCaida.anchoredPosition, fraction);
            currentRT.localScale = Vector3.Lerp(posInicial.localScale, cardObj.puntoFinalCaida.localScale, fraction);
            if (elapsedTime < 0.08) {
                yield return new WaitForSeconds(0.03f);
            }
            yield return null;
        }
        PlayImpact();
        yield return null;
    }
    
    /// <summary>
    /// Ends the upgrade sequence. Touches pass again, the main animator stops, and Init runs with
    /// isFirst true so the arrows restart. If the upgraded card already has enough experience and
    /// is below level 14, the upgrade value glow starts for its next side.
    /// </summary>
    public void ShakeFinished() {
        whiteScreen.raycastTarget = false;
        animator.enabled = false;
        Init(newCardData, true, true);
        // evolving is cleared during this call, because a coroutine runs up to its first yield
        // inside StartCoroutine.
        StartCoroutine(WaitForEvolving());
        if (newCardData.counter >= newCardData.neededToUpgrade && newCardData.level < Config.MAX_LEVEL_CARDS) {
            ChangeSideToUpgrade();
            StartBrightAnimation();
        }
    }

    public IEnumerator WaitForEvolving(){
        var wfs = new WaitForSeconds(1.5f);
        evolving = false;
        yield return null;
    }

    /// <summary>
    /// Plays the particle that FallingNumberAnimation chose, so that method has to have set
    /// currentPos first.
    /// </summary>
    public void PlayImpact() {
        currentPos.Play();
    }
    #endregion

    #region bottom right (Bright Rect) animation
    
    /// <summary>
    /// Moves the upgrade value animation to the corner for upgradeSide (top [0], bottom [1], left
    /// [2], right [3]) and enables its animator; a side that matches none of these leaves it in
    /// place.
    /// </summary>
    public void StartBrightAnimation() {
        upgradeValueAnimator.gameObject.SetActive(true);
        switch (upgradeSide) {
        case "top":
            upgradeValueAnimator.gameObject.GetComponent<RectTransform>().anchoredPosition = positions[0].anchoredPosition;
            break;
        case "bottom":
            upgradeValueAnimator.gameObject.GetComponent<RectTransform>().anchoredPosition = positions[1].anchoredPosition;
            break;
        case "left":
            upgradeValueAnimator.gameObject.GetComponent<RectTransform>().anchoredPosition = positions[2].anchoredPosition;
            break;
        case "right":
            upgradeValueAnimator.gameObject.GetComponent<RectTransform>().anchoredPosition = positions[3].anchoredPosition;
            break;
        }
        if (!upgradeValueAnimator.enabled) {
            upgradeValueAnimator.enabled = true;
        }
    }
    #endregion
}
