/*
 * Drives the game through the GameTest helpers (starting a returning user, setting DAO values,
 * entering the locker room, and script steps such as "send Object Method" and "wait seconds") and
 * checks the cups list, the runs screen, DAO's saved values and the game state. Saved values are
 * set before EnterLockerRoom. Where a test changes them after a scene has run, it calls
 * DAO.Instance.LOCAL.SaveAll(true) and Start again before re-entering, so the new values are the
 * ones read. Row and item indexes count from 0, while the runs screen numbers runs from 1.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>Job 15: the cups list, the runs screen, starting runs, and a cup won or lost.</summary>
public class CupsTests : GameTest
{
    static CupsManager Cups { get { return CupsManager.Instance; } }

    /// <summary>
    /// Rows come in the order of RunsContainer's children, which the tests take as run order, so
    /// index 0 is run 1.
    /// </summary>
    static RunUIElement[] RunRows()
    {
        return RunsScrn_Actions.Instance.RunsContainer.Cast<Transform>().Select(t => t.GetComponent<RunUIElement>()).ToArray();
    }

    [Fact]
    public void ACupsRunsStartInOrderWithEnoughFitness()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        // The 5 here matches the City Cup cost of 5 asserted below; the comment before the row
        // clicks relies on that equality.
        SaveRecord(0, 5);
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnCupClicked");
        QuestUIItem first = Cups.QuestUIItems[0], second = Cups.QuestUIItems[1];
        Assert.Equal("City Cup", first.nameTXT.text);
        Assert.Equal("5", first.costTXT.text);
        Assert.Equal("1000", first.prizeTXT.text);
        Assert.False(first.lockedOBJ.activeSelf);
        Assert.Equal("Old Town Cup", second.nameTXT.text);
        Assert.True(second.lockedOBJ.activeSelf);

        first.OnClick();
        Run("wait 0.5");
        Assert.True(Cups.CupRunsScreen.activeSelf);
        Assert.Equal("City Cup", Cups.CS_CupName.text);
        Assert.Equal("0/3", Cups.CS_PuzzlesCollected.text);
        Assert.Equal(0, DAO.ActiveRunID);
        RunUIElement[] runs = RunRows();
        Assert.Equal(new[] { "1", "2", "3" }, runs.Select(r => r.runNumberTXT.text));
        Assert.Equal(new[] { "Collect coins", "Complete the run", "Collect energy drinks" }, runs.Select(r => r.goalTXT.text));
        // On a fresh cup only run 1 is open.
        Assert.Equal(new[] { false, true, true }, runs.Select(r => r.lockedOBJ.activeSelf));

        // A click reaches one row: the second run waits for the first; the first starts with
        // fitness equal to the cost.
        Run("send RunUIElement:1 OnClick");
        Assert.True(Cups.CupRunsScreen.activeSelf);
        Run("send RunUIElement:0 OnClick");
        Assert.Equal(GameManager.GameState.CUP_RUN, GameManager.curentGameState);
        Assert.Same(GameManager.ActiveCup.selectedRuns[0], GameManager.CurrentRun);
        Assert.True(SceneTransitionContainer.Instance.transitionObject.activeSelf);
    }

    [Fact]
    public void ARunWithoutTheFitnessOffersHealingFirst()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        // Fitness 4 is one short of the cost of 5, so the row click raises the low-energy popup
        // and the state stays LOCKER_ROOM.
        SaveRecord(0, 4);
        DAO.TotalMedikKitsCollected = 1;
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnCupClicked");
        Cups.QuestUIItems[0].OnClick();
        RunRows()[0].OnClick();
        Assert.True(LockerRoom_Actions.instance.lowEnergyPopup.activeSelf);
        Assert.False(Cups.CupRunsScreen.activeSelf);
        Assert.Equal(GameManager.GameState.LOCKER_ROOM, GameManager.curentGameState);

        // Heals with the one medkit set above, then closes the medkit screen; Go turning to its
        // positive colour shows the fitness now covers the cost.
        Run("send LockerRoom_Actions OnLowEnergyHealClicked", "send MedikKits_Actions OnUseClicked",
            "send LockerRoom_Actions MidekKitsScreenToggle False");
        Assert.Equal(Bench.instance.GoBTNPositiveColor, Bench.instance.GoBTNImage.color);
        Run("send LockerRoom_Actions OnGoClicked");
        Assert.Equal(GameManager.GameState.CUP_RUN, GameManager.curentGameState);
    }

    [Fact]
    public void RetryRestartsTheRunOnlyWithTheFitnessElseTheLockerRoomWaitsWithIt()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        // Fitness 10 pays for the start and one retry at a cost of 5 each, so the second
        // RestartScene lacks enough and falls back to the locker room.
        SaveRecord(0, 10);
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnCupClicked");
        Cups.QuestUIItems[0].OnClick();
        Engine.Call(RunRows()[0], "OnClick");
        Run("wait 4", "send CupRunController StartRun", "send UIUpdater_cupRun RestartScene", "wait 4");
        Assert.Equal("CupRun", Application.loadedLevelName);

        Run("send CupRunController StartRun", "send UIUpdater_cupRun RestartScene", "wait 4");
        Assert.Equal("LockerRoom", Application.loadedLevelName);
        Assert.StartsWith("0|", DAO.GetPlayerData(0));
        // Back in the locker room, Go shows its negative colour, and clicking it raises the
        // low-energy popup instead of starting a run.
        Assert.Equal(Bench.instance.GoBTNNegativeColor, Bench.instance.GoBTNImage.color);
        Run("send LockerRoom_Actions OnGoClicked");
        Assert.True(LockerRoom_Actions.instance.lowEnergyPopup.activeSelf);
    }

    [Fact]
    public void OpeningAnotherCupWhileOneIsInProgressAsksFirst()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        DAO.WinnedCups = "0:1|";
        DAO.ActiveRunID = 0;
        // One of cup 0's three records counts as finished, shown as 1/3; WinnedCups already holds
        // cup 0, so its prize-claimed mark shows.
        DAO.ActiveRunData = "0|2|2|0,1|0|0|0,2|0|0|0";
        DAO.Instance.LOCAL.SaveAll(true);
        // The cup saved in progress is active again from the start.
        Start(4f);
        EnterLockerRoom();
        Assert.True(Cups.OngoingOBJ.activeSelf);
        Run("send LockerRoom_Actions OnCupClicked");
        Assert.Equal("1/3", Cups.QuestUIItems[0].progressTXT.text);

        // The cup in progress opens as it is.
        Cups.QuestUIItems[0].OnClick();
        Assert.Equal("1/3", Cups.CS_PuzzlesCollected.text);
        Assert.True(Cups.CS_CupPrizeClaimedContainer.activeSelf);
        Run("send LockerRoom_Actions RunsScrnAnimToggle False");

        CrossSceneUIHandler ui = CrossSceneUIHandler.Instance;
        // Opening another cup while cup 0 is active asks first; the positive answer closes the
        // message and keeps cup 0 active.
        Run("send QuestUIItem:1 OnClick");
        Assert.True(ui.genericMessage.activeSelf);
        Assert.Equal("Are you sure?", ui.genericMessageTitle.text);
        Run("send CrossSceneUIHandler OnGenericMessagePositiveClicked", "wait 0.5");
        Assert.False(ui.genericMessage.activeSelf);
        Assert.Equal(0, DAO.ActiveRunID);

        Cups.QuestUIItems[1].OnClick();
        // The negative answer switches to cup 1 with fresh records for its runs 2, 3 and 4, and
        // cup 0 then shows as completed rather than in progress.
        Run("send CrossSceneUIHandler OnGenericMessageNegativeClicked", "wait 0.5");
        Assert.Equal(1, DAO.ActiveRunID);
        Assert.Equal("2|0|0|0,3|0|0|0,4|0|0|0", DAO.ActiveRunData);
        Assert.Equal("Old Town Cup", Cups.CS_CupName.text);
        Assert.False(Cups.QuestUIItems[0].inProgressOBJ.activeSelf);
        Assert.True(Cups.QuestUIItems[0].completedOBJ.activeSelf);
    }

    [Fact]
    public void TheRunsScreenScrollsToTheLastFinishedRuns()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        // A cup of five runs, the first four finished (and the second cup that the scene lists).
        DAO.Cups = JSON.Parse("[{\"name\": \"cup-1\", \"prize\": 1000, \"cost\": 5, \"numOfRuns\": 5, \"runs\": [0, 1, 2, 3, 4]},"
            + " {\"name\": \"cup-2\", \"prize\": 2500, \"cost\": 8, \"numOfRuns\": 3, \"runs\": [2, 3, 4]}]");
        DAO.ActiveRunID = 0;
        // The rows expect medal2 where the third field is 2 (runs 1 and 3) and completedOBJ where
        // the second field is 2 (runs 1 to 4); run 5 is open but not completed.
        DAO.ActiveRunData = "0|2|2|0,1|2|1|0,2|2|2|0,3|2|1|0,4|1|0|2";
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnCupClicked");
        Cups.QuestUIItems[0].OnClick();
        RunUIElement[] runs = RunRows();
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, runs.Select(r => r.runNumberTXT.text));
        Assert.Equal(new[] { true, false, true, false, false }, runs.Select(r => r.medal2.activeSelf));
        Assert.Equal(new[] { true, true, true, true, false }, runs.Select(r => r.completedOBJ.activeSelf));
        Assert.False(runs[4].lockedOBJ.activeSelf);
        // Rows are 329 high with a gap of 25; the view shows from two rows above the last finished.
        Assert.Equal(-155f - 4 * 354f, runs[4].GetComponent<RectTransform>().anchoredPosition.y);
        // Run 4 (index 3) is the last finished one and two rows above it is index 1, so the
        // content scrolls by 1 × 354 = 354; run 5 sits at -155 - 4 × 354 = -1571.
        Assert.Equal(354f, RunsScrn_Actions.Instance.scrollContent.anchoredPosition.y);
    }

    [Fact]
    public void AWonCupPaysItsPrizeOnlyTheFirstTime()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        DAO.TotalCoinsCollected = 100;
        DAO.ActiveRunID = 0;
        // With all three runs finished, entering the locker room completes cup 0: the 1000 prize
        // takes 100 coins to 1100, WinnedCups becomes 0:1| and ActiveRunID is cleared to -1.
        DAO.ActiveRunData = "0|2|2|0,1|2|1|0,2|2|2|0";
        EnterLockerRoom();
        Assert.Equal(1100, DAO.TotalCoinsCollected);
        Assert.True(LockerRoom_Actions.instance.winScreen.activeSelf);
        Assert.True(Cups.WS_PrizeCoinsAmount.activeSelf);
        Assert.DoesNotContain(Run("screen"), l => l.Contains("AlreadyCompleted"));
        Assert.Equal("0:1|", DAO.WinnedCups);
        Assert.Equal(-1, PlayerPrefs.GetInt("ActiveRunID"));
        Assert.True(Cups.QuestUIItems[0].completedOBJ.activeSelf);

        // Won again, later, with better medals: no prize, the better rank is kept.
        DAO.ActiveRunID = 0;
        // Cup 0 is won again with better medals; coins stay at 1100, the already-completed text
        // shows instead of the prize, and WinnedCups keeps the better 0:2.
        DAO.ActiveRunData = "0|2|2|0,1|2|2|0,2|2|2|0";
        DAO.Instance.LOCAL.SaveAll(true);
        Start(4f);
        EnterLockerRoom();
        Assert.Equal(1100, DAO.TotalCoinsCollected);
        Assert.Contains(Run("screen"), l => l.EndsWith("/WS_AlreadyCompletedTXT: " + DAO.Language.GetString("already-completed")));
        Assert.False(Cups.WS_PrizeCoinsAmount.activeSelf);
        Assert.Equal("0:2|", DAO.WinnedCups);
        Assert.False(Cups.QuestUIItems[1].lockedOBJ.activeSelf);
    }

    [Fact]
    public void ALostCupEndsAndLeavesTheListOpen()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
        DAO.TotalCoinsCollected = 100;
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnCupClicked");
        Cups.QuestUIItems[0].OnClick();
        Assert.True(Cups.OngoingOBJ.activeSelf);
        Assert.Equal("City Cup", Cups.Og_CupName.text);

        // TestCupLoose ends the cup with no prize. The active run and its data are cleared, coins
        // and WinnedCups stay unchanged, and cup 1 stays locked.
        Run("send CupsManager TestCupLoose");
        Assert.False(Cups.OngoingOBJ.activeSelf);
        Assert.Equal(-1, PlayerPrefs.GetInt("ActiveRunID"));
        Assert.Equal("", DAO.ActiveRunData);
        Assert.Equal(100, DAO.TotalCoinsCollected);
        Assert.Equal("", DAO.WinnedCups);
        Assert.False(Cups.QuestUIItems[0].inProgressOBJ.activeSelf);
        Assert.False(Cups.QuestUIItems[0].lockedOBJ.activeSelf);
        Assert.True(Cups.QuestUIItems[1].lockedOBJ.activeSelf);
    }
}
