using SimpleJSON;

/// <summary>
/// The tuned values of the settings data set (data/settings.json).
/// </summary>
public class Settings
{
    public JSONNode AvailableLanguages;
    /// <summary>
    /// Medikit packs: "h" kits for the price "p".
    /// </summary>
    public JSONNode MedikKits;
    /// <summary>
    /// Store offers by name, each with its "old-value".
    /// </summary>
    public JSONNode SpecialOffers;
    /// <summary>
    /// Player prices by the number of players owned.
    /// </summary>
    public JSONNode PlayersPrices;
    /// <summary>
    /// Per level from 2 up: "meters" to reach it and the max-fitness "bonus" it gives.
    /// </summary>
    public JSONNode Levels;
    public JSONNode PerkIcons;
    /// <summary>
    /// Per perk, its factor by the level held (index 0: not held).
    /// </summary>
    public JSONNode PerkFactors;
    /// <summary>
    /// The coin prizes a gift card can give.
    /// </summary>
    public JSONNode GiftCardPrizes;

    public int CoachPrice;
    public int DefaultMaxFitness;
    public float FitnessPerMinute;
    public int WoundedFitness;
    public int Perk2Cost, Perk3Cost, PerkUpgrade2Cost, PerkUpgrade3Cost;
    public int RetryRunCost;
    public int TutorialBonus;
    public int SpeedBoostActiveTime, X2ActiveTime, MagnetActiveTime, GodModeActiveTime;
    public int RateUsTimeFactor;
    public int PerksBonusMinutes, ManagerBonusCoins, GamblerBonusGiftCards;
    public int EngagedBMinutes, EngagedAMinutes;

    public Settings(JSONNode s)
    {
        AvailableLanguages = s["AvailableLanguages"];
        MedikKits = s["MedikKits"];
        SpecialOffers = s["SpecialOffers"];
        PlayersPrices = s["PlayersPrices"];
        Levels = s["Levels"];
        PerkIcons = s["PerkIcons"];
        PerkFactors = s["PerkFactors"];
        GiftCardPrizes = s["GiftCardPrizes"];

        CoachPrice = s["CoachPrice"].AsInt;
        DefaultMaxFitness = s["DefaultMaxFitness"].AsInt;
        FitnessPerMinute = s["FitnessPerMinute"].AsFloat;
        WoundedFitness = s["WoundedFitness"].AsInt;
        Perk2Cost = s["Perk2Cost"].AsInt;
        Perk3Cost = s["Perk3Cost"].AsInt;
        PerkUpgrade2Cost = s["PerkUpgrade2Cost"].AsInt;
        PerkUpgrade3Cost = s["PerkUpgrade3Cost"].AsInt;
        RetryRunCost = s["RetryRunCost"].AsInt;
        TutorialBonus = s["TutorialBonus"].AsInt;
        SpeedBoostActiveTime = s["SpeedBoostActiveTime"].AsInt;
        X2ActiveTime = s["X2ActiveTime"].AsInt;
        MagnetActiveTime = s["MagnetActiveTime"].AsInt;
        GodModeActiveTime = s["GodModeActiveTime"].AsInt;
        RateUsTimeFactor = s["RateUsTimeFactor"].AsInt;
        PerksBonusMinutes = s["PerksBonusMinutes"].AsInt;
        ManagerBonusCoins = s["ManagerBonusCoins"].AsInt;
        GamblerBonusGiftCards = s["GamblerBonusGiftCards"].AsInt;
        EngagedBMinutes = s["EngagedBMinutes"].AsInt;
        EngagedAMinutes = s["EngagedAMinutes"].AsInt;
    }
}
