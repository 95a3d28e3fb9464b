/*
 * Drives the locker room through its bench of owned players, the recruiting cards, perks, medikit
 * healing and the popups shown on entry. It checks coin balances, saved records and `PlayerPrefs`
 * values after each action. Most tests first write a save through `DAO`, such as owned players as
 * a `|`-separated index list, coins and per-player records, and only then enter the room, so the
 * room reads that state when it builds itself. The static properties below are shorthands for the
 * scene singletons the assertions read, and `Reenter` leaves for home and comes back, so that the
 * checks made on entry run again.
 */
using System;
using System.Linq;
using GooglePlayGames;
using Playscape.Analytics;
using UnityEngine;
using Xunit;

/// <summary>Job 14: the locker room's bench, recruiting, perks, healing and popups.</summary>
public class LockerRoomTests : GameTest
{
    /// <summary>
    /// These read the singletons on each access, so they return the objects of the scene that is
    /// loaded now.
    /// </summary>
    static LockerRoom_Actions UI { get { return LockerRoom_Actions.instance; } }
    static Bench Bench { get { return Bench.instance; } }
    static PlayerDataUIScreen Info { get { return PlayerDataUIScreen.Instance; } }
    static PlayerToBuyInfoUIScreen Card { get { return PlayerToBuyInfoUIScreen.Instance; } }

    [Fact]
    public void TheBenchSeatsTheOwnedPlayersAndRecruitsFromThePlusSeat()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|3|";
        // This record for player 3 produces the level 2, the 12/30 fitness and the `f` perk-2 icon
        // asserted below.
        DAO.SetPlayerData(3, "12|0|0|" + DateTime.Now.Ticks + "|2|100|3|FANS_FAVORITE|2|JUMPER|1|NONE|0|420");
        DAO.TotalCoinsCollected = 5000;
        EnterLockerRoom();
        // Two entries in the owned list give two players on the bench.
        Assert.Equal(2, Bench.playersOnBench.Count);
        Assert.Equal("10 Lionel Messi", Info.playerNumberAndNameTXT.text);

        // A swipe to the left brings the next seat: player 3 with the saved record.
        Run("key LeftArrow", "wait 1");
        Assert.Equal("8 Andres Iniesta", Info.playerNumberAndNameTXT.text);
        Assert.Equal("LVL 2", Info.levelTXT.text);
        Assert.Equal("12/30", Info.fitnessTXT.text);
        Assert.Equal("f", Info.perk2TXT.text);
        Animator pose = Bench.currentBenchPlayer.GetComponent<Animator>();
        // The first tap makes the player stand; a second tap, after the wait, leaves it in the
        // tired sitting pose.
        Run("send Bench TapOnPlayer", "wait 0.5");
        Assert.Equal("Stand1", pose.state);
        Run("send Bench TapOnPlayer", "wait 1.5");
        Assert.Equal("SitTired", pose.state);

        // The + seat: the first card for sale, at the price of a third player; a swipe shows the next.
        Run("send Bench StartBackToPlus", "wait 3");
        // On the plus seat the owned-player panel is hidden and the card for sale is shown in its
        // place.
        Assert.False(UI.playerInfo.activeSelf);
        Assert.Equal("9 Luis Suarez", Card.playerNumberAndNameTXT.text);
        // With two players owned, the next one costs 2500.
        Assert.Equal("2500", Card.priceTXT.text);
        Run("key LeftArrow", "wait 2");
        Assert.Equal("11 Neymar Jr.", Card.playerNumberAndNameTXT.text);

        Run("send Bench OnPlayerBuyClickedFromPreview", "wait 4");
        // 5000 coins minus the 2500 price leaves 2500, and the new player is seated, making three.
        Assert.Equal(2500, DAO.TotalCoinsCollected);
        Assert.Equal(3, Bench.playersOnBench.Count);
        Assert.Equal("11 Neymar Jr.", Info.playerNumberAndNameTXT.text);
        // The new index is added to the end of the list, which is saved to `PlayerPrefs` straight
        // away.
        Assert.Equal("0|3|2|", PlayerPrefs.GetString("PurchasedPlayers"));
        // The expected rank score is the sum 0 + 1000 + 2500 = 3500.
        Assert.Equal(0 + 1000 + 2500, DAO.RankScore);
    }

    [Fact]
    public void SwipesAndArrowsMoveBetweenTheSeatsAndStopAtTheEnds()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|3|5|7|9|";
        EnterLockerRoom();
        Assert.False(UI.leftArrow.activeSelf);
        Assert.True(UI.rightArrow.activeSelf);

        // The right arrow jumps to the last player; past it is the empty seat, the end.
        Run("send Bench LeftRightArrows 1", "wait 2");
        Assert.Equal("18 Player Nine", Info.playerNumberAndNameTXT.text);
        Assert.True(UI.leftArrow.activeSelf);
        Assert.False(UI.rightArrow.activeSelf);
        Run("key LeftArrow", "wait 1", "key LeftArrow", "wait 1");
        // Two swipes left from the last of five players reach cell 6, the empty plus seat, where
        // the info panel gives way to the add button.
        Assert.Equal(6, Bench.currentCell);
        Assert.False(UI.playerInfo.activeSelf);
        Assert.True(Bench.addBtn.activeSelf);

        // From that far the left arrow cuts back to the first player; left of it is the extra seat.
        Run("send Bench LeftRightArrows -1", "wait 2");
        Assert.True(UI.playerInfo.activeSelf);
        Assert.Equal("10 Lionel Messi", Info.playerNumberAndNameTXT.text);
        Run("key RightArrow", "wait 1", "key RightArrow", "wait 1");
        // Two swipes right from the first player reach cell 0, the extra seat on the left, which
        // has no player info either.
        Assert.Equal(0, Bench.currentCell);
        Assert.False(UI.playerInfo.activeSelf);
    }

    [Fact]
    public void ANewPlayersEmptyBenchRecruitsTheFirstPlayerFreeForTheTutorialRun()
    {
        Start(4f);
        // A new save owns no players, so only the add button and the tutorial pointer are shown.
        Assert.Empty(Bench.playersOnBench);
        Assert.True(Bench.addBtn.activeSelf);
        Assert.True(UI.tutorialPointer.activeSelf);

        Run("send Bench StartBackToPlus", "wait 3", "send Bench OnPlayerBuyClickedFromPreview", "wait 4");
        Assert.Equal("0|", DAO.PurchasedPlayers);
        // The first recruit costs nothing: the coin total stays 0, and the Go button appears with
        // its positive color while the run buttons stay hidden.
        Assert.Equal(0, DAO.TotalCoinsCollected);
        Assert.True(Bench.GoBTNImage.gameObject.activeSelf);
        Assert.Equal(Bench.GoBTNPositiveColor, Bench.GoBTNImage.color);
        Assert.False(UI.runButtons.activeSelf);
    }

    [Fact]
    public void TheCoachCostsTheCoachPriceAndALegendIsSoldInTheStore()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        DAO.TotalCoinsCollected = 5000;
        EnterLockerRoom();
        // The cards wrap around: back from the first is the last, the coach.
        Run("send Bench StartBackToPlus", "wait 3", "key RightArrow", "wait 2");
        // One step back from the first card wraps around to the last card, which costs 50000.
        Assert.Equal("0 Luis Enrique", Card.playerNumberAndNameTXT.text);
        Assert.Equal("50000", Card.priceTXT.text);
        Run("send Bench OnPlayerBuyClickedFromPreview", "wait 1");
        Assert.True(CrossSceneUIHandler.Instance.store.activeSelf);
        Assert.True(CrossSceneUIHandler.Instance.storeCoinsPage.activeSelf);
        // With only 5000 coins, buying opens the store's coin page and changes neither the coins
        // nor the owned list.
        Assert.Equal(5000, DAO.TotalCoinsCollected);
        Assert.Equal("0|", DAO.PurchasedPlayers);
        Run("send CrossSceneUIHandler hideStore", "wait 1");

        Run("send Bench OpenPlayerChooseScreen", "send Bench OnPlayerInfoClicked 12", "wait 3");
        // Player info 12 is a legend, priced in money instead of coins, so the coin icon is
        // hidden.
        Assert.Equal("5 Carles Puyol", Card.playerNumberAndNameTXT.text);
        Assert.Equal("$0.99", Card.priceTXT.text);
        Assert.False(Card.coinIcon.activeSelf);
        Run("send Bench OnPlayerBuyClickedFromPreview", "wait 3");
        // Unless a payment is set up to succeed, the purchase fails with this message and nothing
        // changes.
        Assert.Equal("The purchase did not go through.", CrossSceneUIHandler.Instance.iapMessageText.text);
        Assert.Equal("0|", DAO.PurchasedPlayers);
        Assert.Equal(5000, DAO.TotalCoinsCollected);

        // This makes the next payment succeed, so the retry below goes through.
        OnePF.OpenIAB.TestPayNext = true;
        Run("send CrossSceneUIHandler OnIAPMessageClosed", "send Bench OnPlayerBuyClickedFromPreview", "wait 6");
        Assert.Equal("0|12|", DAO.PurchasedPlayers);
        Assert.Equal(1000, DAO.RankScore);
        // The paid legend costs no coins: the total stays 5000, and the rank score becomes 1000.
        Assert.Equal(5000, DAO.TotalCoinsCollected);
        Assert.Equal("5 Carles Puyol", Info.playerNumberAndNameTXT.text);
        // The legend comes with three perks at level 3.
        Assert.Contains("|ENERGY_FIEND|3|EXELLENT_FITNESS|3|FANS_FAVORITE|3|", DAO.GetPlayerData(12));
        // A legend is an achievement; the team's rank score goes to the leaderboard, the legend to the inventory.
        Assert.Equal(100d, PlayGamesPlatform.Instance.Achievements["YOUR_ACHIEVEMENT_ID_LEGENDARY"]);
        Assert.Equal(DAO.RankScore, PlayGamesPlatform.Instance.Scores.Last().Value);
        Assert.Contains(Report.Reported, e => e.Name == "Inventory" && e.ToString().Contains(IAP.SKU_LEGEND_PUYOL));
    }

    [Fact]
    public void PerksAreBoughtAndUpgradedAtTheirPricesUntilTheCoinsRunShort()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        // 17999 is chosen so that each price below can be traced: 2000 leaves 15999, 3000 leaves
        // 12999, and 5000 leaves 7999, which is one short of the 8000 upgrade.
        DAO.TotalCoinsCollected = 17999;
        EnterLockerRoom();
        Run("send PerksScrn_Actions Open");
        PerksScrn_Actions perks = PerksScrn_Actions.Instance;
        Assert.Equal("2000", perks.buyPerkPriceTXT.text);

        // A type the player already has is not sold again.
        Run("send PerksScrn_Actions OnBuyPerkClicked JUMPER", "send PerksScrn_Actions OnBuyPerkClicked JUMPER");
        Assert.Equal(15999, DAO.TotalCoinsCollected);
        // After the purchase, the next new perk costs 5000 and the upgrade of the new slot costs
        // 3000.
        Assert.Equal("3000", perks.perk2UpgradePriceTXT.text);
        Assert.Equal("5000", perks.buyPerkPriceTXT.text);
        Run("send PerksScrn_Actions OnUpgradePerkClicked 2");
        Assert.Equal(12999, DAO.TotalCoinsCollected);
        Assert.Equal("8000", perks.perk2UpgradePriceTXT.text);
        Run("send PerksScrn_Actions OnBuyPerkClicked DODGER");
        Assert.Equal(7999, DAO.TotalCoinsCollected);
        Assert.False(perks.buyPerkPanel.activeSelf);
        // The record keeps each perk type next to its level; JUMPER is at level 2 after the
        // upgrade.
        Assert.Contains("|MAGNETIC|1|JUMPER|2|DODGER|1|", PlayerPrefs.GetString("PlayerData_0"));

        Run("send PerksScrn_Actions OnUpgradePerkClicked 2");
        Assert.Equal(7999, DAO.TotalCoinsCollected);
        Assert.Equal("2", perks.perk2LevelTXT.text);
        // The 8000 upgrade against 7999 coins fails: the level and the coins stay the same, and
        // the store opens.
        Assert.True(CrossSceneUIHandler.Instance.store.activeSelf);

        // Closing plays the bought-perk pose, and the bench takes input again once it is over.
        Run("send CrossSceneUIHandler hideStore", "send PerksScrn_Actions Close", "wait 6");
        Assert.Equal("h", Info.perk3TXT.text);
        // `swiping` is false again after the pose, which shows the bench takes input again.
        Assert.False(Bench.swiping);
    }

    [Fact]
    public void AnEmptyPerkSlotShowsNoUpgradePrice()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|3|";
        DAO.SetPlayerData(3, "12|0|0|" + DateTime.Now.Ticks + "|2|100|3|FANS_FAVORITE|2|JUMPER|1|NONE|0|420");
        EnterLockerRoom();
        Run("key LeftArrow", "wait 1", "send PerksScrn_Actions Open");
        // Player 3's record has a perk in slot 2, so its upgrade price is listed on screen.
        Assert.Contains(Run("screen"), l => l.Contains("perk2UpgradePriceTXT"));
        Run("send PerksScrn_Actions Close", "wait 6", "key RightArrow", "wait 1", "send PerksScrn_Actions Open");
        // Back on the first player, whose slot 2 is empty, the price line is not drawn at all.
        Assert.DoesNotContain(Run("screen"), l => l.Contains("perk2UpgradePriceTXT"));
    }

    [Fact]
    public void AWoundedPlayerIsOfferedHealingAndHealedWithMedikits()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|3|";
        SaveRecord(3, 1, 10);
        DAO.TotalMedikKitsCollected = 2;
        EnterLockerRoom();
        // The first seat's player is not wounded, so no heal popup shows yet.
        Assert.False(UI.healPopup.activeSelf);

        Run("key LeftArrow", "wait 1");
        Assert.True(UI.healPopup.activeSelf);
        Run("send LockerRoom_Actions OnHealPopupHealClicked");
        // Choosing heal is recorded in `HealPopup` and opens the medikit screen.
        Assert.Equal(1, DAO.HealPopup);
        MedikKits_Actions kits = MedikKits_Actions.Instance;
        Assert.True(UI.medikKitsScreen.activeSelf);
        Assert.Equal("1/40", kits.fitnessTXT.text);

        // One medikit gives 30 fitness, up to the player's maximum.
        Run("send MedikKits_Actions OnUseClicked");
        // 1 + 30 = 31; the second kit would reach 61 but is capped at the maximum of 40.
        Assert.Equal("31/40", Info.fitnessTXT.text);
        Run("send MedikKits_Actions OnUseClicked");
        Assert.Equal("40/40", kits.fitnessTXT.text);
        Assert.Equal("0", kits.medikKitsCountTXT.text);
        // Both kits are used, so the count reads 0 and the use button is hidden.
        Assert.False(kits.useBtn.activeSelf);
        // The healed fitness is saved at the start of the player's record.
        Assert.StartsWith("40|10|0|", PlayerPrefs.GetString("PlayerData_3"));
    }

    [Fact]
    public void OnEnteringTheFirstTutorialPopupWhoseConditionHoldsShows()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        SaveRecord(0, 1);
        DAO.TotalCoinsCollected = 1000;
        EnterLockerRoom();
        // Several popup conditions can hold at once, but only the first one that holds is shown;
        // here the wounded player comes first.
        Assert.Equal(new[] { UI.healPopup }, ShownPopups());
        // After the heal choice, the medikit screen is closed so that the next entry starts from
        // the bench.
        Run("send LockerRoom_Actions OnHealPopupHealClicked", "send LockerRoom_Actions MidekKitsScreenToggle False");

        // Coins enough for a second player: recruiting goes to the + seat.
        Reenter();
        Assert.Equal(new[] { UI.recruitSecondPopup }, ShownPopups());
        Run("send LockerRoom_Actions OnRecruitClicked", "wait 3", "send Bench OnPlayerBuyClickedFromPreview", "wait 4");
        Assert.Equal("0|1|", DAO.PurchasedPlayers);

        // A third player 500 coins away; 501 away is too far.
        DAO.TotalCoinsCollected = 2000;
        Reenter();
        Assert.Equal(new[] { UI.recruitThirdPopup }, ShownPopups());
        // 2000 coins against the 2500 price leaves 500 to go, which is close enough for the
        // third-player popup.
        Assert.Equal("500", UI.recruitThirdCoinsTXT.text);
        Run("send LockerRoom_Actions OnGetCoinsClicked");
        Assert.True(CrossSceneUIHandler.Instance.storeCoinsPage.activeSelf);
        Run("send CrossSceneUIHandler hideStore", "wait 1");
        DAO.TotalCoinsCollected = 1999;
        Reenter();
        // At 1999 coins the player is 501 short, so the practice popup shows instead.
        Assert.Equal(new[] { UI.practicePopup }, ShownPopups());

        // Once practice was played from its popup, the cup popup leads to the cups.
        DAO.PlayPracticePopup = 1;
        Reenter();
        Assert.Equal(new[] { UI.cupPopup }, ShownPopups());
        Run("send LockerRoom_Actions OnCupPopupClicked");
        Assert.True(UI.cupsScreen.activeSelf);
    }

    [Fact]
    public void TheRateUsPopupWaitsForItsTimeAndItsAnswerIsKept()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        // The date is moved back by the full wait, so the popup is due at once.
        DAO.RateUsPopupDate = DateTime.Now.AddMinutes(-DAO.RateUsTimeFactor);
        // As a new practice high score asks.
        GameManager.Instance.needToShowRateUsPopup = true;
        EnterLockerRoom();
        Assert.True(UI.rateUsPopup.activeSelf);
        Run("send LockerRoom_Actions OnRateUsNotNowClicked");
        Assert.False(UI.rateUsPopup.activeSelf);

        GameManager.Instance.needToShowRateUsPopup = true;
        Reenter();
        // After "not now", the next entry does not show it, even with the request set, because the
        // wait starts again.
        Assert.False(UI.rateUsPopup.activeSelf);
        DAO.RateUsPopupDate = DateTime.Now.AddMinutes(-DAO.RateUsTimeFactor);
        Reenter();
        // Moving the date back once more makes it due again.
        Assert.True(UI.rateUsPopup.activeSelf);
        Run("send LockerRoom_Actions OnRateUsClicked");
        Assert.True(UI.rateUsThanks.activeSelf);
        // Rating is saved as 1 in `PlayerPrefs`, so the answer lasts beyond this session.
        Assert.Equal(1, PlayerPrefs.GetInt("RateUsPopup"));
    }

    void Reenter()
    {
        // Going home and back runs the room's entry checks again on the current save.
        Run("send LockerRoom_Actions OnHomeClicked", "wait 3");
        EnterLockerRoom();
    }

    static GameObject[] ShownPopups()
    {
        // Only the five entry popups are checked, returned in this order, so a test can assert
        // exactly which single popup is showing.
        return Array.FindAll(new[] { UI.healPopup, UI.recruitSecondPopup, UI.recruitThirdPopup, UI.practicePopup, UI.cupPopup },
            p => p.activeSelf);
    }
}
