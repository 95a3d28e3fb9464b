/*
 * Drives the game through its test host, for the store and in-app purchases, menu ads, analytics
 * reports, sign-in with social screens, and local notifications. Each test starts the game through
 * GameTest. It then issues host commands with Run, which returns the lines the host prints, and
 * checks the results through DAO, the UI singletons and the recording fakes (OpenIAB,
 * Report.Reported, AppsFlyerManager, PlayGamesPlatform, AndroidNotifications). Start(4f) restarts
 * the game, so values that still hold after it show that they were saved.
 */
using System.Collections.Generic;
using System.Linq;
using Area730.Notifications;
using GooglePlayGames;
using OnePF;
using Playscape.Analytics;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>Jobs 8 to 12: store and purchases, ads, analytics, social, local notifications.</summary>
public class ServicesTests : GameTest
{
    [Fact]
    public void TheStoreOpensOnEachPageWithTheQueriedPrices()
    {
        StartReturningUser();
        CrossSceneUIHandler ui = CrossSceneUIHandler.Instance;
        Run("send CrossSceneUIHandler showStore ENERGY", "wait 0.5");
        Assert.True(ui.store.activeSelf);
        Assert.True(ui.storeEnergyPage.activeSelf);
        Assert.False(ui.storeCoinsPage.activeSelf);
        // Passes only when the store leaves the game running: a time scale of 1 maps to 0 and
        // matches, while a time scale of 0 maps to 1 and fails.
        Assert.Equal(0f, Time.timeScale == 0f ? 1f : 0f);
        // No line on the energy page ends in a $0.99 price, while the deals page checked below
        // does show one.
        Assert.DoesNotContain(Run("screen"), l => l.Contains("Store/") && l.EndsWith(": $0.99"));
        Run("send CrossSceneUIHandler OnStoreTabClicked 2");
        Assert.True(ui.storeDealsPage.activeSelf);
        Assert.Contains(Run("screen"), l => l.Contains("Store/storeDealsPage/") && l.EndsWith(": $0.99"));
        Run("send CrossSceneUIHandler hideStore", "wait 0.5");
        Assert.False(ui.store.activeSelf);
    }

    [Fact]
    public void APurchaseAnswersUnpaidAndNoCoinsMove()
    {
        StartReturningUser();
        int coins = DAO.TotalCoinsCollected;
        Run("send IAP OnQuickFixClicked");
        Assert.Equal(DAO.Language.GetString("iap-failed"), CrossSceneUIHandler.Instance.iapMessageText.text);
        // The host reaches what a button does, never the billing answers behind it.
        string team = DAO.PurchasedPlayers;
        // Run returns one printed line for each command, so the two refusals arrive in the order
        // the commands were sent.
        Assert.Equal(new[] { "IAP.OnCoinsPurchased is not public: refused", "IAP.OnTransactionRestored is not public: refused" },
            Run("send IAP OnCoinsPurchased 30000 quick_fix", "send IAP OnTransactionRestored legend_puyol"));
        // Coins and owned players must come out unchanged, which shows that the refused calls
        // reached nothing.
        Assert.Equal(coins, DAO.TotalCoinsCollected);
        Assert.Equal(team, DAO.PurchasedPlayers);
    }

    [Fact]
    public void APaidCoinPackIsCreditedSavedAndReported()
    {
        StartReturningUser();
        int coins = DAO.TotalCoinsCollected;
        string paidSku = null;
        // Records the SKU the purchase callback reports, so the paid item can be compared with the
        // quick fix SKU.
        IAP.AdditionalIAPCallback += sku => paidSku = sku;
        // Has the store fake answer the next purchase as paid, where the previous test's purchase
        // came back unpaid.
        OpenIAB.TestPayNext = true;
        Run("send IAP OnQuickFixClicked");
        Assert.Equal(coins + IAP.Pack_1_Value, DAO.TotalCoinsCollected);
        Assert.Equal(IAP.SKU_QUICK_FIX, paidSku);
        Assert.Equal(DAO.Language.GetString("iap-success"), CrossSceneUIHandler.Instance.iapMessageText.text);
        Assert.Contains(Report.Reported, e => e.ToString().Contains(IAP.SKU_QUICK_FIX) && e.ToString().Contains("Deposit"));
        Assert.Contains(AppsFlyerManager._.Events, e => e.Contains(IAP.SKU_QUICK_FIX));
        Assert.Equal((int)UserData.UserType.PAYING_USER, DAO.UserType);
        // The credit has to outlast a restart, so the purchase must have been saved as well as
        // shown.
        Start(4f);
        Assert.Equal(coins + IAP.Pack_1_Value, DAO.TotalCoinsCollected);
    }

    [Fact]
    public void AMedikitPackTakesItsPriceInCoinsOrOpensTheCoinsPage()
    {
        StartReturningUser();
        DAO.TotalCoinsCollected = 1700;
        CrossSceneUIHandler ui = CrossSceneUIHandler.Instance;
        Run("send CrossSceneUIHandler showStore ENERGY", "send CrossSceneUIHandler OnMedikKitsPackClicked 1");
        // 1700 less the 500 left means pack 1 costs 1200, the amount the Withdrawal report must
        // carry.
        Assert.Equal(500, DAO.TotalCoinsCollected);
        Assert.Equal(3, PlayerPrefs.GetInt("TotalMedikKitsCollected"));
        Assert.Equal("500", ui.coinsCounters[0].text);
        Assert.Contains(Report.Reported, e => e.ToString().Contains("Withdrawal") && e.ToString().Contains("1200"));

        Run("send CrossSceneUIHandler OnMedikKitsPackClicked 2");
        Assert.True(ui.storeCoinsPage.activeSelf);
        Assert.Equal(500, DAO.TotalCoinsCollected);
        // Pack 2 costs more than the 500 left, so it opens the coins page and changes neither
        // coins nor kits. DAO reads the same count of 3 that the prefs key held.
        Assert.Equal(3, DAO.TotalMedikKitsCollected);
    }

    [Fact]
    public void RestoreGoesThroughTheItemsTheStoreHoldsAsOwned()
    {
        StartReturningUser();
        // Paid, but the game is gone before the store's answer comes.
        OpenIAB.TestPayNext = true;
        // The purchase is paid, but the restart below comes before the purchase answer is handled,
        // so player 19 is still not owned.
        IAP.Instance.OnRonaldinhoClciked();
        Start(4f);
        Assert.DoesNotContain("19", DAO.PurchasedPlayerIds());
        Run("send IAP OnRestorePurchasesClicked");
        Assert.Contains("19", DAO.PurchasedPlayerIds());
        // Restore must grant the player along with its stored perk record, and not only the ID.
        Assert.Contains("GAMBLER|3|JUMPER|3|FANS_FAVORITE|3", DAO.GetPlayerData(19));
        Assert.Equal(DAO.Language.GetString("iap-success"), CrossSceneUIHandler.Instance.iapMessageText.text);
    }

    [Fact]
    public void TheMenuShowsTheQualifyingAdWithTheLowestPriorityAndItsClickPays()
    {
        StartReturningUser();
        // With no country set in the environment, a returning user's lookup gives US.
        Assert.Equal("US", DAO.CountryCode);
        Ad shown = Ads._.CurrentAd;
        Assert.NotNull(shown);
        Assert.True(CrossSceneUIHandler.Instance.genericAd.activeSelf);
        // The starter deal (priority 1) wins over the coins ad (priority 2) while it is not bought.
        Assert.Equal(IAP.SKU_STARTER_DEAL, shown.IAPSKU);
        Run("send Ads OnAdClosed", "wait 0.5");
        DAO.StarterPackBought = true;
        int coins = DAO.TotalCoinsCollected;
        Ads._.OnMainMenu();
        // Steps one frame so the ad chosen by OnMainMenu becomes CurrentAd before it is read.
        Engine.Step();
        Assert.Null(Ads._.CurrentAd.IAPSKU);
        Run("send Ads OnAdClicked", "wait 0.5");
        // The coins ad has no SKU, so a click credits 500 coins directly and closes the ad.
        Assert.Equal(coins + 500, DAO.TotalCoinsCollected);
        Assert.False(CrossSceneUIHandler.Instance.genericAd.activeSelf);
    }

    [Fact]
    public void AdsAreKeptByCountryAndFilteredByTheirConditions()
    {
        // A lookup that finds no country (the service's error status) saves none; the next start asks again.
        System.Environment.SetEnvironmentVariable("DATA_SERVER_COUNTRY", "ERROR");
        StartReturningUser();
        // WW stands in when no country was saved.
        Assert.Equal("WW", DAO.CountryCode);
        System.Environment.SetEnvironmentVariable("DATA_SERVER_COUNTRY", "IL");
        Start(4f);
        Assert.Equal("IL", DAO.CountryCode);
        // For IL, every ad that lists countries has been dropped, so only ads with an empty
        // country list remain.
        Assert.DoesNotContain(Ads._.ads, a => a.countries.Count > 0);
        DAO.StarterPackBought = true;
        Ads._.OnMainMenu();
        // With the starter deal bought, none of the remaining ads qualifies, so no ad is current.
        Assert.Null(Ads._.CurrentAd);
    }

    [Fact]
    public void TheFirstLaunchReportsTheFtueFlowAndLaterLaunchesDoNot()
    {
        // A plain Start plays a first launch, so the FTUE flow steps are reported.
        Start(4f);
        Assert.Contains(Report.Reported, e => e.ToString().Contains("LOADING"));
        Assert.Contains(Report.Reported, e => e.ToString().Contains("GPG_SUCCESS"));
        Start(4f);
        // Passes only if Report.Reported holds just the second start's events, and that start
        // reports no flow step.
        Assert.DoesNotContain(Report.Reported, e => e.ToString().Contains("FlowStep"));
    }

    [Fact]
    public void SignInAchievementsLeaderboardAndFriendStats()
    {
        StartReturningUser();
        Assert.True(NativeSocial.IsLoggedIn);
        Run("send FBModule Login", "wait 1", "send StatsController StatsScrnAnimTogge True", "send StatsController FriendStatsClicked", "wait 1");
        // Uses the first friend that DDB holds, so the check follows the friends data and not a
        // fixed ID.
        string friend = DDB._.Friends.First().id;
        Run("send FriendChooseScreen OnFriendClicked " + friend, "wait 1");
        // The first friend of data/friends.json went 4200 m.
        Assert.Contains(Run("screen"), l => l.EndsWith(": 4200 m"));

        // The locker room reports the coins achievements that the player has reached.
        DAO.TotalCoinsCollected = 1500;
        EnterLockerRoom();
        Run("send NativeSocial ShowAchievmentsUI", "send NativeSocial ShowLeaderboardUI");
        PlayGamesPlatform games = PlayGamesPlatform.Instance;
        // 1500 coins reach the 1K goal, so its progress is reported as 100. The 5K goal is not
        // reached, so it is never reported.
        Assert.Equal(100d, games.Achievements["YOUR_ACHIEVEMENT_ID_COINS_1K"]);
        Assert.False(games.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_COINS_5K"));
        // The UI calls are recorded in the order they were sent.
        Assert.Equal(new[] { "achievements", "leaderboard:LEADERBOARD_ID_PLACEHOLDER" }, games.UIShown);
    }

    [Fact]
    public void TheGiftCardsScreenCountsTheReceivedCardsAndRequestsOnceSignedIn()
    {
        StartReturningUser();
        Run("send FBModule Login", "wait 1", "send CardsScrn_Actions CardsScrnToggle True");
        // data/giftcards.json holds one card and one request.
        List<string> screen = Run("screen");
        Assert.Contains("MainMenu/Cards/CardsScreen/SocialFlow/RecievedGC/RecievedGCCounter: 1", screen);
        // Both counters read from the gift card data after the Facebook login.
        Assert.Contains("MainMenu/Cards/CardsScreen/SocialFlow/RequestedGC/GCRequestsCounter: 1", screen);
    }

    [Fact]
    public void LosingFocusSchedulesTheRemindersUnlessNotificationsAreOff()
    {
        StartReturningUser();
        Run("send LocalNotifications OnApplicationFocus False");
        // Losing focus schedules at least one reminder.
        Assert.NotEmpty(AndroidNotifications.Scheduled);
        Run("send LocalNotifications OnApplicationFocus True");
        // Regaining focus cancels every scheduled reminder.
        Assert.Empty(AndroidNotifications.Scheduled);
        DAO.IsNotificationsEnabled = false;
        Run("send LocalNotifications OnApplicationFocus False");
        // With notifications off, losing focus schedules nothing at all.
        Assert.Empty(AndroidNotifications.Scheduled);
    }
}
