using System;
using UnityEngine;

/// <summary>
/// The game's clock, once a minute from the first data load: counts the play time, keeps the
/// owned players' fitness recovering (so their saved records stay current), and pays the MANAGER
/// and GAMBLER perks' bonus when its time is due.
/// </summary>
public class TimeEventsManager : MonoBehaviour
{
    public static TimeEventsManager Instance;

    private bool ticking;

    void Awake()
    {
        Instance = this;
        DAO.OnDataLoaded += OnDataLoaded;
    }

    void OnDataLoaded()
    {
        if (ticking)
            return;

        ticking = true;
        UpdatePlayersFitness();
        InvokeRepeating("OnMinute", 60f, 60f);
    }

    void OnMinute()
    {
        DAO.PlayTimeInMinutes++;
        UserData.Instance.CheckEngagement();
        UpdatePlayersFitness();
        CheckPerksBonus();
        DAO.Instance.LOCAL.SaveAll(true);
    }

    void UpdatePlayersFitness()
    {
        foreach (string id in DAO.PurchasedPlayerIds())
        {
            new PlayerData(int.Parse(id), null).UpdateHealthCondition();
        }
    }

    /// <summary>
    /// Sets when the next perks bonus is due, PerksBonusMinutes from now; without restart a
    /// bonus time already set is kept.
    /// </summary>
    public void SetPerksBonusTime(bool restart)
    {
        if (!restart && DAO.PerksBonusTime != string.Empty)
            return;

        DAO.PerksBonusTime = DateTime.Now.AddMinutes(DAO.Settings.PerksBonusMinutes).Ticks.ToString();
        DAO.Instance.LOCAL.SaveAll(true);
    }

    /// <summary>
    /// Each owned MANAGER perk pays ManagerBonusCoins and each GAMBLER perk GamblerBonusGiftCards,
    /// times its level; then the next bonus time is set.
    /// </summary>
    void CheckPerksBonus()
    {
        if (DAO.PerksBonusTime == string.Empty || DateTime.Now.Ticks < long.Parse(DAO.PerksBonusTime))
            return;

        int coins = 0;
        int giftCards = 0;
        foreach (string id in DAO.PurchasedPlayerIds())
        {
            foreach (Perk perk in new PlayerData(int.Parse(id), null).Perks)
            {
                if (perk == null)
                    continue;
                if (perk.type == Perk.PerkType.MANAGER)
                    coins += DAO.Settings.ManagerBonusCoins * perk.level;
                else if (perk.type == Perk.PerkType.GAMBLER)
                    giftCards += DAO.Settings.GamblerBonusGiftCards * perk.level;
            }
        }

        DAO.TotalCoinsCollected += coins;
        DAO.TotalGiftCardsCollected += giftCards;
        if (coins > 0)
        {
            BI._.Wallet_Deposit(coins, "Perks Bonus", "CYRATIA Coins");
            CrossSceneUIHandler.Instance.UpdateCoinsAmount();
        }

        SetPerksBonusTime(true);
    }
}
