/*
 * Checks the main menu's gift-card scratch screen, the stats screen with its share picture, and
 * the hidden console. The scratch test moves a held mouse over the pad in a grid until the claim
 * screen opens, then checks that claiming pays the prize into one of four item totals. The share
 * test reads the picture file written to the save directory and the Android calls that were
 * recorded. The console tests check the tap timing that closes the console or shows the credits,
 * and that a debug build shows server buttons instead.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>Job 13: the main menu's gift cards, stats and share, and the hidden console.</summary>
public class MenusTests : GameTest
{
    [Fact]
    public void ScratchingAGiftCardRevealsItsPrizeAndClaimingPaysIt()
    {
        StartReturningUser();
        DAO.TotalGiftCardsCollected = 2;
        // Closing the ad first clears the way for the card screen to open.
        Run("send Ads OnAdClosed", "send CardsScrn_Actions CardsScrnToggle True", "wait 0.5");
        CardsScrn_Actions cards = CardsScrn_Actions.instance;
        Assert.Equal("2", cards.giftCardsCountText.text);
        Assert.False(cards.claimScreen.activeSelf);
        // Scratching: the held mouse goes over the pad line by line.
        Input.SetMouseButton(0, true);
        // The mouse moves over the pad in steps of 8 pixels, row by row, and stops early once the
        // card counts as scratched.
        for (int y = 0; y <= 100 && !cards.claimScreen.activeSelf; y += 8)
            for (int x = 0; x <= 100; x += 8)
            {
                Input.mousePosition = new Vector3(x, y, 0f);
                Engine.Step();
            }
        Input.SetMouseButton(0, false);
        Engine.Step();
        Assert.True(cards.claimScreen.activeSelf);
        Texture2D pad = (Texture2D)cards.scratchPad.img.texture;
        // When the claim screen opens, the whole pad has turned red, not only the scratched parts.
        Assert.All(pad.GetPixels(), c => Assert.Equal(Color.red, c));

        // The prize can go to any of these four totals, so the test compares their sum before and
        // after claiming.
        int before = DAO.TotalCoinsCollected + DAO.TotalMagnetsCollected + DAO.TotalEnergyDrinksCollected + DAO.TotalX2CoinsCollected;
        int prize = int.Parse(cards.prizeText.text);
        Run("send CardsScrn_Actions OnClaimClicked", "wait 0.5");
        int after = DAO.TotalCoinsCollected + DAO.TotalMagnetsCollected + DAO.TotalEnergyDrinksCollected + DAO.TotalX2CoinsCollected;
        Assert.Equal(before + prize, after);
        // Claiming uses one card: the count goes from 2 to 1, both in storage and on screen.
        Assert.Equal(1, DAO.TotalGiftCardsCollected);
        Assert.Equal("1", cards.giftCardsCountText.text);
        Assert.False(cards.claimScreen.activeSelf);
    }

    [Fact]
    public void TheStatsScreenShowsTheLocalPlayerAndSharesItsPicture()
    {
        StartReturningUser();
        DAO.PurchasedPlayers = "0|3|";
        DAO.TotalGoldMedals = 4;
        DAO.WinnedCups = "0:2|";
        Run("send Ads OnAdClosed", "send StatsController StatsScrnAnimTogge True", "send StatsController MyStatsClicked", "wait 0.5");
        StatsController stats = StatsController.Instance;
        Assert.Equal("4", stats.rankAValueText.text);
        // The two owned players give a team size of 2, and the cup entry for index 0 shows its
        // item.
        Assert.Equal("2", stats.teamSizeText.text);
        Assert.True(stats.cupItems[0].activeSelf);

        // Closed and opened again before its out clip ends, the screen stays open.
        Run("send StatsController StatsScrnAnimTogge False", "send StatsController StatsScrnAnimTogge True", "wait 1.2");
        Assert.True(stats.statsScreen.activeSelf);

        Run("send ShareManager Share", "wait 0.2");
        string picture = Path.Combine(SaveDir, "cyratia-team.jpg");
        Assert.True(File.Exists(picture));
        // Sharing saves a JPEG to the save directory and starts an Android activity, then turns
        // the share camera off again.
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("startActivity"));
        Assert.False(Find<ShareManager>().shareCameraObj.activeSelf);
        // Each share takes a new picture: the second, of a narrower screen, is smaller.
        long first = new FileInfo(picture).Length;
        Screen.width = 540;
        // The width is restored to 1080 even if the share fails, so later tests see the usual
        // screen.
        try { Run("send ShareManager Share", "wait 0.2"); }
        finally { Screen.width = 1080; }
        Assert.True(new FileInfo(picture).Length < first);
    }

    [Fact]
    public void NineQuickTapsOnTheConsoleRevealTheCredits()
    {
        StartReturningUser();
        Run("send CrossSceneUIHandler ConsoleShow", "wait 0.1");
        cr_handler console = Object.FindObjectOfType<cr_handler>();
        // The console's first text holds only 0s, 1s, spaces and newlines.
        Assert.Matches("^[01 \n]+$", console.txt1.text);
        Assert.False(console.StagingBtn.activeSelf);
        // A tap not followed by another within half a second closes the console.
        Run("send cr_handler OnTaped", "wait 0.6");
        Assert.False(CrossSceneUIHandler.Instance.console.activeSelf);

        Run("send CrossSceneUIHandler ConsoleShow");
        // Nine taps 0.1 seconds apart keep the console open and switch it to the credits text.
        for (int i = 0; i < 9; i++) Run("send cr_handler OnTaped", "wait 0.1");
        Run("wait 2");
        Assert.False(console.txt1.gameObject.activeSelf);
        Assert.NotEmpty(console.txt2.text);
    }

    [Fact]
    public void ADebugBuildsConsoleOffersTheServersInstead()
    {
        // With the debug flag set before start, the console shows the staging and live buttons.
        System.Environment.SetEnvironmentVariable("DEBUG_BUILD", "1");
        StartReturningUser();
        Run("send CrossSceneUIHandler ConsoleShow", "wait 0.1");
        cr_handler console = Object.FindObjectOfType<cr_handler>();
        Assert.True(console.StagingBtn.activeSelf);
        Assert.True(console.LiveBtn.activeSelf);
    }
}
