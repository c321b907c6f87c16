using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Bottom tab bar of Home: switches the sections of Section (collection, home, line-up, shop,
/// recruit) through Home's loaders, remembers the section left for Back, keeps the level-up badges
/// of the collection and line-up tabs, and shows the offer button while an offer is running.
/// </summary>
public class TabBarManager : MonoBehaviour
{
    public static TabBarManager instance;

    /// <summary>
    /// Home.Awake may run before this Awake, so the property looks the bar up when it is not set yet.
    /// </summary>
    public static TabBarManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TabBarManager>();
            }
            return instance;
        }
    }

    public int currentSection = (int)Section.Home;
    public int lastSection = (int)Section.Home;

    public PopUpNotification collectionBadge;
    public PopUpNotification lineupBadge;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RefreshBadgeNotifications();
    }

    /// <summary>
    /// Opens the section with that Section value; the one shown before becomes lastSection, which
    /// the Back key of the shop and the recruit screen returns to.
    /// </summary>
    public void ChangeScreen(int section)
    {
        Home home = Home.instance;
        if (home == null)
        {
            return;
        }

        if (section != currentSection)
        {
            lastSection = currentSection;
        }
        currentSection = section;

        switch ((Section)section)
        {
            case Section.Collection:
                home.LoadCollection();
                break;
            case Section.Lineup:
                home.LoadSelection();
                break;
            case Section.Shop:
                home.LoadPacks();
                break;
            case Section.Recruit:
                home.LoadRecruit();
                break;
            default:
                currentSection = (int)Section.Home;
                home.LoadHome();
                break;
        }
    }

    /// <summary>
    /// Badge on the collection and line-up tabs with the number of cards below the level cap that
    /// have the experience to level up.
    /// </summary>
    public void RefreshBadgeNotifications()
    {
        User user = User.instance;
        if (user == null)
        {
            return;
        }

        SetBadge(collectionBadge, CountUpgradable(user.collection));
        SetBadge(lineupBadge, CountUpgradable(user.lineUpCards));
    }

    static int CountUpgradable(Dictionary<int, CardData> cards)
    {
        int count = 0;
        if (cards == null)
        {
            return count;
        }

        foreach (CardData card in cards.Values)
        {
            if (card.level < Config.MAX_LEVEL_CARDS && card.counter >= card.neededToUpgrade)
            {
                count++;
            }
        }
        return count;
    }

    static void SetBadge(PopUpNotification badge, int count)
    {
        if (badge == null)
        {
            return;
        }

        badge.gameObject.SetActive(count > 0);
        if (count > 0)
        {
            badge.SetNumber(count);
        }
    }

    /// <summary>
    /// An offer runs while User.offersData names a product (product_id[0] or [1] not 0) and its
    /// timer has not run out. The countdown starts from the offer's timer (seconds) the first time it
    /// is seen; a purchase sets it again from the new offer.
    /// </summary>
    public void ComprobarOferta()
    {
        Home home = Home.instance;
        JSONNode offer = User.instance.offersData;
        bool hayOferta = offer != null && (offer["product_id"][0].AsInt != 0 || offer["product_id"][1].AsInt != 0);

        if (hayOferta && ShopManager.offerTimeRight == DateTime.MinValue)
        {
            ShopManager.offerTimeRight = DateTime.Now.AddSeconds(offer["timer"].AsDouble);
        }
        if (hayOferta && ShopManager.offerTimeRight <= DateTime.Now)
        {
            hayOferta = false;
        }

        if (home != null)
        {
            home.offerButton.gameObject.SetActive(hayOferta);
            home.buttonOfferCofre.SetActive(hayOferta);
        }
    }
}
