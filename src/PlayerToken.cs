/*
 * Drives one card token on the board. Init takes the card data, owner and cell, paints the side
 * values through the texture controller, applies a tribe bonus and creates the card's skill, whose
 * pre-flip, post-flip and turn-start hooks are run through this token. When this token captures
 * neighbours, GuardarFlips and Highlight fill parallel lists of target cells and sides.
 * FlipeaTodos then plays a team-specific weapon coroutine that calls Flip on each target in turn
 * and then asks BoardManager to run post-flip skills. Flip marks the token and plays particles,
 * animator swaps and light changes, while ownership sits in owner, which StartSimulation and
 * EndSimulation save and restore. Several coroutines raise the global Time.timeScale and set it
 * back to 1 when they finish, so overlapping effects share that value.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerToken : MonoBehaviour
{
    public bool canFlip = true;
    /// <summary>
    /// Set to true by Flip; this class never sets it back to false.
    /// </summary>
    public bool wasFlippedThisTurn = false;

    /// <summary>
    /// Card definition given to Init or SetData. Side values, teams, rarity and skill id are all
    /// read from it, so most methods expect Init to have run first.
    /// </summary>
    protected CardData data;

    public MeshRenderer topAttackRenderer;
    public MeshRenderer leftAttackRenderer;
    public MeshRenderer bottomAttackRenderer;
    public MeshRenderer rightAttackRenderer;

    public MeshRenderer enemyTopAttackRenderer;
    public MeshRenderer enemyLeftAttackRenderer;
    public MeshRenderer enemyBottomAttackRenderer;
    public MeshRenderer enemyRightAttackRenderer;

    /// <summary>
    /// Particles toggled by HighlightRoutine: red when the highlighted face is an enemy face, green
    /// otherwise, each shown for one second.
    /// </summary>
    public GameObject GreenParticle;
    public GameObject RedParticle;

    /// <summary>
    /// Update's glide state: while finalDrag is true the token moves from initialPos to
    /// finalPosition, and acceleration adds 90 to speed for every second of the glide.
    /// </summary>
    protected bool finalDrag;
    protected Vector3 finalPosition;
    protected float acceleration = 90f;
    public float speed;

    /// <summary>
    /// owner decides the user-versus-rival visuals (bonus tag, bubbles, light colours, animator);
    /// ownerBackup holds the value saved by StartSimulation so EndSimulation can put it back.
    /// </summary>
    public Player owner;
    public Player ownerBackup;

    /// <summary>
    /// Animator found on a child; its controller is swapped for placing and for each flip
    /// direction.
    /// </summary>
    protected Animator anim;

    public GameObject playerGlow;
    public GameObject enemyGlow;

    public GameObject protectedGlow;

    /// <summary>
    /// Tribe flip effects activated by ParticulasFlip. SangreFlip is turned on for every flip
    /// whatever the tribe, and all five are turned off together 2.5 scaled seconds later.
    /// </summary>
    public GameObject CatayFlip;
    public GameObject NubisFlip;
    public GameObject ImperiumFlip;
    public GameObject NortenFlip;
    public GameObject SangreFlip;

    /// <summary>
    /// Placing controllers chosen by AnimatorFaccion for user-owned and rival-owned tokens.
    /// </summary>
    public RuntimeAnimatorController ImperiumColocarPlayer;
    public RuntimeAnimatorController ImperiumColocarRival;

    public RuntimeAnimatorController CatayFlipController;
    public RuntimeAnimatorController NubisFlipController;
    public RuntimeAnimatorController ImperiumFlipController;
    public RuntimeAnimatorController NortensFlipController;

    /// <summary>
    /// Flip controllers by tribe: the AVerde set is used when flipping to the player, the ARojo set
    /// when flipping to the enemy.
    /// </summary>
    public RuntimeAnimatorController CatayFlipAVerde;
    public RuntimeAnimatorController NubisFlipAVerde;
    public RuntimeAnimatorController ImperiumFlipAVerde;
    public RuntimeAnimatorController NortensFlipAVerde;

    public RuntimeAnimatorController CatayFlipARojo;
    public RuntimeAnimatorController NubisFlipARojo;
    public RuntimeAnimatorController ImperiumFlipARojo;
    public RuntimeAnimatorController NortensFlipARojo;

    /// <summary>
    /// Becomes true only after the shield glow and sound have played in SetProtectedCoroutine, and
    /// false only after the break animation ends.
    /// </summary>
    public bool isProtected;

    public GameObject childObj;

    /// <summary>
    /// Start point and start time of Update's glide; journeyLength is the divisor that turns
    /// distance covered into a Lerp fraction.
    /// </summary>
    protected Vector3 initialPos;
    protected float startTime;
    protected float journeyLength;

    /// <summary>
    /// showingCard guards cardOverlay, so ShowCard creates at most one preview until HideCard
    /// destroys it.
    /// </summary>
    protected bool showingCard;
    protected CardUI cardOverlay;
    public CardUI cardPrefab;

    /// <summary>
    /// Screen-space offset of the preview from the touch point, and the uniform scale given to the
    /// instantiated preview.
    /// </summary>
    public Vector2 cardPreviewAdjust;
    public float cardPreviewScale;

    /// <summary>
    /// Every entry in bonusTexts gets the same signed bonus text. bonusTag is shown for user-owned
    /// tokens and bonusTagRival for all others.
    /// </summary>
    public TextMeshPro[] bonusTexts;
    public GameObject bonusTag;
    public GameObject bonusTagRival;
    /// <summary>
    /// Amount added to each side value. It stays 0 unless Init finds the cell's favoured tribe
    /// among the card's teams, or SetBonus overwrites it.
    /// </summary>
    private int bonus;

    public TokenTextureController _TextureGenerator;
    public Cell thisCell;
    /// <summary>
    /// celdasFlip, FlipsHorizontal and FlipsVertical grow together in GuardarFlips, one entry per
    /// captured cell; enemyFlip keeps only the value from the latest call.
    /// </summary>
    public List<Cell> celdasFlip;
    public List<int> FlipsHorizontal;
    public List<int> FlipsVertical;
    public bool enemyFlip;

    /// <summary>
    /// Side names appended by Highlight. The attack coroutines read lado[i] as the side for
    /// celdasFlip[i], so both lists must be filled in the same order and with the same count.
    /// </summary>
    public List<string> lado;

    public GameObject espadaImperium;
    public GameObject espadaImperiumDos;

    /// <summary>
    /// Weapon objects indexed by the same i as the captured cells, so each list needs at least as
    /// many entries as there are cells in one sequence.
    /// </summary>
    public List<GameObject> espadasImperium;

    public List<GameObject> katanas;

    public List<GameObject> hachas;

    public List<GameObject> shurikens;

    public List<GameObject> cadenas;

    public List<GameObject> kunais;

    public List<GameObject> lanzas;

    /// <summary>
    /// Base rotation that GiraObjeto restores before adding the side-specific turn.
    /// </summary>
    private Quaternion armaPadre;

    public GameObject sonidoGolpe;
    /// <summary>
    /// Speech bubbles shown by bocadilloFlip; they are detached to the scene root before being
    /// shown.
    /// </summary>
    public GameObject bocadilloUser;
    public GameObject bocadilloRival;

    /// <summary>
    /// Delay before the katana and axe swings and before the lance thrust; it holds 0 here.
    /// </summary>
    private float esperaAtacar = 0.0f;

    /// <summary>
    /// Direction of the flip in progress. FlipRoutine sets it, and ParticulasFlip reads it to pick
    /// the red or green controller and the light colour, then clears it when the particles turn
    /// off.
    /// </summary>
    private string flipTo = "";
    /// <summary>
    /// One-shot guards, so each of the pre-flip and post-flip skill hooks fires at most once per
    /// token.
    /// </summary>
    private bool mustUseSkillPostFlip = true;
    private bool mustUseSkillPreFlip = true;
    /// <summary>
    /// Global time scale used during the sword and axe sequences and the shuriken, chain and kunai
    /// ones.
    /// </summary>
    private float timeScaleAcelerated = 2f;
    /// <summary>
    /// Scaled seconds that weapons and lights stay visible after the last strike of a sequence.
    /// </summary>
    private float esperaDesactivar = 1.4f;

    /// <summary>
    /// Created from data.skill at the end of Init; it is null until then, which turns the Use*
    /// hooks into no-ops.
    /// </summary>
    private Skill skill;

    private Color bonusColor;
    /// <summary>
    /// True between HideNumbers and ShowNumbers; it also stops ShowCard from previewing a
    /// rival-owned token.
    /// </summary>
    private bool hideActive;

    public bool parpadeoColor;
    public int idCarta;

    private void Start()
    {
        // Colour for the blinking bonus values, alternating with white in cambioColor and
        // CambioaBlanco.
        ColorUtility.TryParseHtmlString("#82f47d", out Color colorParsed);
        bonusColor = colorParsed;

        // Initialises DOTween before the tweens used by flips, lights and attacks.
        DOTween.Init();
        
        anim = GetComponentInChildren<Animator>();
        // Start re-creates the flip lists, so anything GuardarFlips added before Start ran is
        // discarded.
        celdasFlip = new List<Cell>();
        FlipsHorizontal = new List<int>();
        FlipsVertical = new List<int>();
    }

    /// <summary>
    /// Runs the skill's post-flip effect at most once. Later calls, and calls made before Init
    /// created a skill, return without effect.
    /// </summary>
    public void UseSkillPostFlip()
    {
        if (skill == null || !mustUseSkillPostFlip)
        {
            return;
        }

        skill.ApplyPostFlip();

        mustUseSkillPostFlip = false;
    }

    /// <summary>
    /// Mirror of UseSkillPostFlip with its own one-shot flag, so pre-flip and post-flip effects are
    /// tracked separately.
    /// </summary>
    public void UseSkillPreFlip()
    {
        if (skill == null || !mustUseSkillPreFlip)
        {
            return;
        }

        skill.ApplyPreFlip();

        mustUseSkillPreFlip = false;
    }

    /// <summary>
    /// Unlike the flip hooks this has no guard, so it fires on every call once a skill exists.
    /// </summary>
    public void UseSkillTurnStart()
    {
        if (skill == null)
        {
            return;
        }

        skill.ApplyTurnStart();
    }

    /// <summary>
    /// Saves the owner so simulated captures can change it freely. Calls should come in Start/End
    /// pairs without nesting, since a second StartSimulation overwrites the saved value.
    /// </summary>
    public void StartSimulation()
    {
        ownerBackup = owner;
    }

    public void EndSimulation()
    {
        owner = ownerBackup;
    }

    /// <summary>
    /// Repaints all four sides with the fixed value 666 in place of the card's numbers, keeping
    /// rarity and shiny.
    /// </summary>
    public void HideNumbers()
    {
        hideActive = true;
        _TextureGenerator.asignaTextura(data, 666, 666, 666, 666,data.Rarity, data.Shiny);
    }

    /// <summary>
    /// Restores the card's raw side values, not the bonus-adjusted ones that SwapValuesWithBonus
    /// drew.
    /// </summary>
    public void ShowNumbers()
    {
        hideActive = false;
        _TextureGenerator.asignaTextura(data, data.Top, data.Bottom, data.Left, data.Right, data.Rarity, data.Shiny);
    }

    /// <summary>
    /// Must run before most other methods. It paints the raw values, stores cell, data, id and
    /// owner, works out the bonus and writes its text, then sets the placing animator and shake,
    /// hides the cell's bonus frame and starts the bonus display. The skill is created last.
    /// </summary>
    public void Init(CardData d, Sprite t, Player _owner,int _bonus, Cell cell)
    {
        _TextureGenerator.asignaTextura(d, d.Top, d.Bottom, d.Left, d.Right ,d.Rarity, d.Shiny);

        thisCell = cell;
        data = d;
        idCarta = data.Id;
        owner = _owner;

        // A zero argument leaves bonus as it was. Otherwise bonus starts at 0 and takes the full
        // _bonus only if the cell's favoured tribe equals one of the card's teams. For example,
        // Teams {Catay, Nubis} on a Nubis cell with _bonus 2 gives bonus 2, and on an Imperium
        // cell gives 0.
        if(_bonus != 0)
        {
            bonus = 0;

            for(int i = 0; i < data.Teams.Count; i++)
            {
                if(cell.GetTribuBonificada() == data.Teams[i])
                {
                    bonus = _bonus;
                    break;
                }
            }
        }
        
        
        // Positive values get an explicit plus and negative ones already carry a minus: 2 gives
        // "+2", -1 gives "-1", 0 gives "0".
        var txt = (bonus > 0 ? "+" : string.Empty) + bonus.ToString();

        foreach(var bonusText in bonusTexts)
        {
            bonusText.SetText(txt);
        }

        // Init fetches the animator itself because AnimatorFaccion needs it right away, and Init
        // may run before Start.
        anim = GetComponentInChildren<Animator>();
        AnimatorFaccion();

        

        // The cell's bonus frame is hidden once a token sits on it, whether or not a bonus
        // applies.
        thisCell.marcoBonus.SetActive(false);
        ShowBonus();

        // A ComboFlip card raises the board's postFlipWait flag before its skill is created.
        if(data.skill == (int)SkillType.ComboFlip)
        {
            BoardManager.instance.postFlipWait = true;
        }

        // Created after data, owner and cell are already set on this token.
        skill = SkillHelper.CreateSkill(data.skill, this);
    }

    /// <summary>
    /// Shows the owner-side tag and, after 0.6 s, swaps in the bonus values. Invoke finds
    /// SwapValuesWithBonus by its name string, so renaming that method breaks this without a
    /// compile error.
    /// </summary>
    public void ShowBonus()
    {
        if(bonus != 0)
        {
            if(owner.GetType() == typeof(UserPlayer))
            {
                bonusTag.SetActive(true);
            }
            else
            {
                bonusTagRival.SetActive(true);
            }

            Invoke("SwapValuesWithBonus", 0.6f);
        }
    }

    /// <summary>
    /// Draws the side values with the bonus, clamped to 0..11, and starts the colour blink. For
    /// example, Top 10 with bonus +3 shows 11, and Left 1 with bonus -2 shows 0. The attack getters
    /// clamp to the configured bounds instead, so the drawn and played numbers differ when those
    /// bounds are not 0 and 11.
    /// </summary>
    private void SwapValuesWithBonus()
    {
        int minValue = 0;
        int maxValue = 11;
        _TextureGenerator.SetValues
        (
            Mathf.Clamp(data.Top + bonus, minValue, maxValue),
            Mathf.Clamp(data.Bottom + bonus, minValue, maxValue),
            Mathf.Clamp(data.Left + bonus, minValue, maxValue),
            Mathf.Clamp(data.Right + bonus, minValue, maxValue), 
            true
        );

        // cambioColor and CambioaBlanco start each other, so the blink repeats every 3 scaled
        // seconds for as long as this behaviour's coroutines keep running.
        StartCoroutine(cambioColor());
    }

    /// <summary>
    /// Places the token at once, without Update's glide.
    /// </summary>
    public void MoveTo(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// Each frame of a glide, speed grows and f is the distance covered divided by journeyLength.
    /// Vector3.Lerp clamps f to 1, so the token never passes the target. Example: with speed
    /// starting at 0, after 0.1 s speed is about 9, distance 0.9, and with journeyLength 2 f is
    /// 0.45.
    /// </summary>
    void Update()
    {
        if (finalDrag)
        {
            if (IsCloseToFinalPosition() == false)
            {
                // This class never resets speed, so a later glide starts from the speed the last
                // one reached.
                speed = speed + (acceleration * Time.deltaTime);
                float distanceCovered = (Time.time - startTime) * speed;
                float f = distanceCovered / journeyLength;
                transform.position =  Vector3.Lerp(initialPos, finalPosition, f);
            }
            else
            {
                // Once within 0.1 on every axis the glide stops and snaps exactly to the target.
                finalDrag = false;
                transform.position = finalPosition;
            }
        }
    }

    /// <summary>
    /// Coloured half of the blink: holds bonusColor for 1.5 scaled seconds, then hands over to the
    /// white half.
    /// </summary>
    private IEnumerator cambioColor()
    {
        _TextureGenerator.SetBonusColor(bonusColor);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(CambioaBlanco());
    }
    private IEnumerator CambioaBlanco()
    {
        _TextureGenerator.SetBonusColor(Color.white);
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(cambioColor());
    }

    /// <summary>
    /// Per-axis tolerance of 0.1 checked as a box, not a distance: an offset of (0.09, 0.09, 0.09)
    /// counts as close although its length is about 0.156.
    /// </summary>
    bool IsCloseToFinalPosition()
    {
        if (Mathf.Abs (transform.position.y - finalPosition.y) < 0.1f)
        {
            if (Mathf.Abs(transform.position.x - finalPosition.x) < 0.1f)
            {
                if (Mathf.Abs(transform.position.z - finalPosition.z) < 0.1f)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Marks the token and plays the flip effect toward the enemy or player colour for the given
    /// tribe; owner is not changed here.
    /// </summary>
    public void Flip(bool enemy, Team tribu)
    {
        wasFlippedThisTurn = true;

        if (enemy)
        {
            StartCoroutine(FlipRoutine("FlipToEnemy", tribu));           
        }
        else
        {
            StartCoroutine(FlipRoutine("FlipToPlayer", tribu)); 
        }
    }

    /// <summary>
    /// flipTo is written before ParticulasFlip starts, and StartCoroutine runs that routine up to
    /// its first yield at once, so the particle routine already sees the direction. For Nortens,
    /// the cell light tweens to intensity 5 over 0.5 s, then after 0.6 s to 55.
    /// </summary>
    IEnumerator FlipRoutine(string s, Team tribu)
    {
        flipTo = s;

        StartCoroutine(ParticulasFlip(tribu));

        if (tribu == Team.Nortens)
        {
            thisCell.pointLight.DOIntensity(5f, 0.5f);
            yield return new WaitForSeconds(0.6f);
            thisCell.pointLight.DOIntensity(55, 0.5f);
        }


        yield return null;
    }

    /// <summary>
    /// Records the side for the attack sequence and, separately, schedules the green or red
    /// particle burst.
    /// </summary>
    public void Highlight(string side, bool enemyFace)
    {
        lado.Add(side);
        StartCoroutine(HighlightRoutine(side, enemyFace));
    }

    /// <summary>
    /// Turns on the shared effect and the tribe's effect and swaps the animator to that tribe's red
    /// or green flip. Tribes other than Catay, Imperium and Nortens fall into the Nubis branch. A
    /// second Flip within the 2.5 s window overwrites flipTo for both running routines.
    /// </summary>
    IEnumerator ParticulasFlip(Team tribu)
    {

        SangreFlip.SetActive(true);
        if(tribu == Team.Catay)
        {
            CatayFlip.SetActive(true);

            if (flipTo == "FlipToEnemy")
            {
                anim.runtimeAnimatorController = CatayFlipARojo;
            }
            else
            {
                anim.runtimeAnimatorController = CatayFlipAVerde;
            }
        }
        else if(tribu == Team.Imperium)
        {
            ImperiumFlip.SetActive(true);

            if (flipTo == "FlipToEnemy")
            {
                anim.runtimeAnimatorController = ImperiumFlipARojo;
            }
            else
            {
                anim.runtimeAnimatorController = ImperiumFlipAVerde;
            }
        }
        else if(tribu == Team.Nortens)
        {
            NortenFlip.SetActive(true);

            

            if(flipTo == "FlipToEnemy")
            { 
                anim.runtimeAnimatorController = NortensFlipARojo ;
            }
            else
            {
                anim.runtimeAnimatorController = NortensFlipAVerde;
            }
        }
        else
        {
            NubisFlip.SetActive(true);

            if (flipTo == "FlipToEnemy")
            {
                anim.runtimeAnimatorController = NubisFlipARojo;
            }
            else
            {
                anim.runtimeAnimatorController = NubisFlipAVerde;
            }
        }

        

        yield return new WaitForSeconds(0.5f);
      

        // From the user's view: a flip to the enemy lights the cell green, any other flip lights
        // it red.
        if(flipTo == "FlipToEnemy")
        {
            thisCell.pointLight.color = Color.green;
        }
        else
        {
            thisCell.pointLight.color = Color.red;
        }

        // After the lights are set, all five effects stay on for 2 more scaled seconds before
        // being turned off together.
        yield return new WaitForSeconds(2f);

        SangreFlip.SetActive(false);
        NubisFlip.SetActive(false);
        NortenFlip.SetActive(false);
        ImperiumFlip.SetActive(false);
        CatayFlip.SetActive(false);

        flipTo = "";
    }

    /// <summary>
    /// Waits 1.8 s before showing the red (enemy face) or green particle for 1 s. Both waits are
    /// scaled, so a raised time scale shortens them.
    /// </summary>
    public IEnumerator HighlightRoutine(string side, bool enemyFace)
    {
        yield return new WaitForSeconds(1.8f);

        if (enemyFace)
        {
            RedParticle.SetActive(true);
        }
        else
        {
            GreenParticle.SetActive(true);
        }

        yield return new WaitForSeconds(1f);

        if (enemyFace)
        {
            RedParticle.SetActive(false);
        }
        else
        {
            GreenParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Every tribe gets the Imperium placing controllers, picked only by whether the owner is the
    /// user; placement also starts the shake.
    /// </summary>
    public void AnimatorFaccion()
    {
        if(owner.GetType() == typeof(UserPlayer))
        {
            anim.runtimeAnimatorController = ImperiumColocarPlayer;


        }
        else
        {
            anim.runtimeAnimatorController = ImperiumColocarRival;
        }
        StartCoroutine(Vibracion());

    }

    /// <summary>
    /// Sets global time to 1.5 and passes the card rarity to the camera shake. The 2 s wait is
    /// scaled, so it ends after about 1.33 real seconds. Because timeScale is global, any value
    /// another routine set in that window is replaced by 1 here.
    /// </summary>
    private IEnumerator Vibracion()
    {
        Time.timeScale = 1.5f;
        GameManager.instance.playsAnimationManager.cameraShake.Shake(data.Rarity);
        yield return new WaitForSeconds(2f);

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Side value used in play: raw value plus bonus, clamped to the configured min and max. For
    /// example, Top 9 with bonus 2 and a max of 10 gives 10; the three getters below follow the
    /// same rule.
    /// </summary>
    public int getTopAttack()
    {
        return Mathf.Clamp(data.Top + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public int getBottomAttack()
    {
        return Mathf.Clamp(data.Bottom + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public int getLeftAttack()
    {
        return Mathf.Clamp(data.Left + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    public int getRightAttack()
    {
        return Mathf.Clamp(data.Right + bonus, Config.specialMatchConfig.valorTokenMin, Config.specialMatchConfig.valorTokenMax);
    }

    /// <summary>
    /// Changes only the number used by the getters and by a later SwapValuesWithBonus; the bonus
    /// text and drawn values are not refreshed here.
    /// </summary>
    public void SetBonus(int b)
    {
        bonus = b;
    }    

    public CardData getData()
    {
        return data;
    }

    /// <summary>
    /// Starts the shield routine. The flag changes only at its end, so isProtected follows the call
    /// after 3.1 scaled seconds when enabling or 4.9 when disabling.
    /// </summary>
    public void SetProtected(bool active = true)
    {
        StartCoroutine(SetProtectedCoroutine(active));
    }

    /// <summary>
    /// Enabling shows the glow after 2 s, plays the sound at 2.5 s and sets the flag at 3.1 s.
    /// </summary>
    private IEnumerator SetProtectedCoroutine(bool active = true)
    {
        if (active)
        {
            yield return new WaitForSeconds(2);
            protectedGlow.SetActive(active);
            yield return new WaitForSeconds(0.5f);
            GameManager.instance.sound.PlayFx("EscudoArmado");
            yield return new WaitForSeconds(.6f);
            isProtected = active;
        }
        else
        {
            // Disabling acts only while the glow is visible in the hierarchy: sound first, the
            // break animation 2 s later, then glow and flag off 2.9 s after that. With no visible
            // glow, isProtected stays as it was.
            if (protectedGlow.activeInHierarchy)
            {
                GameManager.instance.sound.PlayFx("EscudoRoto");
                yield return new WaitForSeconds(2);
                protectedGlow.GetComponentInChildren<Animator>().SetBool("Romper", true);
                yield return new WaitForSeconds(2.9f);
                protectedGlow.SetActive(active);
                isProtected = active;
            }
        }
    }

    /// <summary>
    /// Opens a scaled card preview on the overlay canvas near the first touch. It does nothing if
    /// numbers are hidden on a rival token, if a preview is already open, or while a card is being
    /// dragged.
    /// </summary>
    public void ShowCard(GameObject parent)
    {
        if (hideActive && owner.GetType() != typeof(UserPlayer))
        {
            return;
        }

        if (!showingCard)
        {
            if (!HandManager.isDraggingCard)
            {
                cardOverlay = Instantiate(cardPrefab);
                cardOverlay.transform.SetParent(GameManager.instance.canvasOverlay, true);
                cardOverlay.transform.localScale = new Vector3(cardPreviewScale, cardPreviewScale, cardPreviewScale);

                // The side of the touch depends on the screen half. With height 1920 the middle is
                // 960: a touch at y 1300 places the preview at the touch minus cardPreviewAdjust,
                // and a touch at y 500 places it at the touch plus that offset.
                int middle = Screen.height / 2;

                if (Input.GetTouch(0).position.y > middle)
                {
                    cardOverlay.transform.position = Input.GetTouch(0).position - cardPreviewAdjust;
                }
                else
                {
                    cardOverlay.transform.position = Input.GetTouch(0).position + cardPreviewAdjust;
                }

                cardOverlay.Init(owner, data, null);
                // The preview also opens its skill info before the guard is set.
                cardOverlay.ActiveInfoSkill();
                showingCard = true;
            }
        }
    }

    /// <summary>
    /// Counterpart of ShowCard: destroys the preview and clears the guard so the next touch can
    /// open a new one. With no preview open it does nothing.
    /// </summary>
    public void HideCard()
    {
        if (showingCard)
        {
            Destroy(cardOverlay.gameObject);
            cardOverlay = null;
            showingCard = false;
        }
    }

    /// <summary>
    /// Only during the FLIP tutorial step, moves the token by one unit toward negative z, keeping x
    /// and y.
    /// </summary>
    public void FlipSequenceGetCloserToCamera()
    {
        TutorialGameManager tutorialGameManager = GameObject.FindObjectOfType<TutorialGameManager>();

        if (tutorialGameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.FLIP)
        {
           
            Vector3 cardPosition = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            cardPosition.z -= 1;
            this.gameObject.transform.position = cardPosition;
        }
    }

    /// <summary>
    /// Starts the speech bubble and the team's attack over the captured cells: Catay gets the
    /// katana, Nortens the axe, Nubis the lance, and any other team the sword. The lists are read
    /// as they stand and are not cleared here, so their entries remain after the sequence.
    /// </summary>
    public void FlipeaTodos()
    {
        StartCoroutine(bocadilloFlip(celdasFlip));

        if (data.Team == Team.Catay)
        {
            StartCoroutine(Katanazo(celdasFlip, lado));
        }
        else if (data.Team == Team.Nortens)
        {
            StartCoroutine(Hachazo(celdasFlip, lado));
        }
        else if (data.Team == Team.Nubis)
        {
            StartCoroutine(Lanzada(celdasFlip, lado));
        }
        else
        {
            StartCoroutine(Espadazo(celdasFlip, lado));
        }

    }

    /// <summary>
    /// Queues one captured cell with its horizontal and vertical values. enemyFlip is replaced on
    /// each call, so every strike in the next FlipeaTodos uses the value from the last call.
    /// </summary>
    public void GuardarFlips(Cell celda, bool enemy, int horizontal, int vertical)
    {        
        celdasFlip.Add(celda);
        FlipsHorizontal.Add(horizontal);
        FlipsVertical.Add(vertical);
        enemyFlip = enemy;        
    }

    /// <summary>
    /// With a null list it shows a skill-specific line (HideNumbersSkill or BlackHoleSkill) in the
    /// owner's bubble. Otherwise a count of 2, 3 or more than 3 picks the double, triple or perfect
    /// key, each with its fallback text. A single cell leaves the text unchanged and shows no
    /// bubble. Both bubbles hide 1.25 s after showing.
    /// </summary>
    IEnumerator bocadilloFlip(List<Cell> celdas)
    {
        Transform parentTransform = null;

        if(celdas == null)
        { 
            if(skill is HideNumbersSkill)
            {
                bocadilloUser.GetComponentInChildren<TextMeshPro>().SetText("Me esfumo como el humo") ;
                bocadilloRival.GetComponentInChildren<TextMeshPro>().SetText("No me ves!") ;
            }

            if (skill is BlackHoleSkill)
            {
                bocadilloUser.GetComponentInChildren<TextMeshPro>().SetText("Sustituto!");
                bocadilloRival.GetComponentInChildren<TextMeshPro>().SetText("A este no lo mueve ni Dios!");
            }

            yield return new WaitForSeconds(1.8f);
            if (owner.GetType() != typeof(UserPlayer))
            {
                // SetParent(null) moves the bubble to the scene root while keeping its world
                // position; it is not given its parent back.
                bocadilloRival.transform.SetParent(parentTransform);
                bocadilloRival.SetActive(true);
            }
            else
            {
                bocadilloUser.transform.SetParent(parentTransform);
                bocadilloUser.SetActive(true);
            }
        } else
        {             
            if (celdas.Count > 3)
            {
                bocadilloUser.GetComponentInChildren<TextMeshPro>().SetText(I18NDictionary.Get("game", "perfect_flip_user", "TAKE THIS!"));
                bocadilloRival.GetComponentInChildren<TextMeshPro>().SetText(I18NDictionary.Get("game", "perfect_flip_rival", "TAKE THIS!"));
            }
            else if (celdas.Count == 3)
            {
                bocadilloUser.GetComponentInChildren<TextMeshPro>().SetText(I18NDictionary.Get("game", "triple_flip_user", "TAKE THIS!"));
                bocadilloRival.GetComponentInChildren<TextMeshPro>().SetText(I18NDictionary.Get("game", "triple_flip_rival", "TAKE THIS!"));
            }
            else if (celdas.Count == 2)
            {
                bocadilloUser.GetComponentInChildren<TextMeshPro>().SetText(I18NDictionary.Get("game", "double_flip_user", "TAKE THIS!"));
                bocadilloRival.GetComponentInChildren<TextMeshPro>().SetText(I18NDictionary.Get("game", "double_flip_rival", "TAKE THIS!"));
            }
            yield return new WaitForSeconds(1.8f);
            if (celdas.Count > 1)
            {
                // With a list, the user's bubble shows when enemyFlip is true and the rival's
                // otherwise.
                if (!enemyFlip)
                {
                    bocadilloRival.transform.SetParent(parentTransform);
                    bocadilloRival.SetActive(true);
                }
                else
                {
                    bocadilloUser.transform.SetParent(parentTransform);
                    bocadilloUser.SetActive(true);
                }
            } 

        }
        yield return new WaitForSeconds(1.25f);
        bocadilloUser.SetActive(false);
        bocadilloRival.SetActive(false);
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so one of the four clips for values 1 to 4
    /// is played.
    /// </summary>
    public void SonidoEspadazoRandom()
    {
        int rand_number = UnityEngine.Random.Range(1, 5);
        switch (rand_number)
        {
            case 1:
                GameManager.instance.sound.PlayFx("Espada");
                break;
            case 2:
                GameManager.instance.sound.PlayFx("Espada (1)");
                break;
            case 3:
                GameManager.instance.sound.PlayFx("Espada (2)");
                break;
            case 4:
                GameManager.instance.sound.PlayFx("Espada (3)");
                break;
            default:
                GameManager.instance.sound.PlayFx("Espada (4)");
                break;
        }

    }

    public void SonidoEsfuerzoRandom()
    {
        // Cards with exactly one team pick one of 15 effort clips (values 1 to 15); cards with any
        // other team count, zero included, pick one of two alternative clips.
        if(data.Teams.Count == 1)
        {
            int rand_number = UnityEngine.Random.Range(1, 16);
            switch (rand_number)
            {
                case 1:
                    GameManager.instance.sound.PlayFx("Esfuerzo");
                    break;
                case 2:
                    GameManager.instance.sound.PlayFx("Esfuerzo (2)");
                    break;
                case 3:
                    GameManager.instance.sound.PlayFx("Esfuerzo (3)");
                    break;
                case 4:
                    GameManager.instance.sound.PlayFx("Esfuerzo (4)");
                    break;
                case 5:
                    GameManager.instance.sound.PlayFx("Esfuerzo (5)");
                    break;
                case 6:
                    GameManager.instance.sound.PlayFx("Esfuerzo (6)");
                    break;
                case 7:
                    GameManager.instance.sound.PlayFx("Esfuerzo (7)");
                    break;
                case 8:
                    GameManager.instance.sound.PlayFx("Esfuerzo (8)");
                    break;
                case 9:
                    GameManager.instance.sound.PlayFx("Esfuerzo (9)");
                    break;
                case 10:
                    GameManager.instance.sound.PlayFx("Esfuerzo (10)");
                    break;
                case 11:
                    GameManager.instance.sound.PlayFx("Esfuerzo (11)");
                    break;
                case 12:
                    GameManager.instance.sound.PlayFx("Esfuerzo (12)");
                    break;
                case 13:
                    GameManager.instance.sound.PlayFx("Esfuerzo (13)");
                    break;
                case 14:
                    GameManager.instance.sound.PlayFx("Esfuerzo (14)");
                    break;
                case 15:
                    GameManager.instance.sound.PlayFx("Esfuerzo (15)");
                    break;
                default:
                    GameManager.instance.sound.PlayFx("Esfuerzo (1)");
                    break;
            }
        }
        else
        {
            int rand_number = UnityEngine.Random.Range(1, 3);
            switch (rand_number)
            {
                case 1:
                    GameManager.instance.sound.PlayFx("EsfuerzoChica");
                    break;
                case 2:
                    GameManager.instance.sound.PlayFx("EsfuerzoChica (2)");
                    break;
                default:
                    GameManager.instance.sound.PlayFx("EsfuerzoChica (1)");
                    break;
            }
        }
        

    }

    /// <summary>
    /// Sword sequence, for each captured cell i: aim and show espadasImperium[i] and wind up by
    /// ±90° over 0.5 s. Then light both cells and strike by ∓130° over 0.1 s with a 0.1 nudge
    /// toward the side. Flip the target, snap back 40° and undo the nudge. The turns cancel: for
    /// right -90+130-40 = 0, for other sides 90-130+40 = 0. Time scale 2 halves each cell's 1.0
    /// scaled seconds of waits.
    /// </summary>
    IEnumerator Espadazo(List<Cell> celdas, List<string> ladoFlip)
    {
        Texture lanzaTex = espadasImperium[0].GetComponentInChildren<Renderer>().sharedMaterial.mainTexture;

        yield return new WaitForSeconds(2f);
        Time.timeScale = timeScaleAcelerated;
        int i = 0;
        foreach (Cell celda in celdas)
        {
            // LookAt turns the holder's first child toward the target cell; the holder keeps its
            // own rotation.
            espadasImperium[i].transform.GetChild(0).LookAt(celdas[i].transform);
            espadasImperium[i].SetActive(true);

            yield return new WaitForSeconds(0.3f);
            SonidoEsfuerzoRandom();
            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            // The animator bool is named by the side string, so the controller needs parameters
            // called exactly right, left, top and bottom.
            espadasImperium[i].GetComponentInChildren<Animator>().SetBool(ladoFlip[i], true);
            yield return new WaitForSeconds(.5f);
            // Light colours are from the user's view: a rival attacker lights the target green and
            // itself red, and a user attacker does the reverse.
            if(owner.GetType() != typeof(UserPlayer))
            {
                celda.pointLight.color = Color.green;
                thisCell.pointLight.color = Color.red;
            } else
            {
                celda.pointLight.color = Color.red;
                thisCell.pointLight.color = Color.green;
            }
            
            celda.pointLight.gameObject.SetActive(true);
            thisCell.pointLight.gameObject.SetActive(true);
            SonidoEspadazoRandom();
            if (ladoFlip[i] == "right")
            {
                transform.DOLocalRotate(new Vector3(0, 130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, -130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            // Top and bottom nudge along y and left and right along x; any other string leaves the
            // token where it is.
            switch (ladoFlip[i])
            {
                case "right":
                    transform.DOMoveX(transform.position.x + 0.1f, 0.3f);
                    break;
                case "left":
                    transform.DOMoveX(transform.position.x - 0.1f, 0.3f);
                    break;
                case "top":
                    transform.DOMoveY(transform.position.y + 0.1f, 0.3f);
                    break;
                case "bottom":
                    transform.DOMoveY(transform.position.y - 0.1f, 0.3f);
                    break;
            }
            GameManager.instance.sound.PlayFx("Golpe");
            // The target flips toward enemyFlip's colour with its own team's effects, not the
            // attacker's.
            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            else
            {
                transform.DORotate(new Vector3(0, 40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            switch (ladoFlip[i])
            {
                case "right":
                    transform.DOMoveX(transform.position.x - 0.1f, 0.3f);
                    break;
                case "left":
                    transform.DOMoveX(transform.position.x + 0.1f, 0.3f);
                    break;
                case "top":
                    transform.DOMoveY(transform.position.y - 0.1f, 0.3f);
                    break;
                case "bottom":
                    transform.DOMoveY(transform.position.y + 0.1f, 0.3f);
                    break;
            }

            i++;
        }
        // Time is restored before the post-flip skills and the 1.4 s cleanup, so that wait runs in
        // real seconds. Lights get intensity 23 back before being turned off.
        Time.timeScale = 1;
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(esperaDesactivar);
        LightManager.instance.DesIluminarToken();
        foreach (GameObject g in espadasImperium)
        {
            g.SetActive(false);
        }

        foreach (Cell c in celdas)
        {
            c.pointLight.intensity = 23;
            c.pointLight.gameObject.SetActive(false);
        }

        thisCell.pointLight.intensity = 23;
        thisCell.pointLight.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Katana sequence: like the sword one but at time scale 1.5 and with no nudge. Each katana's
    /// holder is moved to the scene root and oriented by GiraObjeto before the swing. The cleanup
    /// wait runs before timeScale returns to 1, so 1.4 s lasts about 0.93 real seconds.
    /// </summary>
    IEnumerator Katanazo(List<Cell> celdas, List<string> ladoFlip)
    {
        Transform parentTransform = null;
        Transform parentTransformOld = null;

        Texture lanzaTex = katanas[0].GetComponent<Renderer>().sharedMaterial.mainTexture;

        yield return new WaitForSeconds(2f);
        Time.timeScale = 1.5f;
        int i = 0;
        foreach (Cell celda in celdas)
        {
            parentTransformOld = katanas[i].transform.parent.parent;
            katanas[i].transform.parent.transform.SetParent(parentTransform);
            // The katana's parent object is the holder that GiraObjeto turns, using the katana
            // rules.
            GiraObjeto(katanas[i].transform.parent.gameObject, ladoFlip[i], "katana");
            katanas[i].SetActive(true);
            yield return new WaitForSeconds(esperaAtacar);
            SonidoEsfuerzoRandom();
            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            yield return new WaitForSeconds(.5f);
            if (owner.GetType() != typeof(UserPlayer))
            {
                celda.pointLight.color = Color.green;
                thisCell.pointLight.color = Color.red;
            }
            else
            {
                celda.pointLight.color = Color.red;
                thisCell.pointLight.color = Color.green;
            }

            celda.pointLight.gameObject.SetActive(true);
            thisCell.pointLight.gameObject.SetActive(true);
            SonidoEspadazoRandom();
            if (ladoFlip[i] == "right")
            {
                transform.DOLocalRotate(new Vector3(0, 130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, -130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            GameManager.instance.sound.PlayFx("Golpe");
            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);
            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            else
            {
                transform.DORotate(new Vector3(0, 40, 0), 0f, RotateMode.LocalAxisAdd);
            }

            i++;
            
        }
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(esperaDesactivar);
        // Katanas are hidden before their holders get a parent again at the end of the routine.
        foreach (GameObject kat in katanas)
        {
            kat.SetActive(false);
        }
        Time.timeScale = 1;
        LightManager.instance.DesIluminarToken();
        foreach (Cell c in celdas)
        {
            c.pointLight.gameObject.SetActive(false);
        }
        thisCell.pointLight.gameObject.SetActive(false);
        foreach (GameObject kat in katanas)
        {
            kat.transform.parent.transform.SetParent(parentTransformOld);
        }
    }

    /// <summary>
    /// Lance sequence, for each cell: orient and animate lanzas[i] and light both cells. Then slide
    /// the token 0.5 toward the side, flip the target 0.1 s after the thrust sound, and slide back.
    /// The token itself does not rotate.
    /// </summary>
    IEnumerator Lanzada(List<Cell> celdas, List<string> ladoFlip)
    {

        Texture lanzaTex = lanzas[0].GetComponent<Renderer>().sharedMaterial.mainTexture;

        // The two lead-in waits add up to 2 s, matching the other sequences' lead-in.
        yield return new WaitForSeconds(1.8f);
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 1.5f;
        int i = 0;
        foreach (Cell celda in celdas)
        {
            GiraObjeto(lanzas[i].transform.gameObject, ladoFlip[i], "lanza");
            lanzas[i].SetActive(true);

            // As with the sword, the bool named by the side starts the lance animation.
            lanzas[i].GetComponent<Animator>().SetBool(ladoFlip[i], true);
            yield return new WaitForSeconds(.5f);
            if (owner.GetType() != typeof(UserPlayer))
            {
                celda.pointLight.color = Color.green;
                thisCell.pointLight.color = Color.red;
            }
            else
            {
                celda.pointLight.color = Color.red;
                thisCell.pointLight.color = Color.green;
            }

            celda.pointLight.gameObject.SetActive(true);
            thisCell.pointLight.gameObject.SetActive(true);
            SonidoEsfuerzoRandom();
            yield return new WaitForSeconds(esperaAtacar);
            switch (ladoFlip[i])
            {
                case "right":
                    transform.DOMoveX(transform.position.x + .5f, 0.3f);
                    break;
                case "left":
                    transform.DOMoveX(transform.position.x - .5f, 0.3f);
                    break;
                case "top":
                    transform.DOMoveY(transform.position.y + .5f, 0.3f);
                    break;
                case "bottom":
                    transform.DOMoveY(transform.position.y - .5f, 0.3f);
                    break;
            }
            GameManager.instance.sound.PlayFx("Lanza");
            yield return new WaitForSeconds(0.1f);
            GameManager.instance.sound.PlayFx("Golpe");

            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);
            switch (ladoFlip[i])
            {
                case "right":
                    transform.DOMoveX(transform.position.x - .5f, 0.3f);
                    break;
                case "left":
                    transform.DOMoveX(transform.position.x + .5f, 0.3f);
                    break;
                case "top":
                    transform.DOMoveY(transform.position.y - .5f, 0.3f);
                    break;
                case "bottom":
                    transform.DOMoveY(transform.position.y + .5f, 0.3f);
                    break;
            }

            i++;
        }
        Time.timeScale = 1;
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(esperaDesactivar);
        LightManager.instance.DesIluminarToken();
        foreach (GameObject g in lanzas)
        {
            g.SetActive(false);
        }

        foreach (Cell c in celdas)
        {
            c.pointLight.gameObject.SetActive(false);
        }
        thisCell.pointLight.gameObject.SetActive(false);

    }


    /// <summary>
    /// Axe sequence: the sword sequence without a nudge. Each axe is detached to the scene root and
    /// given a local scale of 0.4668, which at the root is also its world scale. The axes get a
    /// parent again after cleanup.
    /// </summary>
    IEnumerator Hachazo(List<Cell> celdas, List<string> ladoFlip)
    {
        Transform parentTransform = null;
        Transform parentTransformOld = null;

        yield return new WaitForSeconds(2f);
        Time.timeScale = timeScaleAcelerated;
        int i = 0;
        foreach (Cell celda in celdas)
        {
            parentTransformOld = hachas[i].transform.parent;
            hachas[i].transform.SetParent(parentTransform);
            hachas[i].transform.localScale = new Vector3(0.4668f, 0.4668f, 0.4668f);
            hachas[i].SetActive(true);
            yield return new WaitForSeconds(esperaAtacar);
            SonidoEsfuerzoRandom();
            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            hachas[i].GetComponentInChildren<Animator>().SetBool(ladoFlip[i], true);
            yield return new WaitForSeconds(.5f);
            if (owner.GetType() != typeof(UserPlayer))
            {
                celda.pointLight.color = Color.green;
                thisCell.pointLight.color = Color.red;
            }
            else
            {
                celda.pointLight.color = Color.red;
                thisCell.pointLight.color = Color.green;
            }

            celda.pointLight.gameObject.SetActive(true);
            thisCell.pointLight.gameObject.SetActive(true);
            SonidoEspadazoRandom();
            if (ladoFlip[i] == "right")
            {
                transform.DOLocalRotate(new Vector3(0, 130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, -130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            GameManager.instance.sound.PlayFx("Golpe");
            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            else
            {
                transform.DORotate(new Vector3(0, 40, 0), 0f, RotateMode.LocalAxisAdd);
            }

            i++;
        }
        Time.timeScale = 1;
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(esperaDesactivar);
        LightManager.instance.DesIluminarToken();
        foreach (GameObject g in hachas)
        {
            g.SetActive(false);
        }

        foreach (Cell c in celdas)
        {
            c.pointLight.gameObject.SetActive(false);
        }
        thisCell.pointLight.gameObject.SetActive(false);
        foreach (GameObject hacha in hachas)
        {
            hacha.transform.SetParent(parentTransformOld);
        }
    }

    /// <summary>
    /// Shuriken sequence: a 2 s lead-in with one effort sound, no light colouring, and a 0.45 s
    /// cleanup that only hides the shurikens.
    /// </summary>
    IEnumerator ShurikenAtack(List<Cell> celdas, List<string> ladoFlip)
    {

        yield return new WaitForSeconds(1.8f);
        GameManager.instance.sound.PlayFx("Esfuerzo");
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = timeScaleAcelerated;
        int i = 0;
        foreach (Cell celda in celdas)
        {

            shurikens[i].SetActive(true);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            shurikens[i].GetComponentInChildren<Animator>().SetBool(ladoFlip[i], true);
            yield return new WaitForSeconds(.5f);
            if (ladoFlip[i] == "right")
            {
                transform.DOLocalRotate(new Vector3(0, 130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, -130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            GameManager.instance.sound.PlayFx("Golpe");
            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);
            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            else
            {
                transform.DORotate(new Vector3(0, 40, 0), 0f, RotateMode.LocalAxisAdd);
            }

            i++;
        }
        Time.timeScale = 1;
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(0.45f);
        LightManager.instance.DesIluminarToken();
        foreach (GameObject g in shurikens)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Chain sequence: like the shuriken one, but each chain is first oriented by GiraObjeto's
    /// general rules and then moved to the scene root.
    /// </summary>
    IEnumerator CadenasAtack(List<Cell> celdas, List<string> ladoFlip)
    {
        Transform parentTransform = null;
        yield return new WaitForSeconds(1.8f);
        GameManager.instance.sound.PlayFx("Esfuerzo");
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = timeScaleAcelerated;
        int i = 0;
        foreach (Cell celda in celdas)
        {
            GiraObjeto(cadenas[i], ladoFlip[i]);
            cadenas[i].transform.SetParent(parentTransform);
            cadenas[i].SetActive(true);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            cadenas[i].GetComponentInChildren<Animator>().SetBool(ladoFlip[i], true);
            yield return new WaitForSeconds(.5f);
            if (ladoFlip[i] == "right")
            {
                transform.DOLocalRotate(new Vector3(0, 130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, -130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            GameManager.instance.sound.PlayFx("Golpe");
            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            else
            {
                transform.DORotate(new Vector3(0, 40, 0), 0f, RotateMode.LocalAxisAdd);
            }

            i++;
        }
        Time.timeScale = 1;
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(0.45f);
        LightManager.instance.DesIluminarToken();
        foreach (GameObject g in cadenas)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Kunai sequence: each kunai's holder is oriented, moved to the scene root and placed on the
    /// token. It is then shifted one unit toward negative z with a zero-length tween before the
    /// strike.
    /// </summary>
    IEnumerator KunaisAtack(List<Cell> celdas, List<string> ladoFlip)
    {
        Transform parentTransform = null;
        yield return new WaitForSeconds(1.8f);
        GameManager.instance.sound.PlayFx("Esfuerzo");
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = timeScaleAcelerated;
        int i = 0;
        foreach (Cell celda in celdas)
        {
            GiraObjeto(kunais[i].transform.parent.gameObject, ladoFlip[i], "kunai");
            kunais[i].transform.parent.transform.SetParent(parentTransform);
            kunais[i].transform.parent.transform.position = this.transform.position;
            kunais[i].transform.parent.transform.DOMoveZ(kunais[i].transform.parent.transform.position.z - 1, 0f);


            kunais[i].SetActive(true);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DORotate(new Vector3(0, 90, 0), 0.5f, RotateMode.LocalAxisAdd);
                
            }
            kunais[i].GetComponentInChildren<Animator>().SetBool(ladoFlip[i], true);
            yield return new WaitForSeconds(.5f);
            if (ladoFlip[i] == "right")
            {
                transform.DOLocalRotate(new Vector3(0, 130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            else
            {
                transform.DOLocalRotate(new Vector3(0, -130, 0), 0.1f, RotateMode.LocalAxisAdd);
                
            }
            GameManager.instance.sound.PlayFx("Golpe");
            celda.getPlayerToken().Flip(enemyFlip, celda.getPlayerToken().getData().Team);
            yield return new WaitForSeconds(0.2f);

            if (ladoFlip[i] == "right")
            {
                transform.DORotate(new Vector3(0, -40, 0), 0f, RotateMode.LocalAxisAdd);
            }
            else
            {
                transform.DORotate(new Vector3(0, 40, 0), 0f, RotateMode.LocalAxisAdd);
            }

            i++;
        }
        Time.timeScale = 1;
        BoardManager.instance.UseSkillsPostFlip();
        yield return new WaitForSeconds(0.45f);
        LightManager.instance.DesIluminarToken();
        foreach (GameObject g in kunais)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Resets obj to armaPadre, then adds a world-axis turn chosen by weapon and side. For general,
    /// katana and lance the left side keeps the base rotation; for kunai the right side does. Any
    /// other weapon name gets only the reset.
    /// </summary>
    public void GiraObjeto(GameObject obj, string lado, string arma = "general")
    {

        if (arma != "lanza")
        {
            obj.transform.rotation = armaPadre;
        }
        else
        {
            // The lance is reset through a zero-length DOTween rotation rather than a direct
            // assignment.
            obj.transform.DORotateQuaternion(armaPadre, 0);
        }

        switch (arma)
        {
            case "general":
                switch (lado)
                {
                    case "right":
                        
                        obj.transform.DORotate(new Vector3(0, -180, 0), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "top":
                       
                        obj.transform.DORotate(new Vector3(0, 0, 90), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "bottom":
                       
                        obj.transform.DORotate(new Vector3(0, 0, 270), 0, RotateMode.WorldAxisAdd);
                        break;
                }
                break;

            case "kunai":

                obj.transform.rotation = armaPadre;

                switch (lado)
                {
                    case "left":
                        
                        obj.transform.DORotate(new Vector3(0, -180, 0), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "top":
                        
                        obj.transform.DORotate(new Vector3(0, 0, 90), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "bottom":
                       
                        obj.transform.DORotate(new Vector3(0, 0, 270), 0, RotateMode.WorldAxisAdd);
                        break;
                }
                break;
            case "katana":
                obj.transform.rotation = armaPadre;
                switch (lado)
                {
                    case "right":
                        
                        obj.transform.DORotate(new Vector3(0, 0, -180), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "top":
                        
                        obj.transform.DORotate(new Vector3(0, 0, 270), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "bottom":
                       
                        obj.transform.DORotate(new Vector3(0, 0, 90), 0, RotateMode.WorldAxisAdd);
                        break;
                }
                break;

            case "lanza":
                switch (lado)
                {
                    case "right":
                        
                        obj.transform.DORotate(new Vector3(0, 180, 0), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "top":
                        
                        obj.transform.DORotate(new Vector3(0, 0, 300), 0, RotateMode.WorldAxisAdd);
                        break;
                    case "bottom":
                        
                        obj.transform.DORotate(new Vector3(0, 0, 120), 0, RotateMode.WorldAxisAdd);
                        break;
                }
                break;
        }

        
    }

    /// <summary>
    /// Replaces the card data without repainting, recomputing the bonus, updating idCarta or
    /// recreating the skill.
    /// </summary>
    public void SetData(CardData d)
    {
        data = d;
    }
}
