using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved values behind DAO: read from PlayerPrefs when the game starts, held here while it
/// runs, and written back by SaveAll. A key that was never saved gives its default below.
/// </summary>
public class LocalDataInterface
{
    public static LocalDataInterface Instance;

    private const string PLAYER_KEY_PREFIX = "PlayerData_";

    private static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>()
    {
        {"IsMusicEnabled", true},
        {"IsSFXEnabled", true},
        {"IsNotificationsEnabled", true},
        {"AppLanguage", "English"},
        // "WW" means the country is not known yet (see Ads.GetCountryCode).
        {"CountryCode", "WW"},
        {"IsInDebugMode", false},
        {"AppLaunchCount", 0},
        {"InstallDate", string.Empty},
        {"PlayTimeInMinutes", 0},
        {"UserType", 0},
        {"TotalCoinsCollected", 0},
        {"TotalEnergyDrinksCollected", 0},
        {"TotalMagnetsCollected", 0},
        {"TotalX2CoinsCollected", 0},
        {"TotalMedikKitsCollected", 0},
        {"TotalGiftCardsCollected", 0},
        {"PurchasedPlayers", string.Empty},
        {"MagnetsUsed", 0},
        {"AdrenalineUsed", 0},
        {"BestPracticeScore", 0},
        {"TotalPracticeTime", 0},
        {"TotalGoldMedals", 0},
        {"TotalSilverMedals", 0},
        {"TotalFailedRuns", 0},
        {"RankScore", 0},
        {"IAPPoints", 0},
        {"StarterPackBought", false},
        {"IsLegendPurchased", false},
        {"CYRATIAMegaDealBought", false},
        {"RateUsPopup", 0},
        {"RateUsPopupDate", string.Empty},
        {"BuySecondPlayerPopup1", 0},
        {"BuySecondPlayerPopup2", 0},
        {"BuyThirdPlayerPopup", 0},
        {"PlayCupPopup", 0},
        {"PlayPracticePopup", 0},
        {"FirstSecterAreaBall", 0},
        {"HealPopup", 0},
        {"TutorialRunCompleted", 0},
        {"swipingHand", 0},
        {"ActiveRunID", -1},
        {"ActiveRunData", string.Empty},
        {"WinnedCups", string.Empty},
        {"PerksBonusTime", string.Empty}
    };

    private Dictionary<string, object> values;

    /// <summary>
    /// Reads every value, counts this launch and stamps the install date on the first one.
    /// </summary>
    public LocalDataInterface()
    {
        Instance = this;
        values = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> d in Defaults)
        {
            if (d.Value is bool)
                values[d.Key] = PlayerPrefs.GetInt(d.Key, (bool)d.Value ? 1 : 0) == 1;
            else if (d.Value is int)
                values[d.Key] = PlayerPrefs.GetInt(d.Key, (int)d.Value);
            else
                values[d.Key] = PlayerPrefs.GetString(d.Key, (string)d.Value);
        }

        values["AppLaunchCount"] = GetInt("AppLaunchCount") + 1;
        if (GetString("InstallDate") == string.Empty)
        {
            SetDate("InstallDate", DateTime.Now);
            SetDate("RateUsPopupDate", DateTime.Now);
        }
        SaveAll(true);
    }

    /// <summary>
    /// Times the swiping-hand hint was shown on the bench.
    /// </summary>
    public int swipingHand
    {
        get { return GetInt("swipingHand"); }
        set { Set("swipingHand", value); }
    }

    /// <summary>
    /// Writes every value to PlayerPrefs; toDisk also writes PlayerPrefs' file at once.
    /// </summary>
    public void SaveAll(bool toDisk)
    {
        foreach (KeyValuePair<string, object> v in values)
        {
            if (v.Value is bool)
                PlayerPrefs.SetInt(v.Key, (bool)v.Value ? 1 : 0);
            else if (v.Value is int)
                PlayerPrefs.SetInt(v.Key, (int)v.Value);
            else
                PlayerPrefs.SetString(v.Key, (string)v.Value);
        }

        if (toDisk)
            PlayerPrefs.Save();
    }

    public int GetInt(string key)
    {
        return (int)values[key];
    }

    public bool GetBool(string key)
    {
        return (bool)values[key];
    }

    public string GetString(string key)
    {
        return (string)values[key];
    }

    public DateTime GetDate(string key)
    {
        return new DateTime(long.Parse(GetString(key)));
    }

    public void Set(string key, object value)
    {
        values[key] = value;
    }

    public void SetDate(string key, DateTime date)
    {
        values[key] = date.Ticks.ToString();
    }

    /// <summary>
    /// The saved record of a player, or null when the player was never saved.
    /// </summary>
    public string GetPlayerRecord(int playerId)
    {
        string key = PLAYER_KEY_PREFIX + playerId;
        if (!values.ContainsKey(key))
        {
            if (!PlayerPrefs.HasKey(key))
                return null;
            values[key] = PlayerPrefs.GetString(key);
        }
        return (string)values[key];
    }

    public void SetPlayerRecord(int playerId, string record)
    {
        values[PLAYER_KEY_PREFIX + playerId] = record;
    }
}
