/*
 * Shows one card in the lineup list: its level, its progress toward the next upgrade and a small
 * action dialog for swapping, upgrading, info and removing a skill. Init or UpdateUI must run
 * before the other methods, because the dialog and button logic read the stored data. Taps go
 * through OnClickCard, which either finishes a swap that LineupController has started or opens
 * this card's dialog. The static cardToLvlUp remembers which entry opened the upgrade overlay.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LineupCardController : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and set in OpenUpgradeWindow just before the overlay opens, so it
    /// always holds the entry that opened the overlay most recently.
    /// </summary>
    public static LineupCardController cardToLvlUp;
    public TMP_Text levelText;
    public TMP_Text amountText;
    public Image progressBar;
    public Image darkBG;
    public Image unownedImg;
    public Sprite noFullBar;
    public Sprite fullBar;
    public Transform cardParent;
    public GameObject cardPrefab;
    public CardData data;
    public Image useButton;
    public Image lvlButton;
    public Image infButton;
    public Image desequiparButton;
    public GameObject dialogSection;
    public CardUI cUI;

    public void Init(CardData cd)
    {
        // Reward cards are refreshed first, so the counter, the needed amount and the level read
        // below already reflect that refresh.
        if (cd.IsReward)
        {
            cd.UpdateAsRewardCard();
        }
        // Both values are cast to float so the division is not integer division; for example, 3 of
        // 10 gives 0.3, where integer division would give 0.
        progressBar.fillAmount = (float)cd.counter / (float)cd.neededToUpgrade;
        levelText.text = I18NDictionary.Get("lineup", "level", "Level") + " " + cd.level;
        amountText.text = cd.counter + " / " + cd.neededToUpgrade;
        if (cd.counter >= cd.neededToUpgrade)
        {
            progressBar.sprite = fullBar;
        }
        else
        {
            progressBar.sprite = noFullBar;
        }

        data = cd;
        cUI.gameObject.transform.localScale = Vector3.one;
        cUI.Init(cd, false, false);
        InitButtonsSprites();

        // At or above the maximum level, the text and bar set above are overwritten: the level
        // shown is capped at Config.MAX_LEVEL_CARDS and the bar is drawn full and complete.
        if (data.level >= Config.MAX_LEVEL_CARDS)
        {
            levelText.text = I18NDictionary.Get("lineup", "level", "Level") + " " + Config.MAX_LEVEL_CARDS;
            amountText.text = I18NDictionary.Get("collection", "completed", "Completada");
            progressBar.sprite = fullBar;
            progressBar.fillAmount = 1;
        }
    }

    public void OnClickCard()
    {
        // A lined-up card tapped while a swap is pending becomes the swap's target; any other tap
        // only opens the dialog.
        if (data.isLinedUp)
        {
            if (LineupController.IsSwapActive())
            {
                LineupController.SwapCard(this);
            }
            else
            {
                OpenDialog();
            }
        }
        else
        {
            OpenDialog();
        }
    }

    public void OpenDialog()
    {
        // Any other card's open dialog is closed first, so only one dialog shows at a time.
        LineupController.CloseSelectedCardDialog();
        LineupController.instance.SetDialogOpenCard(this);
        dialogSection.SetActive(true);
        darkBG.gameObject.SetActive(true);
        // The level-up button replaces the info button only when the level is not exactly the
        // maximum and enough copies have been collected.
        if (data.level != Config.MAX_LEVEL_CARDS && data.counter >= data.neededToUpgrade)
        {
            infButton.gameObject.SetActive(false);
            lvlButton.gameObject.SetActive(true);
        }
        else
        {
            infButton.gameObject.SetActive(true);
            lvlButton.gameObject.SetActive(false);
        }
        if (data.skill > 0)
        {
            desequiparButton.gameObject.SetActive(true);
        }
        else
        {
            desequiparButton.gameObject.SetActive(false);
        }
    }

    public void CloseDialog()
    {
        dialogSection.SetActive(false);
        darkBG.gameObject.SetActive(false);
    }

    public void SelectToSwapFrom()
    {
        LineupController.SelectCard(this);
        // With free lineup places, the swap runs at once with a null target. A full lineup instead
        // marks this card, so a later tap on a lined-up card completes the swap.
        if (LineupController.GetCountLineup() < Config.NUM_PLAYERS_IN_LINE_UP)
        {
            LineupController.SwapCard(null);
            CloseDialog();
        }
        else
        {
            LineupController.SelectCardToSwap(this);
            CloseDialog();
        }
    }

    public void OpenUpgradeWindow(bool isLevelUp)
    {
        // For these five card ids, the overlay is always opened with isLevelUp false.
        if (cUI.IDCarta == 1601 || cUI.IDCarta == 2601 || cUI.IDCarta == 3601 || cUI.IDCarta == 4601 || cUI.IDCarta == 5601)
        {
            isLevelUp = false;
        }

        cardToLvlUp = this;
        UIManager.instance.OpenCardOverlay(data, isLevelUp);
        CloseDialog();
    }

    public void UpdateUI(CardData cd)
    {
        if (cd.IsReward)
        {
            cd.UpdateAsRewardCard();
        }
        data = cd;
        // Max-level cards only get the completed display here; cUI is not re-initialised for them.
        if (cd.level >= Config.MAX_LEVEL_CARDS)
        {
            amountText.text = I18NDictionary.Get("collection", "completed", "Completada");
            progressBar.sprite = fullBar;
            progressBar.fillAmount = 1;
            levelText.text = I18NDictionary.Get("card", "level", "Level") + " " + Config.MAX_LEVEL_CARDS;
        }
        else
        {
            if (cd.Counter >= cd.neededToUpgrade)
            {
                progressBar.sprite = fullBar;
            }
            else
            {
                progressBar.sprite = noFullBar;
            }

            cUI.UpdateSkillImage();
            progressBar.fillAmount = (float)cd.counter / (float)cd.neededToUpgrade;
            levelText.text = I18NDictionary.Get("lineup", "level", "Level") + " " + cd.level;
            amountText.text = cd.counter + " / " + cd.neededToUpgrade;
            cUI.Init(cd, false, false);
        }
    }

    public void InitButtonsSprites()
    {
        // Both buttons use the same sprite, which is derived from the current data, so data must
        // already be set.
        useButton.sprite = CardUIHelper.GetButtonSprite(data);
        infButton.sprite = CardUIHelper.GetButtonSprite(data);
    }

    public void DesequiparSkill()
    {
        // The skill data is looked up from the card's skill id, and the overlay receives it
        // together with the card; the card's display is then refreshed.
        LineupController.instance.skillOverlay.DesequiparInit(User.instance.GetSkillData(data.skill), data);
        CloseDialog();
        UpdateUI(data);
    }
}
