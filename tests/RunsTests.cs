using System;
using System.IO;
using System.Linq;
using GamePlayer;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The runs as the host reaches and drives them: the flow into each run, keys, button clicks, and
/// the contacts that the engine's physics would make between the runner and the road.
/// </summary>
public abstract class RunTest : GameTest
{
    protected static PlayerController Runner { get { return PlayerController.instance; } }
    protected static global::Run Track { get { return global::Run.Instance; } }
    protected static CupRunController Screens { get { return CupRunController.Instance; } }

    /// <summary>A returning player whose team is player 0.</summary>
    protected void NewTeam()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|";
    }

    /// <summary>The locker room, the first cup, and its first run's row, as their clicks do.</summary>
    protected void EnterCupRun()
    {
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnCupClicked");
        CupsManager.Instance.QuestUIItems[0].OnClick();
        Engine.Call(RunsScrn_Actions.Instance.RunsContainer.GetChild(0).GetComponent<RunUIElement>(), "OnClick");
        Run("wait 4");
    }

    /// <summary>A new player recruits the free player, as the tutorial asks, and goes to the tutorial run.</summary>
    protected void EnterTutorialRun()
    {
        Start(4f);
        Run("send Bench StartBackToPlus", "wait 3", "send Bench OnPlayerBuyClickedFromPreview", "wait 4",
            "send LockerRoom_Actions OnGoClicked", "wait 4");
    }

    static Collider Body { get { return Runner.GetComponent<Collider>() ?? Runner.gameObject.AddComponent<BoxCollider>(); } }

    /// <summary>The runner meets a thing: its trigger and its body.</summary>
    protected static void Meet(Component thing)
    {
        Engine.Call(thing, "OnTriggerEnter", Body);
        Engine.Call(thing, "OnCollisionEnter", new Collision { collider = Body });
        Engine.Step();
    }

    /// <summary>The runner's own side of a contact with an object.</summary>
    protected static void Feel(GameObject thing)
    {
        Engine.Call(Runner, "OnTriggerEnter", thing.GetComponent<Collider>() ?? thing.AddComponent<BoxCollider>());
    }

    /// <summary>The first T of a placed section of the run.</summary>
    protected static T In<T>(int section) where T : Component
    {
        return Track.sections[section].ObjectOnScene.GetComponentsInChildren<T>(true)[0];
    }

    /// <summary>The runner passes the entry triggers of the sections from first to last.</summary>
    protected static void Pass(int first, int last)
    {
        for (int i = first; i <= last; i++) Meet(In<WorldSectionTrigger>(i));
    }

    /// <summary>The game's cup runs with the first run's goal (collect coins) replaced.</summary>
    protected static void FirstRunGoal(string goal)
    {
        DAO.CupRuns = JSON.Parse(File.ReadAllText(Path.Combine(Tables.DataDirectory(), "cup_runs.json")).Replace("collect_coins", goal));
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }
}

/// <summary>Jobs 16 to 18: the cup run, the practice run and the tutorial run.</summary>
public class RunsTests : RunTest
{
    [Fact]
    public void ACupRunWalkedToItsFinishEndsWithTheMedalsOfItsGoal()
    {
        NewTeam();
        EnterCupRun();
        Run("send CupRunController StartRun");
        for (int i = 0; i < 150; i++) Run("touch Coin Player");
        // Each touch passes the next section's trigger, to the pre-end and the finish line.
        for (int i = 0; i < 8; i++) Run("touch WorldSectionTrigger Player");
        EndPazzle puzzle = In<EndPazzle>(9);
        Run("touch EndPazzle Player");
        Assert.False(puzzle.puzzleObject.activeSelf);
        Run("touch WorldSectionTrigger Player", "wait 3.2");
        Assert.True(Screens.goldMedal.activeSelf);
        Assert.True(Screens.puzzlePiece.activeSelf);
        Assert.Equal("+100", Screens.rewardCoinsTxt.text);
        Assert.Equal(250, DAO.TotalCoinsCollected);
        Assert.Equal(1, DAO.TotalGoldMedals);
        Assert.StartsWith("0|2|2|0,", DAO.ActiveRunData);
        Assert.Contains("Result=Completed Gold", Output.ToString());
    }

    [Fact]
    public void ACupRunPlacesItsSectionsAheadAndTheKeysMoveTheRunner()
    {
        NewTeam();
        EnterCupRun();
        Assert.Equal(RunGoal.GoalType.COLLECT_COINS, Track.runGoal.goal);
        Assert.Equal("g3 g3 g5 g3 gt3 g3u s3en s3ex preend end", string.Join(" ", Track.sections.Select(s => s.id)));
        // Five sections stand ahead of the first, each 30 on, filled from the data (tenths of a meter).
        Assert.Equal(new[] { 0f, 30f, 60f, 90f, 120f, 150f }, Track.sections.Take(6).Select(s => s.ObjectOnScene.transform.position.z));
        Assert.Null(Track.sections[6].ObjectOnScene);
        Assert.Equal(36, Track.sections[0].ObjectOnScene.GetComponentsInChildren<Coin>().Length);
        Near(new Vector3(0f, 0.5f, 4f), In<Coin>(0).transform.position);

        // The first section has three lanes: one step left is its last.
        Run("send CupRunController StartRun", "key LeftArrow", "key LeftArrow", "key UpArrow", "wait 0.2");
        Assert.True(Runner.transform.position.y > 1f);
        Run("wait 0.8", "key DownArrow");
        Assert.Equal(0f, Runner.transform.position.y);
        Assert.Equal(-2f, Runner.playerBody.localPosition.x, 3);
        Assert.True(Runner.sliding);
        // The sections behind go as the runner passes on.
        Pass(1, 2);
        Assert.Null(Track.sections[0].ObjectOnScene);
    }

    [Fact]
    public void PickUpsGiveTheirPowersForTheirTime()
    {
        NewTeam();
        // Magnetic at its top level: the data's magnet is always there, and pulls for twice as long.
        DAO.SetPlayerData(0, "30|0|0|" + DateTime.Now.Ticks + "|1|0|0|MAGNETIC|3|NONE|0|NONE|0|0");
        EnterCupRun();
        Run("send CupRunController StartRun");
        Meet(In<X2Coins>(0));
        Meet(In<Coin>(0));
        Assert.Equal(2, Track.runGoal.coinsCollected);
        Meet(In<EnergyDrink>(0));
        TrashCanBig can = In<TrashCanBig>(0);
        Meet(can);
        Assert.False(can.gameObject.activeSelf);
        Meet(In<Whistle>(0));
        Assert.Equal(4, Runner.HitsRemain);
        Meet(In<SpeedBooster>(0));
        float z = Runner.transform.position.z;
        Run("wait 1");
        Assert.Equal(12f * 1.6f, Runner.transform.position.z - z, 2);
        Meet(In<Magnet>(2));
        Coin pulled = In<Coin>(1);
        Vector3 from = pulled.transform.position;
        Engine.Call(pulled, "OnTriggerEnter", Runner.nearField.AddComponent<BoxCollider>());
        Run("wait 0.2");
        Assert.NotEqual(from, pulled.transform.position);

        // Their times over, coins pay one, an obstacle costs a whistle, the pull and the boost stop.
        Run("wait 30", "touch Coin Player");
        Assert.Equal(3, Track.runGoal.coinsCollected);
        Meet(In<Obstacle>(1));
        Assert.Equal(3, Runner.HitsRemain);
        Assert.False(Runner.nearField.activeSelf);
        z = Runner.transform.position.z;
        Run("wait 1");
        Assert.Equal(12f, Runner.transform.position.z - z, 2);
    }

    [Fact]
    public void ThePowerUpButtonsSpendWhatThePlayerOwnsUntilTheRunEnds()
    {
        NewTeam();
        DAO.TotalMagnetsCollected = 2;
        DAO.TotalX2CoinsCollected = 1;
        EnterCupRun();
        RunManager power = RunManager.instance;
        // Only owned power-ups show, packed from the first slot.
        Assert.False(power.godModeBtn.gameObject.activeSelf);
        Assert.Same(power.powerUpBtnPos1, power.magnetsBtn.transform.parent);
        Assert.Same(power.powerUpBtnPos2, power.x2CoinsBtn.transform.parent);
        Assert.Equal("2", power.magnetsBtnValueTxt.text);

        Run("send CupRunController StartRun", "send RunManager ActivateMagnet", "send RunManager ActivateX2Coins");
        Assert.Equal(1, DAO.TotalMagnetsCollected);
        Assert.Equal(0, DAO.TotalX2CoinsCollected);
        Assert.True(power.magnetsBtn.GetComponent<Outline>().enabled);
        Assert.False(power.magnetsBtn.enabled);
        Assert.True(Runner.nearField.activeSelf);
        Meet(In<Coin>(0));
        Assert.Equal(2, Track.runGoal.coinsCollected);
        Run("wait 20");
        Assert.True(power.magnetsBtn.enabled);
        Assert.False(power.magnetsBtn.GetComponent<Outline>().enabled);
        Assert.Equal("1", power.magnetsBtnValueTxt.text);
        Assert.False(power.x2CoinsBtn.gameObject.activeSelf);
        // Past the pre-end line no power-up starts.
        Pass(1, 8);
        Run("send RunManager ActivateMagnet");
        Assert.Equal(1, DAO.TotalMagnetsCollected);
    }

    [Fact]
    public void HitsCostWhistlesSaveMeRevivesAndASecondLossGivesTheEasyRun()
    {
        NewTeam();
        DAO.TotalCoinsCollected = 200;
        // The cup's first run, lost once before.
        DAO.ActiveRunID = 0;
        DAO.ActiveRunData = "0|1|0|1,1|0|0|0,2|0|0|0";
        EnterCupRun();
        Run("send CupRunController StartRun");
        Meet(In<TrashCanBig>(0));
        Meet(In<TrafficLight1>(0));
        Assert.Equal(1, Runner.HitsRemain);
        Meet(In<Obstacle>(1));
        Assert.True(Screens.saveMeScreen.activeSelf);
        Assert.False(Track.running);

        // For its cost the run goes on with its whistles and a short god mode that is no adrenaline.
        Run("send CupRunController SaveMe");
        Assert.Equal(0, DAO.TotalCoinsCollected);
        Assert.Equal(3, Runner.HitsRemain);
        Assert.True(Runner.god);
        Assert.True(Track.running);
        Assert.False(Track.runGoal.AdrenalineUsed);
        Run("wait 5");
        Assert.False(Runner.god);

        // Down again, and the offer runs out: the run is lost, its second loss.
        Meet(In<Obstacle>(2));
        Meet(In<CollectableBox>(2));
        Meet(In<BallsStack>(2));
        Assert.True(Screens.saveMeScreen.activeSelf);
        Run("wait 6");
        Assert.True(Screens.failedMedal.activeSelf);
        Assert.True(Screens.retryBtn.activeSelf);
        Assert.Equal("+0", Screens.rewardCoinsTxt.text);
        Assert.Equal(0, DAO.TotalCoinsCollected);
        Assert.Equal(1, DAO.TotalFailedRuns);
        Assert.StartsWith("0|1|0|2,", DAO.ActiveRunData);
        Run("send UIUpdater_cupRun RestartScene", "wait 4");
        Assert.Equal(12, Track.sections[0].ObjectOnScene.GetComponentsInChildren<Coin>().Length);
    }

    [Fact]
    public void TheHudFollowsTheGoalTheWhistlesAndATrafficLight()
    {
        NewTeam();
        DAO.TotalMagnetsCollected = 3;
        EnterCupRun();
        UIUpdater_cupRun hud = UIUpdater_cupRun.instance;
        Run("send CupRunController StartRun", "wait 0.3");
        Assert.Equal("E E E ", hud.Whistles.text);
        Assert.Equal("3", hud.totalMagnetsTXT.text);
        Assert.Equal("0/150", hud.pBCounterValue.text);
        for (int i = 0; i < 100; i++) Run("touch Coin Player");
        Meet(In<TrafficLight1>(0));
        Run("wait 0.3");
        Assert.Equal("100/150", hud.pBCounterValue.text);
        Assert.Equal("Rank B achieved!", hud.AnimatedText.text);
        Assert.True(Screens.silverFeedback.activeSelf);
        // The silver bar stops at its mark: 100 of the 150 coins of the 930 wide bar.
        Assert.Equal(620f, hud.PB_Bar_Silver.sizeDelta.x, 1);
        Assert.Equal("E E ", hud.Whistles.text);
        Assert.True(Screens.redFrame.activeSelf);
        Run("wait 3");
        Assert.False(Screens.redFrame.activeSelf);
        Assert.False(Screens.silverFeedback.activeSelf);
    }

    [Fact]
    public void TheHudsBarsShrinkEachFromItsOwnWidthAndPastTheGoldTimeSilverStopsAtTheGoldMark()
    {
        NewTeam();
        // The first hit of a don't-get-hit run takes both bars away, silver from its half.
        FirstRunGoal("dont_get_hit");
        EnterCupRun();
        UIUpdater_cupRun hud = UIUpdater_cupRun.instance;
        Run("send CupRunController StartRun");
        Meet(In<TrashCanBig>(0));
        float widest = 0f;
        for (int i = 0; i < 30; i++)
        {
            Engine.Step();
            widest = Mathf.Max(widest, hud.PB_Bar_Silver.sizeDelta.x);
        }
        Assert.InRange(widest, 110f, 465f);
        Assert.InRange(hud.PB_Bar_Silver.sizeDelta.x, 110f, 130f);

        // A time run's silver bar ends at the gold mark, where losing gold leaves it.
        FirstRunGoal("less_than_x_sec");
        Run("send CupRunController GoToLockerRoom", "wait 4");
        EnterCupRun();
        hud = UIUpdater_cupRun.instance;
        Run("send CupRunController StartRun", "wait 71");
        Assert.Equal(hud.PB_GoldenLine.anchoredPosition.x, hud.PB_Bar_Silver.sizeDelta.x, 1);
    }

    [Fact]
    public void AKickedBallBreaksACargoBoxAndAWonRunHidesItsPuzzle()
    {
        NewTeam();
        DAO.ActiveRunID = 0;
        DAO.ActiveRunData = "0|2|1|0,1|0|0|0,2|0|0|0";
        EnterCupRun();
        // Sliding into the stack catches a ball; space kicks it.
        Run("send CupRunController StartRun", "key DownArrow");
        Meet(In<BallsStack>(2));
        Run("key Space");
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        CollectableBox box = In<CollectableBox>(2);
        Engine.Call(box, "OnTriggerEnter", ball.AddComponent<BoxCollider>());
        Run("wait 1.6");
        Assert.Equal(1, Track.runGoal.targetsDown);
        Assert.True(box.collectable.activeSelf);
        Assert.False(box.target.activeSelf);
        Assert.True(ball == null);
        Assert.Equal(3, Runner.HitsRemain);

        Pass(1, 4);
        EndPazzle puzzle = In<EndPazzle>(9);
        Assert.False(puzzle.puzzleObject.activeSelf);
        Assert.False(puzzle.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void APracticeRunLevelsUpOnItsDistanceAndItsGameOverKeepsTheBest()
    {
        NewTeam();
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnPracticeClicked", "wait 4", "send PracticeRunController StartRun", "wait 45");
        Assert.Equal(2, Runner.data.level);
        // Down, and Save Me declined: the run is over and its distance is the best.
        for (int i = 0; i < 3; i++) Run("touch Obstacle Player");
        Assert.True(PracticeRunController.Instance.saveMeScreen.activeSelf);
        Run("send PracticeRunController SaveMeDeclined");
        int meters = RunManager.totalMeters;
        Assert.True(UIUpdater_PracticeRun.Instance.LS_RetryBtn.activeSelf);
        Assert.Equal(meters + "m", UIUpdater_PracticeRun.Instance.LS_BestScoreMeters.text);
        Assert.Equal(meters, DAO.BestPracticeScore);
    }

    [Fact]
    public void APracticeRunsPopupsShowTheLevelUpAndTheBestAndARetryGoesOnWithoutEnd()
    {
        NewTeam();
        // 20 meters short of level 2, and a best of 30 meters.
        DAO.SetPlayerData(0, "30|0|0|" + DateTime.Now.Ticks + "|1|480|0|NONE|0|NONE|0|NONE|0|0");
        DAO.BestPracticeScore = 30;
        DAO.PlayPracticePopup = 1;
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnPracticeClicked", "wait 4");
        PracticeRunController practice = PracticeRunController.Instance;
        UIUpdater_PracticeRun hud = UIUpdater_PracticeRun.Instance;
        Assert.Equal("Meters to next level: 20", hud.PB_Text.text);
        Run("send PracticeRunController StartRun", "wait 3");
        Assert.Equal("32", practice.levelUpMaxFitnessTxt.text);
        Assert.True(practice.highScorePopup.activeSelf);
        Run("wait 1");
        Assert.Equal("LevelUpIcons", practice.levelUpIconsAnimator.state);
        Run("send PracticeRunController PauseRun");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hud.PS_ContinueBtn.activeSelf);
        // Down, and the Save Me offer runs out: the run is over, its record keeps its level and distance.
        Run("send PracticeRunController KeepRunning", "touch Obstacle Player", "touch Obstacle Player", "touch Obstacle Player", "wait 6");
        Assert.True(hud.LS_RetryBtn.activeSelf);
        int meters = RunManager.totalMeters;
        Assert.EndsWith("|2|" + (meters - 20) + "|0|MAGNETIC|1|NONE|0|NONE|0|" + meters, DAO.GetPlayerData(0));

        // Retried, the track goes on past every run's sections: five ahead, none an end.
        Run("send UIUpdater_PracticeRun RestartScene", "wait 4", "send PracticeRunController StartRun");
        for (int i = 0; i < 12; i++) Run("touch WorldSectionTrigger Player");
        WorldSection[] sections = UnityEngine.Object.FindObjectsOfType<WorldSection>();
        Assert.Equal(6, sections.Length);
        Assert.Equal(17 * 30f, sections.Max(s => s.transform.position.z));
        Assert.DoesNotContain(sections, s => s.currentSectionType == WorldSection.SectionType.GEND);
    }

    [Fact]
    public void APracticeRunAddsItsRunningTimeButNotItsPauseToThePracticeTime()
    {
        NewTeam();
        EnterLockerRoom();
        Run("send LockerRoom_Actions OnPracticeClicked", "wait 4", "send PracticeRunController StartRun", "wait 45",
            "send PracticeRunController PauseRun", "wait 100", "send PracticeRunController GoToLockerRoom", "wait 4",
            "send LockerRoom_Actions OnHomeClicked", "wait 4", "send StatsController StatsScrnAnimTogge true", "send StatsController MyStatsClicked");
        Assert.Equal("1 m", StatsController.Instance.totalPractiseText.text);
    }

    [Fact]
    public void TheTutorialRunHoldsAtItsPointsAndEndsWithItsBonus()
    {
        EnterTutorialRun();
        Assert.Equal(RunGoal.GoalType.TUTORIAL, Track.runGoal.goal);
        Assert.Equal(8, Track.sections.Count);
        Tutorial tutorial = Tutorial.Instance;
        Run("send CupRunController StartRun");
        Meet(In<TutorialPoint>(0));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("tut_swipe_right", tutorial.tutAnimator.state);
        // Only the gesture shown lets the run go on, and it is carried out.
        Run("key LeftArrow");
        Assert.Equal(0f, Time.timeScale);
        Run("key RightArrow", "wait 0.3");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(tutorial.tutAnimator.gameObject.activeSelf);
        Assert.Equal(2f, Runner.playerBody.localPosition.x, 3);

        for (int i = 0; i < 7; i++) Run("touch WorldSectionTrigger Player");
        Run("wait 1.2");
        Assert.True(tutorial.finishMessage1.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialRunCompleted"));
        Run("send Tutorial CollectBonus");
        Assert.Equal(2, DAO.TotalCoinsCollected);
        Assert.True(tutorial.finishMessage2.activeSelf);
        Run("send Tutorial GoToLockerRoom", "wait 4");
        Assert.Equal("LockerRoom", Application.loadedLevelName);
    }

    [Fact]
    public void AFailedTutorialIsRetriedWithoutItsPointsOrSkipped()
    {
        EnterTutorialRun();
        Run("send CupRunController StartRun");
        for (int i = 0; i < 3; i++) Meet(In<Obstacle>(i));
        Assert.True(Screens.failedScreen.activeSelf);
        Assert.True(GM_Input._.CupRunLooseWon);
        Run("send Tutorial RetryTutorial", "wait 4");
        Assert.True(Tutorial.Instance.tutRetryed);
        Assert.False(In<TutorialPoint>(0).gameObject.activeSelf);
        Run("send CupRunController StartRun");
        Meet(In<TutorialPoint>(1));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, DAO.TutorialRunCompleted);
        Run("send CupRunController PauseRun", "send Tutorial SkipTutorial", "wait 4");
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialRunCompleted"));
        Assert.Equal("LockerRoom", Application.loadedLevelName);
    }
}
