using System;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The game's data access: saved values (kept by LOCAL in PlayerPrefs) and the game data that
/// SERVER loads from the data server (settings, language, cups and runs). Lives on the
/// GameContainer and must wake before the components that read saved values in their Awake.
/// Loading starts in Start; OnDataLoaded is raised each time every data set has arrived.
/// </summary>
public class DAO : MonoBehaviour
{
    public static DAO Instance;

    public LocalDataInterface LOCAL;
    public ServerDataInterface SERVER;

    public static readonly char[] char_separator = { '|' };

    /// <summary>
    /// Raised after SERVER.GetData has loaded every data set, on the first load and on each reload
    /// (language or server change).
    /// </summary>
    public static event Action OnDataLoaded;

    #region Game data
    public static Settings Settings;
    public static Language Language;
    public static JSONNode Cups;
    public static JSONNode CupRuns;
    public static JSONNode EasyCupRuns;
    public static JSONNode TutorialRun;
    public static JSONNode TestRun;
    #endregion

    void Awake()
    {
        Instance = this;
        LOCAL = new LocalDataInterface();
        SERVER = new ServerDataInterface(this);
    }

    void Start()
    {
        SERVER.GetData();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
            LOCAL.SaveAll(true);
    }

    void OnApplicationQuit()
    {
        LOCAL.SaveAll(true);
    }

    public static void Log(string msg)
    {
        if (AppSettings._ == null || !AppSettings._.DEBUG)
            return;
        Debug.Log("DAO | " + msg);
    }

    public static void RaiseDataLoaded()
    {
        if (OnDataLoaded != null)
            OnDataLoaded();
    }

    public static JSONNode getCupRunByIndex(int index)
    {
        return CupRuns[index];
    }

    public static JSONNode getEasyCupRunByIndex(int index)
    {
        return EasyCupRuns[index];
    }

    #region Players
    /// <summary>
    /// A player's '|'-separated record (see PlayerData.mEncode); a player never saved gets a
    /// fresh record.
    /// </summary>
    public static string GetPlayerData(int playerId)
    {
        return L.GetPlayerRecord(playerId) ?? PlayerData.NewRecord(playerId);
    }

    public static void SetPlayerData(int playerId, string record)
    {
        L.SetPlayerRecord(playerId, record);
    }

    public static string[] PurchasedPlayerIds()
    {
        return PurchasedPlayers.Split(char_separator, StringSplitOptions.RemoveEmptyEntries);
    }

    public bool IsPlayerAllReadyPurchased(string playerId)
    {
        return Array.IndexOf(PurchasedPlayerIds(), playerId) >= 0;
    }

    public static int NumOfPurchasedPlayers
    {
        get { return PurchasedPlayerIds().Length; }
    }

    /// <summary>
    /// The price of the next player, by how many are owned; past the list the last price holds.
    /// </summary>
    public static int GetPlayersPrice(int numOfPurchasedPlayers)
    {
        JSONNode prices = Settings.PlayersPrices;
        return prices[Mathf.Min(numOfPurchasedPlayers, prices.Count - 1)].AsInt;
    }

    public static int GetCoachPrice()
    {
        return Settings.CoachPrice;
    }
    #endregion

    #region Saved values
    static LocalDataInterface L
    {
        get { return LocalDataInterface.Instance; }
    }

    public static bool IsMusicEnabled { get { return L.GetBool("IsMusicEnabled"); } set { L.Set("IsMusicEnabled", value); } }
    public static bool IsSFXEnabled { get { return L.GetBool("IsSFXEnabled"); } set { L.Set("IsSFXEnabled", value); } }
    public static bool IsNotificationsEnabled { get { return L.GetBool("IsNotificationsEnabled"); } set { L.Set("IsNotificationsEnabled", value); } }
    public static string AppLanguage { get { return L.GetString("AppLanguage"); } set { L.Set("AppLanguage", value); } }
    public static string CountryCode { get { return L.GetString("CountryCode"); } set { L.Set("CountryCode", value); } }
    /// <summary>
    /// Debug mode reads the game data and ads from the staging server.
    /// </summary>
    public static bool IsInDebugMode { get { return L.GetBool("IsInDebugMode"); } set { L.Set("IsInDebugMode", value); } }

    /// <summary>
    /// Counts this launch too, so 1 on the first launch.
    /// </summary>
    public static int AppLaunchCount { get { return L.GetInt("AppLaunchCount"); } }
    public static DateTime InstallDate { get { return L.GetDate("InstallDate"); } }
    public static int PlayTimeInMinutes { get { return L.GetInt("PlayTimeInMinutes"); } set { L.Set("PlayTimeInMinutes", value); } }
    public static int UserType { get { return L.GetInt("UserType"); } set { L.Set("UserType", value); } }

    public static int TotalCoinsCollected { get { return L.GetInt("TotalCoinsCollected"); } set { L.Set("TotalCoinsCollected", value); } }
    public static int TotalEnergyDrinksCollected { get { return L.GetInt("TotalEnergyDrinksCollected"); } set { L.Set("TotalEnergyDrinksCollected", value); } }
    public static int TotalMagnetsCollected { get { return L.GetInt("TotalMagnetsCollected"); } set { L.Set("TotalMagnetsCollected", value); } }
    public static int TotalX2CoinsCollected { get { return L.GetInt("TotalX2CoinsCollected"); } set { L.Set("TotalX2CoinsCollected", value); } }
    public static int TotalMedikKitsCollected { get { return L.GetInt("TotalMedikKitsCollected"); } set { L.Set("TotalMedikKitsCollected", value); } }
    public static int TotalGiftCardsCollected { get { return L.GetInt("TotalGiftCardsCollected"); } set { L.Set("TotalGiftCardsCollected", value); } }
    /// <summary>
    /// Ids of the owned players, each followed by '|'.
    /// </summary>
    public static string PurchasedPlayers { get { return L.GetString("PurchasedPlayers"); } set { L.Set("PurchasedPlayers", value); } }

    public static int MagnetsUsed { get { return L.GetInt("MagnetsUsed"); } set { L.Set("MagnetsUsed", value); } }
    public static int AdrenalineUsed { get { return L.GetInt("AdrenalineUsed"); } set { L.Set("AdrenalineUsed", value); } }
    public static int BestPracticeScore { get { return L.GetInt("BestPracticeScore"); } set { L.Set("BestPracticeScore", value); } }
    public static int TotalPracticeTime { get { return L.GetInt("TotalPracticeTime"); } set { L.Set("TotalPracticeTime", value); } }
    public static int TotalGoldMedals { get { return L.GetInt("TotalGoldMedals"); } set { L.Set("TotalGoldMedals", value); } }
    public static int TotalSilverMedals { get { return L.GetInt("TotalSilverMedals"); } set { L.Set("TotalSilverMedals", value); } }
    public static int TotalFailedRuns { get { return L.GetInt("TotalFailedRuns"); } set { L.Set("TotalFailedRuns", value); } }
    public static int RankScore { get { return L.GetInt("RankScore"); } set { L.Set("RankScore", value); } }
    public static int IAPPoints { get { return L.GetInt("IAPPoints"); } set { L.Set("IAPPoints", value); } }
    public static bool StarterPackBought { get { return L.GetBool("StarterPackBought"); } set { L.Set("StarterPackBought", value); } }
    public static bool IsLegendPurchased { get { return L.GetBool("IsLegendPurchased"); } set { L.Set("IsLegendPurchased", value); } }
    public static bool CYRATIAMegaDealBought { get { return L.GetBool("CYRATIAMegaDealBought"); } set { L.Set("CYRATIAMegaDealBought", value); } }

    /// <summary>
    /// 0 until the rate-us popup is answered.
    /// </summary>
    public static int RateUsPopup { get { return L.GetInt("RateUsPopup"); } set { L.Set("RateUsPopup", value); } }
    public static DateTime RateUsPopupDate { get { return L.GetDate("RateUsPopupDate"); } set { L.SetDate("RateUsPopupDate", value); } }
    /// <summary>
    /// Minutes from RateUsPopupDate before the rate-us popup may show.
    /// </summary>
    public static int RateUsTimeFactor { get { return Settings.RateUsTimeFactor; } }

    // Popup and tutorial flags: 0 until shown or done.
    public static int BuySecondPlayerPopup1 { get { return L.GetInt("BuySecondPlayerPopup1"); } set { L.Set("BuySecondPlayerPopup1", value); } }
    public static int BuySecondPlayerPopup2 { get { return L.GetInt("BuySecondPlayerPopup2"); } set { L.Set("BuySecondPlayerPopup2", value); } }
    public static int BuyThirdPlayerPopup { get { return L.GetInt("BuyThirdPlayerPopup"); } set { L.Set("BuyThirdPlayerPopup", value); } }
    public static int PlayCupPopup { get { return L.GetInt("PlayCupPopup"); } set { L.Set("PlayCupPopup", value); } }
    public static int PlayPracticePopup { get { return L.GetInt("PlayPracticePopup"); } set { L.Set("PlayPracticePopup", value); } }
    public static int FirstSecterAreaBall { get { return L.GetInt("FirstSecterAreaBall"); } set { L.Set("FirstSecterAreaBall", value); } }
    public static int HealPopup { get { return L.GetInt("HealPopup"); } set { L.Set("HealPopup", value); } }
    public static int TutorialRunCompleted { get { return L.GetInt("TutorialRunCompleted"); } set { L.Set("TutorialRunCompleted", value); } }

    /// <summary>
    /// The id of the cup in progress, -1 when none; ActiveRunData holds its selected runs.
    /// </summary>
    public static int ActiveRunID { get { return L.GetInt("ActiveRunID"); } set { L.Set("ActiveRunID", value); } }
    public static string ActiveRunData { get { return L.GetString("ActiveRunData"); } set { L.Set("ActiveRunData", value); } }
    /// <summary>
    /// "cupId:rank" entries of the cups won, separated by '|'.
    /// </summary>
    public static string WinnedCups { get { return L.GetString("WinnedCups"); } set { L.Set("WinnedCups", value); } }
    public static int NumOfCompletedCups
    {
        get { return WinnedCups.Split(char_separator, StringSplitOptions.RemoveEmptyEntries).Length; }
    }
    /// <summary>
    /// When the next MANAGER/GAMBLER perk bonus is due; empty when no bonus is running.
    /// </summary>
    public static string PerksBonusTime { get { return L.GetString("PerksBonusTime"); } set { L.Set("PerksBonusTime", value); } }
    #endregion
}
