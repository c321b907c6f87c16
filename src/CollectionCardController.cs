/*
 * Shows one card of the player's collection as a tile. Init fills the level, counter and progress
 * bar from a CardData, spawns the card visual under cardParent, and hides or relabels parts of the
 * tile for maxed, reward and unowned cards. Clicks go through OnClickCard, which either opens the
 * card overlay or selects the tile. The static selected field holds the tile whose info and
 * level-up buttons are showing. OnClickLvlUpCard stores its tile in cardToLvlUp before opening the
 * overlay in level-up mode, and UpdateUI later redraws the existing tile from new data.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CollectionCardController : MonoBehaviour
{
    /// <summary>
    /// Shared by every tile. Deselect always acts on this field rather than on the instance it is
    /// called on, so it hides the last tile that was selected.
    /// </summary>
    public static CollectionCardController selected;
    /// <summary>
    /// Set by OnClickLvlUpCard just before the overlay opens in level-up mode.
    /// </summary>
    public static CollectionCardController cardToLvlUp;
    public TMP_Text levelText;
    public TMP_Text amountText;
    public TMP_Text plusExpText;
    public Image progressBar;
    public Image darkBG;
    public Image barBG;
    public Image rewardIcon;

    public Sprite expBarImg;
    public Sprite fullExpBarImg;

    public Transform cardParent;
    public GameObject cardPrefab;
    public GameObject infoBtn;
    public GameObject lvlUpBtn;
    public GameObject darkOverlay;
    public GameObject unownedImg;
    public GameObject expGainedSection;
    public GameObject barSection;

    public CardUI cardUI;
    public CardData data;

    public void Init(CardData cd)
    {
        // Reward cards are updated before anything else, so every later read of cd sees the
        // updated values.
        if (cd.IsReward)
        {
            cd.UpdateAsRewardCard();
        }
        if (cd.Counter >= cd.neededToUpgrade)
        {
            progressBar.sprite = fullExpBarImg;
        } else
        {
            progressBar.sprite = expBarImg;
        }
        rewardIcon.sprite = CardUIHelper.GetRewardIcon(cd);
        // The cast comes before the division so it is not integer division. For example, counter 3
        // and neededToUpgrade 10 give a fill of 0.3 instead of 0.
        progressBar.fillAmount = (float)cd.counter / cd.neededToUpgrade;
        levelText.text = I18NDictionary.Get("card", "level", "Level") + " " +cd.level;
        amountText.text = cd.counter + " / " + cd.neededToUpgrade;
        data = cd;
        // A new card visual is instantiated on every Init call. UpdateUI reuses this cardUI
        // instead.
        cardUI = Instantiate(cardPrefab, cardParent).GetComponent<CardUI>();
        cardUI.gameObject.transform.localScale = Vector3.one;

        cardUI.Init(cd, false, false);

        darkOverlay = cardUI.GetDarkOverlay();
        unownedImg = cardUI.GetDarkOverlay();

        // Maxed cards return here, so they skip both the info-button sprite and the unowned
        // handling below.
        if (data.level >= Config.MAX_LEVEL_CARDS)
        {
            amountText.text = I18NDictionary.Get("collection", "completed","Completada");
            progressBar.sprite = fullExpBarImg;
            progressBar.fillAmount = 1f;
            levelText.text = I18NDictionary.Get("card", "level", "Level") + " " + Config.MAX_LEVEL_CARDS;
            return;
        }

        // Rarity is 1-based: rarity 1 picks buttons[0].
        infoBtn.gameObject.GetComponent<Image>().sprite = CardUIHelper.instance.buttons[data.Rarity - 1];

        // An unowned reward card keeps its bar and shows the reward icon and label. A plain
        // unowned card hides its level, amount and bar.
        if (!cd.IsOwned())
        {
            if (cd.IsReward)
            {
                rewardIcon.gameObject.SetActive(true);
                unownedImg.gameObject.SetActive(true);
                levelText.text = I18NDictionary.Get("collection", "reward", "Recompensa");
            } else
            {
                unownedImg.gameObject.SetActive(true);
                levelText.gameObject.SetActive(false);
                amountText.gameObject.SetActive(false);
                progressBar.gameObject.SetActive(false);
                barBG.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickCard()
    {

        // Unowned cards that are not rewards ignore clicks, and no tile reacts while the Game
        // scene is active.
        if (!data.IsOwned() && !data.IsReward) return;

        if (SceneManager.GetActiveScene().name == "Game") return;

        if (selected != null) Deselect();
        
        // Not enough progress, or a maxed card, opens the overlay read-only. Only a card whose
        // counter has reached neededToUpgrade below max level gets selected to show its buttons.
        if (data.counter < data.neededToUpgrade || data.level >= Config.MAX_LEVEL_CARDS)
        {
            if (UIManager.instance.cardOverlay != null)
            {
                UIManager.instance.OpenCardOverlay(data, false);
            }

        } else
        {
            Select();
        }
    }

    public void Select()
    {
        selected = this;

        selected.darkOverlay.SetActive(true);

        // not show lvlUp button for graces
        if (this.data.Id != 1601 && this.data.Id != 2601 && this.data.Id != 3601 && this.data.Id != 4601 && this.data.Id != 5601)
        {
            selected.lvlUpBtn.SetActive(true);
        }
        selected.infoBtn.SetActive(true);
    }

    public void Deselect()
    {
        selected.darkOverlay.SetActive(false);
        selected.lvlUpBtn.SetActive(false);
        selected.infoBtn.SetActive(false);
    }

    public void OnClickInfoCard()
    {
        Deselect();
        //info panel
        UIManager.instance.OpenCardOverlay(data, false);
    }

    public void OnClickLvlUpCard()
    {
        // The five listed ids never level up here, even though Select also hides the button for
        // them.
        if (this.data.Id == 1601 || this.data.Id == 2601 || this.data.Id == 3601 || this.data.Id == 4601 || this.data.Id == 5601)
        {
            return;
        }

        Deselect();
        cardToLvlUp = this;
        UIManager.instance.OpenCardOverlay(data, true);
    }

    /// <summary>
    /// contG counts every repository card whose first team matches cd's first team. contL counts
    /// those the user owns at a level above cd.level. For example, with 4 cards in that team and 1
    /// owned above cd's level, the result is contG 4 and contL 1.
    /// </summary>
    public void CheckCardQuantityOwned(CardData cd, out int contL, out int contG)
    {
        contL = 0;
        contG = 0;
        foreach (var card in CardRepository.Instance.cards)
        {
            if (card.Value.Teams[0] == cd.Teams[0])
            {
                contG++;
                if (User.instance.collection.ContainsKey(card.Key) && User.instance.collection[card.Key].level > cd.level)
                {
                    contL++;
                }
            }
        }
    }

    /// <summary>
    /// Needs Init to have run first, because it redraws the existing cardUI instead of creating
    /// one. Unlike Init, it leaves the unowned and reward visuals as they are.
    /// </summary>
    public void UpdateUI (CardData cd)
    {
        data = cd;

        if (cd.level >= Config.MAX_LEVEL_CARDS)
        {
            amountText.text = I18NDictionary.Get("collection", "completed", "Completada");
            progressBar.sprite = fullExpBarImg;
            progressBar.fillAmount = 1f;
            levelText.text = I18NDictionary.Get("card", "level", "Level") + " " + Config.MAX_LEVEL_CARDS;
            cardUI.Init(cd, false, false);
            return;
        }

        if (cd.Counter >= cd.neededToUpgrade)
        {
            progressBar.sprite = fullExpBarImg;
        }
        else
        {
            progressBar.sprite = expBarImg;
        }
        progressBar.fillAmount = (float)cd.counter / cd.neededToUpgrade;
        levelText.text = I18NDictionary.Get("card", "level", "Level") + " " + cd.level;
        amountText.text = cd.counter + " / " + cd.neededToUpgrade;

        cardUI.Init(cd, false, false);
    }

    public CardData GetData()
    {
        return this.data;
    }
}
