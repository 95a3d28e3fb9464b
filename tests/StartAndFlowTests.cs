/*
 * Checks the launch sequence, scene switching, pause handling and saved progress by driving the
 * game through the GameTest host. Start(4f) plays a first launch, and StartReturningUser opens as
 * a player who has played before. Restarts inside a test check what was saved between launches.
 * Scene changes pass through SceneTransitionContainer, which locks input until the transition
 * object hides.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Scripts.GameplayScripts;
using GamePlayer;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 3: the start, the scene flow and saved progress.</summary>
public class StartAndFlowTests : GameTest
{
    [Fact]
    public void StartFillsTheBarLoadsTheContainerAndOpensTheFirstSceneBehindTheTransition()
    {
        Start(4f);
        // Takes the phase name after the colon of each loading bar log line, trimming stars,
        // spaces and carriage returns. For example, "******Loading bar phase: end******" gives
        // "end".
        string[] phases = Output.ToString().Split('\n').Where(l => l.StartsWith("******Loading bar phase:"))
            .Select(l => l.Split(':')[1].Trim('*', ' ', '\r')).ToArray();
        Assert.Equal("Start", phases.First());
        Assert.Equal("ManagersLoaded", phases[1]);
        Assert.Equal("end", phases.Last());
        Assert.Equal("Marc Andre Ter Stegen...", Preloader.Instance.debugText.text);
        // A full bar is 1000 wide, compared to two decimal places.
        Assert.Equal(1000f, Preloader.Instance.fillBar.sizeDelta.x, 2);
        Assert.Null(GameObject.Find("Splash"));
        // Exactly one GameManager and one DAO exist after the start, so no duplicate survived the
        // scene loads.
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<DAO>());
        // A new player opens in the locker room, with the tutorial run preselected.
        Assert.Equal("LockerRoom", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.TUTORIAL_RUN, GameManager.PreselectedGameState);
        Assert.False(SceneTransitionContainer.Instance.transitionObject.activeSelf);
        // The transition has finished, so it is hidden and input is unlocked.
        Assert.False(GM_Input._.Lock);
    }

    [Fact]
    public void LoadingTheFirstSceneAgainKeepsThePrefabManagerWithItsChosenPlayer()
    {
        Start(4f);
        // Buying a player from the bench preview gives PrefabManager a chosen player.
        Run("send Bench StartBackToPlus", "wait 3", "send Bench OnPlayerBuyClickedFromPreview", "wait 4");
        PlayerStructure chosen = PrefabManager.instanse.chosenPlayer;
        Assert.NotNull(chosen);
        // Reloading scene 0 must neither create a second PrefabManager nor replace the chosen
        // player object.
        Run("load 0", "wait 5");
        Assert.Single(Object.FindObjectsOfType<PrefabManager>());
        Assert.Same(chosen, PrefabManager.instanse.chosenPlayer);
    }

    [Fact]
    public void AReturningPlayerOpensOnTheMainMenu()
    {
        StartReturningUser();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.MAIN_MENU, GameManager.curentGameState);
    }

    [Fact]
    public void SwitchStateGoesThroughTheTransitionAndLandsInTheScene()
    {
        Start(4f);
        Run("send LockerRoom_Actions OnHomeClicked");
        SceneTransitionContainer transition = SceneTransitionContainer.Instance;
        Assert.True(transition.transitionObject.activeSelf);
        // One of the language table's tips.
        JsonElement tips = JsonDocument.Parse(File.ReadAllText(Path.Combine(Tables.DataDirectory(), "language.json"))).RootElement.GetProperty("tips");
        // The tip shown must be one of the tips array in language.json.
        Assert.Contains(transition.PreloaderTips.text, tips.EnumerateArray().Select(t => t.GetString()));
        Assert.True(GM_Input._.Lock);
        // The scene is held until the show clip ends.
        Run("wait 0.3");
        // At 0.3 s the scene still has not changed. By 0.6 s the scene has loaded and the state
        // has switched.
        Assert.Equal("LockerRoom", Application.loadedLevelName);
        Run("wait 0.3");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(GameManager.GameState.MAIN_MENU, GameManager.curentGameState);
        // After 1.5 s more, the transition hides and input unlocks.
        Run("wait 1.5");
        Assert.False(transition.transitionObject.activeSelf);
        Assert.False(GM_Input._.Lock);
    }

    [Fact]
    public void PauseHoldsOnlyRunsAndATutorialPointOutlastsAPopup()
    {
        Start(4f);
        Run("send CrossSceneUIHandler showStore COINS");
        // An open store does not pause the game outside a run.
        Assert.Equal(1f, Time.timeScale);
        // A new player's tutorial run: the pause screen holds it, a tutorial point outlasts the screen.
        Run("send CrossSceneUIHandler hideStore", "wait 1", "send Bench StartBackToPlus", "wait 3", "send Bench OnPlayerBuyClickedFromPreview",
            "wait 4", "send LockerRoom_Actions OnGoClicked", "wait 4", "send CupRunController PauseRun");
        Assert.Equal(0f, Time.timeScale);
        Run("send CupRunController KeepRunning");
        Assert.Equal(1f, Time.timeScale);
        Run("send CupRunController StartRun", "touch TutorialPoint Player", "send CupRunController PauseRun", "send CupRunController KeepRunning");
        // After the tutorial point was touched, KeepRunning closes the pause screen, but time
        // stays stopped.
        Assert.Equal(0f, Time.timeScale);
        // The arrow key answers the tutorial point and resumes time.
        Run("key RightArrow", "wait 0.3");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SavedProgressOutlastsARestart()
    {
        // A returning player: a new one's bench is emptied for the tutorial.
        StartReturningUser();
        DAO.TotalCoinsCollected = 1234;
        DAO.PurchasedPlayers = "3|";
        // In this record, field 3, counting from 0, is the recovery time. The reload rewrites it,
        // which is why the regex below accepts any digits there.
        DAO.SetPlayerData(3, "50|0|0|0|2|100|3|JUMPER|1|NONE|0|NONE|0|420");
        DAO.IsMusicEnabled = false;
        DAO.AppLanguage = "Spanish";
        DAO.Instance.LOCAL.SaveAll(true);
        // The launch count is read before the restart so the restart can be checked to add exactly
        // one.
        int launches = DAO.AppLaunchCount;

        Start(4f);
        Assert.Equal(1234, DAO.TotalCoinsCollected);
        Assert.Equal(new[] { "3" }, DAO.PurchasedPlayerIds());
        // The clock brings the record's recovery time up to date as the data loads.
        Assert.Matches(@"^50\|0\|0\|\d+\|2\|100\|3\|JUMPER\|1\|NONE\|0\|NONE\|0\|420$", DAO.GetPlayerData(3));
        Assert.False(DAO.IsMusicEnabled);
        Assert.Equal("Spanish", DAO.AppLanguage);
        Assert.Equal(launches + 1, DAO.AppLaunchCount);
    }

    [Fact]
    public void TheMinuteClockCountsPlayTimeRecoversFitnessAndPaysThePerkBonus()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "7|";
        // A manager tired ten minutes ago, whose perk bonus is due.
        DAO.SetPlayerData(7, "10|0|0|" + System.DateTime.Now.AddMinutes(-10).Ticks + "|1|0|7|MANAGER|1|NONE|0|NONE|0|0");
        DAO.PerksBonusTime = System.DateTime.Now.Ticks.ToString();
        // One minute of play takes the count from 29 to 30, which makes UserData report ENGAGED_B.
        DAO.PlayTimeInMinutes = 29;
        DAO.TotalCoinsCollected = 0;
        Run("wait 60");
        Assert.Equal(30, DAO.PlayTimeInMinutes);
        Assert.Equal(UserData.UserType.ENGAGED_B, UserData.Instance.userType);
        Assert.StartsWith("15|", DAO.GetPlayerData(7));
        // The bonus time is due now and coins start at 0, so the 100 coins all come from the
        // manager's perk bonus.
        Assert.Equal(100, DAO.TotalCoinsCollected);
    }

    [Fact]
    public void ValuesSetWithoutSaveAllAreWrittenWhenTheGameQuits()
    {
        Start(4f);
        DAO.TotalCoinsCollected = 77;
        // A restart quits the game first.
        Start(4f);
        // The value was never saved with SaveAll, so it survives only because quitting wrote it.
        Assert.Equal(77, DAO.TotalCoinsCollected);
    }
}
