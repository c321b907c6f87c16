using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An opened gacha: one slot per warrior of the pull (the tribe's scroll until it is picked, then
/// the card). The first pick is paid by the opening; each later pick costs prices[picks made] in
/// the gacha's currency. A pick asks ServicesRecruit.PickWarrior; its reply plays the new card
/// through NewCardController, which sets signal when the player goes on. Closing gives up the
/// picks left through ServicesRecruit.CloseGacha.
/// </summary>
public class GachaProgressView : MonoBehaviour
{
    public static GachaProgressView instance;

    /// <summary>
    /// The view sits on Home's gacha section, which stays inactive (and this Awake unrun) until a
    /// pull is shown, so the property takes it from that section.
    /// </summary>
    public static GachaProgressView Instance
    {
        get
        {
            if (instance == null && Home.instance != null)
            {
                instance = Home.instance.gachaSection.GetComponent<GachaProgressView>();
            }
            return instance;
        }
    }

    public GachaProgressData data;
    public int posSelected;
    public bool signal;
    public bool isPickRequestActive;
    public bool isPicking;

    public int Number_Level_Recruited;
    public int Experience_Won_Number;

    public Sprite[] scrollsByTeam;

    public GameObject SelectWarriorSection;
    public Transform picksHolder;
    public GameObject pickPrefab;
    public NewCardController newCardPanel;
    public TMP_Text levelRecruitedText;
    public TMP_Text experienceText;
    public TMP_Text priceText;

    private List<GachaPickObjectView> pickViews = new List<GachaPickObjectView>();

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (data != null)
        {
            Init(data);
        }
    }

    public void Init(GachaProgressData gachaData)
    {
        instance = this;
        // A pull just opened (not the one shown again) has taken its opening price, unless the
        // recruit screen opened it as the free first pull.
        if (gachaData != data && gachaData.IsFirstPick() && RecruitController.instance != null)
        {
            Spend(gachaData.payType, RecruitController.instance.freeGacha || gachaData.prices.Length == 0 ? 0 : gachaData.prices[0]);
            RecruitController.instance.freeGacha = false;
        }
        data = gachaData;
        isPicking = false;
        signal = false;
        newCardPanel.gameObject.SetActive(false);

        foreach (GachaPickObjectView view in pickViews)
        {
            Destroy(view.gameObject);
        }
        pickViews.Clear();

        int slots = Mathf.Min(data.teams.Length, data.picked.Length);
        for (int i = 0; i < slots; i++)
        {
            GameObject slot = Instantiate(pickPrefab, picksHolder);
            int pos = i;
            Button button = slot.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => PickWarrior(pos));
            }
            pickViews.Add(slot.GetComponent<GachaPickObjectView>());
        }

        Refresh();
    }

    void Refresh()
    {
        for (int i = 0; i < pickViews.Count; i++)
        {
            pickViews[i].SetStatus(data.teams[i], data.picked[i]);
        }

        Number_Level_Recruited = data.numPicked;
        Experience_Won_Number = data.lastExp;
        levelRecruitedText.text = Number_Level_Recruited.ToString();
        experienceText.text = Experience_Won_Number.ToString();

        int price = NextPickPrice();
        priceText.text = price > 0 ? price.ToString() : I18NDictionary.Get("recruit", "free", "GRATIS");
        SelectWarriorSection.SetActive(!data.IsFinished());
    }

    int NextPickPrice()
    {
        if (data.IsFirstPick() || data.numPicked >= data.prices.Length)
        {
            return 0;
        }
        return data.prices[data.numPicked];
    }

    public static int Balance(PayType payType)
    {
        switch (payType)
        {
            case PayType.gems:
                return User.instance.gems;
            case PayType.runes:
                return User.instance.runes;
            default:
                return User.instance.coins;
        }
    }

    /// <summary>
    /// Slot button: picks the warrior at pos if it is still hidden and the next pick can be paid.
    /// </summary>
    public void PickWarrior(int pos)
    {
        if (data == null || isPicking || isPickRequestActive || data.IsFinished() || pos < 0 || pos >= data.picked.Length || data.picked[pos] > 0)
        {
            return;
        }

        if (NextPickPrice() > Balance(data.payType))
        {
            NotEnoughResourcesView.instance.Init(data.payType == PayType.gems, true, data.payType == PayType.runes);
            return;
        }

        posSelected = pos;
        isPicking = true;
        ServicesRecruit.PickWarrior(data.id, pos);
    }

    /// <summary>
    /// Reply of pickWarrior: its "Gachas" node has the pull's new state (the picked card at
    /// posSelected).
    /// </summary>
    public void StartAnimation(JSONNode response)
    {
        StartCoroutine(PlayPick(response));
    }

    IEnumerator PlayPick(JSONNode response)
    {
        // The reply gives the balances after the pick; without them the price is taken here.
        if (response["coins"] != null)
        {
            User.instance.coins = response["coins"].AsInt;
            User.instance.gems = response["gems"].AsInt;
            User.instance.runes = response["runes"].AsInt;
        }
        else
        {
            Spend(data.payType, NextPickPrice());
        }
        if (UserHeaderInfo.instance != null)
        {
            UserHeaderInfo.instance.UpdateCoins();
        }

        data = new GachaProgressData(response["Gachas"]);
        User.instance.pendingGachaData = data;
        User.instance.pendingGacha = !data.IsFinished();
        User.instance.AddPlayer(data.picked[posSelected], false);

        signal = false;
        SelectWarriorSection.SetActive(false);
        newCardPanel.gameObject.SetActive(true);
        yield return new WaitUntil(() => signal);
        newCardPanel.gameObject.SetActive(false);

        Refresh();
    }

    static void Spend(PayType payType, int price)
    {
        switch (payType)
        {
            case PayType.gems:
                User.instance.gems -= price;
                break;
            case PayType.runes:
                User.instance.runes -= price;
                break;
            default:
                User.instance.coins -= price;
                break;
        }
        if (UserHeaderInfo.instance != null)
        {
            UserHeaderInfo.instance.UpdateCoins();
        }
    }

    /// <summary>
    /// Close button: ends the pull on the server, giving up the picks not made.
    /// </summary>
    public void CloseGacha()
    {
        if (data == null || isPickRequestActive || newCardPanel.gameObject.activeSelf)
        {
            return;
        }

        ServicesRecruit.CloseGacha(data.id);
        User.instance.pendingGacha = false;
        User.instance.pendingGachaData = null;
        data = null;
        gameObject.SetActive(false);
    }
}
