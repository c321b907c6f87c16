using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Line-up screen of Home: the lined-up cards, the bench (owned cards not lined up) and the skills.
/// A bench card is added with "use" while the line-up has room; once it is full, "use" selects the
/// card and the next lined-up card tapped is swapped out for it. A skill chosen in the skill overlay
/// is equipped on the next lined-up card tapped. Every change is stored with the line-up.
/// </summary>
public class LineupController : MonoBehaviour
{
    public static LineupController instance;

    public GameObject lineupSection;
    public GameObject benchSection;
    public GameObject skillsSection;
    public GameObject cardPrefab;
    public SkillOverlay skillOverlay;
    public GameObject swapMessage;
    public TMP_Text countText;

    private LineupCardController selectedCard;
    private LineupCardController dialogOpenCard;
    private SkillCard selectedSkill;
    private bool swapActive = false;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Rebuilds both card lists from the user's line-up and collection; the skill cards show the
    /// user's skills in order.
    /// </summary>
    public void Init()
    {
        ClearSection(lineupSection.transform);
        ClearSection(benchSection.transform);
        dialogOpenCard = null;

        Dictionary<int, CardData> lineUp = User.instance.lineUpCards;
        foreach (CardData cd in lineUp.Values)
        {
            cd.isLinedUp = true;
            AddCard(cd, lineupSection.transform);
        }
        foreach (KeyValuePair<int, CardData> kvp in User.instance.collection)
        {
            if (!lineUp.ContainsKey(kvp.Key))
            {
                kvp.Value.isLinedUp = false;
                AddCard(kvp.Value, benchSection.transform);
            }
        }

        countText.text = GetCountLineup() + "/" + Config.NUM_PLAYERS_IN_LINE_UP;
        swapMessage.SetActive(swapActive);

        SkillCard[] skillCards = skillsSection.GetComponentsInChildren<SkillCard>();
        for (int i = 0; i < skillCards.Length && i < User.instance.skills.Count; i++)
        {
            if (skillCards[i].data != User.instance.skills[i])
            {
                skillCards[i].Init(User.instance.skills[i]);
            }
            skillCards[i].UpdateUI();
        }
    }

    void AddCard(CardData cd, Transform parent)
    {
        GameObject card = Instantiate(cardPrefab, parent);
        card.GetComponent<LineupCardController>().Init(cd);
    }

    static void ClearSection(Transform section)
    {
        for (int i = 0; i < section.childCount; i++)
        {
            Destroy(section.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Off while the card overlay is open on top of the line-up, on again when it closes.
    /// </summary>
    public void EnableSections(bool enable)
    {
        lineupSection.SetActive(enable);
        benchSection.SetActive(enable);
        skillsSection.SetActive(enable);
    }

    public void SetDialogOpenCard(LineupCardController card)
    {
        dialogOpenCard = card;
    }

    public void CloseSkillDialog()
    {
        foreach (SkillCard skill in skillsSection.GetComponentsInChildren<SkillCard>())
        {
            skill.CloseDialog();
        }
    }

    /// <summary>
    /// The card's skill goes off it and the skill waits out its cooldown before it can be equipped
    /// again.
    /// </summary>
    public void DesequipSkill(CardData cd, SkillData sd)
    {
        if (cd != null)
        {
            cd.RemoveSkill();
            CardData owned;
            if (User.instance.lineUpCards.TryGetValue(cd.Id, out owned))
            {
                owned.RemoveSkill();
            }
            if (User.instance.collection.TryGetValue(cd.Id, out owned))
            {
                owned.RemoveSkill();
            }
        }
        sd.status = SkillStatus.Cooldown;
        sd.cooldownEnd = System.DateTime.Now.AddHours(24);
        sd.cardEquippedId = 0;

        Services.instance.StoreSelection(User.instance.lineUpCards, cd);
        Init();
    }

    public static void CloseSelectedCardDialog()
    {
        if (instance.dialogOpenCard != null)
        {
            instance.dialogOpenCard.CloseDialog();
        }
        instance.dialogOpenCard = null;
    }

    public static bool IsSwapActive()
    {
        return instance.swapActive || instance.selectedSkill != null;
    }

    public static int GetCountLineup()
    {
        return User.instance.lineUpCards.Count;
    }

    public static void SelectCard(LineupCardController card)
    {
        instance.selectedCard = card;
    }

    public static void SelectCardToSwap(LineupCardController card)
    {
        instance.selectedCard = card;
        instance.swapActive = true;
        instance.swapMessage.SetActive(true);
    }

    public static void SelectSkill(SkillCard skill)
    {
        instance.selectedSkill = skill;
        instance.swapMessage.SetActive(true);
    }

    /// <summary>
    /// With a skill chosen, target receives it (when it has no skill and the level the skill asks
    /// for). Otherwise the selected card goes into the line-up and target, when given, leaves it; a
    /// selected card that is already lined up leaves it when no target is given.
    /// </summary>
    public static void SwapCard(LineupCardController target)
    {
        LineupController lc = instance;
        Dictionary<int, CardData> lineUp = User.instance.lineUpCards;

        if (lc.selectedSkill != null)
        {
            SkillData sd = lc.selectedSkill.data;
            if (target != null && target.data.skill == 0 && target.data.level >= sd.lvlmin)
            {
                target.data.SetSkill(sd.id);
                sd.status = SkillStatus.Equipped;
                sd.cardEquippedId = target.data.Id;
            }
        }
        else if (lc.selectedCard != null)
        {
            CardData incoming = lc.selectedCard.data;
            if (incoming.isLinedUp)
            {
                if (target == null)
                {
                    lineUp.Remove(incoming.Id);
                    incoming.isLinedUp = false;
                }
            }
            else
            {
                if (target != null && target.data != incoming)
                {
                    lineUp.Remove(target.data.Id);
                    target.data.isLinedUp = false;
                }
                lineUp[incoming.Id] = incoming;
                incoming.isLinedUp = true;
            }
        }

        lc.selectedSkill = null;
        lc.selectedCard = null;
        lc.swapActive = false;
        Services.instance.StoreSelection(lineUp);
        lc.Init();
    }
}
