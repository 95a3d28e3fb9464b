/*
 * Checks that game data and localised texts arrive from the data server that the tests serve
 * locally, and that the hidden console's server choice changes the URL the loader requests. It
 * also checks that a missing data set leaves the game on the preloader, and that a language change
 * reloads the data and the texts on screen. The rest covers the settings switches, their
 * persistence across a restart, and how the audio follows those settings, the loaded scene and app
 * pauses. Each test starts the game through the shared `GameTest` helpers and then drives it with
 * console commands through `Run`.
 */
using System;
using System.IO;
using System.Linq;
using DataServerStandIn;
using GamePlayer;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>Jobs 4 to 7: game data, localised texts, the settings screen and audio.</summary>
public class DataTextsSettingsAudioTests : GameTest
{
    [Fact]
    public void GameDataComesFromTheLocalDataServer()
    {
        StartReturningUser();
        // The expected values come straight from the JSON file the local server serves, so the
        // test follows whatever that file holds instead of fixed numbers.
        JSONNode cups = JSON.Parse(File.ReadAllText(Path.Combine(Tables.DataDirectory(), "cups.json")));
        Assert.Equal(cups.Count, DAO.Cups.Count);
        Assert.Equal(cups[0]["name"].Value, DAO.Cups[0]["name"].Value);
        Assert.Equal("Play", DAO.Language.GetString("play"));
        // Both the first cup and the tutorial need a non-empty `run` list, or there would be
        // nothing to play.
        Assert.True(DAO.getCupRunByIndex(0)["run"].Count > 0);
        Assert.True(DAO.TutorialRun["run"].Count > 0);
    }

    [Fact]
    public void TheConsolesStagingAndLiveChoiceReachesTheUrl()
    {
        // The variable is set before the game starts, because the staging and live buttons only
        // respond in a debug build.
        Environment.SetEnvironmentVariable("DEBUG_BUILD", "1");
        StartReturningUser();
        // Turning the local server off makes the loader build the remote staging or live URL,
        // which is what the assertions look for.
        AppSettings._.LOAD_DATA_FROM_LOCAL_SERVER = false;
        Run("send cr_handler OnStaginClicked", "wait 1");
        Assert.Contains("Loading https://staging.example/data/get.php?data=settings&cc=", Output.ToString());
        Assert.True(DAO.IsInDebugMode);
        Run("send cr_handler OnLiveClicked", "wait 1");
        Assert.Contains("Loading https://data.example/data/get.php?data=settings&cc=", Output.ToString());
        Assert.False(DAO.IsInDebugMode);
        // Neither is reachable here: the load stops on its error path and the old data stays.
        Assert.Contains("DAO | Data set 'settings' failed to load", Output.ToString());
        // Even after the failed loads, the strings loaded at start still answer, which shows that
        // a failed load does not replace earlier data.
        Assert.Equal("Play", DAO.Language.GetString("play"));
    }

    [Fact]
    public void AMissingDataSetStopsTheLoadAndTheGameStaysOnThePreloader()
    {
        // The data directory is built from every JSON file except `cups.json`, so exactly one data
        // set returns 404.
        string dir = Path.Combine(SaveDir, "data");
        Directory.CreateDirectory(dir);
        foreach (string f in Directory.GetFiles(Tables.DataDirectory(), "*.json").Where(f => !f.EndsWith("cups.json")))
            File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        try
        {
            DataServer.Start(dir);
            // The game reaches the data server through this proxy variable, so it has to be set
            // again each time the server restarts on another directory.
            Environment.SetEnvironmentVariable("http_proxy", DataServer.ProxyUrl);
            Start(4f);
            Assert.Contains("DAO | Data set 'cups' failed to load: 404", Output.ToString());
            Assert.Null(DAO.Settings);
            Assert.Equal("Preloader", Application.loadedLevelName);
        }
        finally
        {
            // The server is restored to the full data directory even when an assertion fails, so
            // that later tests in the run load complete data.
            DataServer.Start(Tables.DataDirectory());
            Environment.SetEnvironmentVariable("http_proxy", DataServer.ProxyUrl);
        }
    }

    [Fact]
    public void EachScreensTextsComeFromTheLanguageTable()
    {
        StartReturningUser();
        // `screen` lists each visible text as a path, a colon and the text, so the line endings
        // are matched against the strings in the language table.
        Assert.Contains(Run("screen"), l => l.EndsWith("/Play: Play"));
        Run("send CrossSceneUIHandler showStore COINS", "wait 0.5");
        Assert.Contains(Run("screen"), l => l.Contains("Store/") && l.EndsWith(": " + DAO.Language.GetString("best-value")));
        Run("send CrossSceneUIHandler hideStore", "wait 0.5", "send MainMenu_Actions OnPlayClicked", "wait 4");
        Assert.Equal("LockerRoom", Application.loadedLevelName);
        // After the wait the locker room has loaded, and its recruit label has to show the English
        // text from the table as well.
        Assert.Contains(Run("screen"), l => l.EndsWith("RecruitPlayerTXT: Recruit player"));
    }

    [Fact]
    public void ChangingTheLanguageReloadsTheDataBehindTheTransition()
    {
        StartReturningUser();
        // Index 1 of the dropdown is the option that the assertions below expect to switch the
        // game to Spanish.
        Find<languageDropDown>().dD.value = 1;
        Run("send languageDropDown OnLanguageChange");
        // The transition overlay is up as soon as the change is sent, so the reload happens behind
        // it.
        Assert.True(SceneTransitionContainer.Instance.transitionObject.activeSelf);
        Run("wait 5");
        Assert.Equal("Spanish", DAO.AppLanguage);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains(Run("screen"), l => l.EndsWith("/Play: Jugar"));
        // Choosing the language already shown reloads nothing.
        Output.GetStringBuilder().Clear();
        Run("send languageDropDown OnLanguageChange", "wait 2");
        Assert.DoesNotContain("Loading bar", Output.ToString());
    }

    [Fact]
    public void TheOngoingCupTakesTheNewLanguage()
    {
        StartReturningUser();
        // This builds a save with one owned player and a cup in progress, saves it and restarts,
        // so the cup is read back from storage under the old language.
        DAO.PurchasedPlayers = "0|";
        DAO.ActiveRunID = 0;
        DAO.ActiveRunData = "0|2|2|0,1|0|0|0,2|0|0|0";
        DAO.Instance.LOCAL.SaveAll(true);
        Start(4f);
        Run("pick LanguageDropDown 1", "send languageDropDown OnLanguageChange", "wait 5");
        EnterLockerRoom();
        // The cup name must be the Spanish one, so the ongoing cup's text was looked up again
        // after the language switch.
        Assert.Equal("Copa Ciudad", CupsManager.Instance.Og_CupName.text);
    }

    [Fact]
    public void SettingsSwitchesMoveTheirHandlesAndAreSavedWhenTheScreenCloses()
    {
        StartReturningUser();
        SettingsSrn_Actions settings = SettingsSrn_Actions.Instance;
        float musicX = settings.musicHandle.anchoredPosition.x;
        Run("send SettingsSrn_Actions SettingsScrnToggle True", "send SettingsSrn_Actions MusicToggle",
            "send SettingsSrn_Actions NotificationsToggle", "wait 1");
        Assert.False(DAO.IsMusicEnabled);
        Assert.False(DAO.IsNotificationsEnabled);
        Assert.True(DAO.IsSFXEnabled);
        // Turning music off moves its handle 75 units to the left; the 1 is the number of decimal
        // places compared.
        Assert.Equal(musicX - 75f, settings.musicHandle.anchoredPosition.x, 1);
        // Closing the settings screen is what saves the switches, so this step comes before the
        // restart.
        Run("send SettingsSrn_Actions SettingsScrnToggle False");

        Start(4f);
        Assert.False(DAO.IsMusicEnabled);
        Assert.False(DAO.IsNotificationsEnabled);
        // After the restart the handle starts in its off position, and the disabled-slider image
        // is white, which shows the saved state was applied to the screen.
        Assert.Equal(musicX - 75f, SettingsSrn_Actions.Instance.musicHandle.anchoredPosition.x, 1);
        Assert.Equal(Color.white, SettingsSrn_Actions.Instance.musicSliderDisabled.color);
    }

    [Fact]
    public void TheFacebookButtonGivesWayToInviteOnceLoggedIn()
    {
        StartReturningUser();
        Run("send FBModule Login", "wait 0.5");
        SettingsSrn_Actions settings = SettingsSrn_Actions.Instance;
        Assert.False(settings.FBBtn.activeSelf);
        // Once logged in, the settings screen hides the login button and shows the invite button
        // in its place.
        Assert.True(settings.InviteBtn.activeSelf);
    }

    [Fact]
    public void EffectsAndMusicFollowTheSettingsAndTheScene()
    {
        StartReturningUser();
        AudioManager audio = AudioManager.Instance;
        Assert.True(audio.MUS_Menu.isPlaying);
        DAO.IsSFXEnabled = false;
        // With effects turned off, the jump sound is not started at all.
        audio.OnJump();
        Assert.False(audio.SFX_Jump.isPlaying);
        DAO.IsSFXEnabled = true;
        audio.OnJump();
        Assert.True(audio.SFX_Jump.isPlaying);

        Run("send SettingsSrn_Actions MusicToggle", "wait 0.5");
        // Music off fades out instead of stopping at once: half a second in, the menu music is
        // still playing at a middle volume.
        Assert.True(audio.MUS_Menu.isPlaying);
        Assert.InRange(audio.MUS_Menu.volume, 0.3f, 0.7f);
        Run("wait 1");
        // About 1.5 seconds after the toggle, the fade has ended and the track has stopped.
        Assert.False(audio.MUS_Menu.isPlaying);
        Run("send SettingsSrn_Actions MusicToggle", "wait 1.5");
        Assert.True(audio.MUS_Menu.isPlaying);
        // Turning music back on brings the menu track back to full volume 1.
        Assert.Equal(1f, audio.MUS_Menu.volume);

        Run("send MainMenu_Actions OnPlayClicked", "wait 4");
        Assert.True(audio.MUS_Bench.isPlaying);
        Run("send AudioManager OnApplicationPause True");
        // Pausing the app stops the music, and resuming starts both the menu and the bench tracks
        // again.
        Assert.False(audio.MUS_Menu.isPlaying);
        Run("send AudioManager OnApplicationPause False");
        Assert.True(audio.MUS_Menu.isPlaying);
        Assert.True(audio.MUS_Bench.isPlaying);
    }
}
