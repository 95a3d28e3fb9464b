using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>
/// Jobs 19 to 21 in the cup run: the secret area, the world along the road, and RunManager's
/// developer buttons. (The water and the developer scene's tools are in DevToolsTests.)
/// </summary>
public class WorldAndToolsTests : RunTest
{
    [Fact]
    public void TheStadiumPortalOpensTheSecretAreaWhereAHeaderPays()
    {
        NewTeam();
        EnterCupRun();
        Run("send CupRunController StartRun", "touch WorldSectionTrigger Player", "touch StadiumPortal Player", "wait 0.8");
        Assert.True(Screens.secretPanel.activeSelf);
        Run("key UpArrow", "touch PlayerController Ball", "wait 1");
        Assert.Equal(10, DAO.TotalCoinsCollected);
        Assert.Equal("+10", SecterAreaHandler.instance.coinsText.text);
        // The road's next section ends it.
        Run("touch WorldSectionTrigger Player");
        Assert.False(Runner.secretArea);
        Assert.True(Screens.powerUpButtons.activeSelf);
    }

    [Fact]
    public void TheSecretAreaIsBuiltWhereTheRunnerIsMissesABallOnTheGroundAndHoldsForItsTutorialOnce()
    {
        NewTeam();
        EnterCupRun();
        Run("send CupRunController StartRun", "touch WorldSectionTrigger Player", "touch StadiumPortal Player");
        SecterAreaHandler stadium = SecterAreaHandler.instance;
        Assert.True(stadium.whitePlane.activeSelf);
        // The white plane's clip builds the stadium where the runner is, the road 15 sections on.
        Run("wait 0.35");
        Assert.True(Track.secterArea.activeSelf);
        Assert.Equal(30f, Track.secterArea.transform.position.z);
        Assert.Equal(30f + 15 * 30f, Track.sections[1].ObjectOnScene.transform.position.z);
        Run("wait 0.4");
        Assert.False(stadium.whitePlane.activeSelf);
        Assert.False(Screens.powerUpButtons.activeSelf);

        // A ball met on the ground is missed; the header tutorial holds the run, once.
        Run("touch PlayerController Ball");
        Assert.Equal(0, DAO.TotalCoinsCollected);
        Assert.True(stadium.ballUIElements[0].transform.GetChild(1).gameObject.activeSelf);
        Run("touch PlayerController SecretAreaTutPoint");
        Assert.True(stadium.tutUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("send SecterAreaHandler FinishTutorial");
        Assert.Equal(1f, Time.timeScale);
        Feel(Track.secterArea.transform.Find("TutPoint").gameObject);
        Assert.False(stadium.tutUI.activeSelf);

        // Left, the road is built on from where it was moved to.
        Run("touch WorldSectionTrigger Player");
        Assert.Equal(30f * 7 + 15 * 30f, Track.sections[7].ObjectOnScene.transform.position.z);
    }

    [Fact]
    public void EachSectionLinesItsRoadsideWithItsRegionsBuildings()
    {
        NewTeam();
        EnterCupRun();
        // Three lanes (g3, and the gothic gt3) have a line 3 from the middle on each side, five
        // lanes (g5) 5; each line fills the section's 30 meters by the buildings' size tags.
        foreach (int i in new[] { 0, 2, 4 })
        {
            Transform[] buildings = In<WorldSection>(i).buildingsContainer.Cast<Transform>().ToArray();
            float side = i == 2 ? 5f : 3f;
            Assert.All(buildings, b => Assert.Equal(side, Mathf.Abs(b.localPosition.x)));
            foreach (float x in new[] { -side, side })
                Assert.Equal(30, buildings.Where(b => b.localPosition.x == x).Sum(b => int.Parse(b.tag.Substring(8))));
            Assert.All(buildings, b => Assert.StartsWith(i == 4 ? "Gothic" : "Building", b.name));
            // Each line draws from the section's whole list, which the lines before leave whole.
            FieldInfo list = typeof(WorldSection).GetField("buildings", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(3, ((List<GameObject>)list.GetValue(In<WorldSection>(i))).Count);
        }
        // A stadium section stands without roadside buildings.
        WorldSection stadium = ((GameObject)Object.Instantiate(PrefabManager.instanse.GetPrefabBySectionID("g3"))).GetComponent<WorldSection>();
        stadium.currentRegionType = WorldSection.RegionType.stadium;
        Engine.Step();
        Assert.Empty(stadium.buildingsContainer.Cast<Transform>());
        // Up the ramp the road climbs 5; the ramp's coin, 12.4 in, sits on its slope.
        Pass(1, 1);
        Assert.Equal(5f, Track.sections[6].ObjectOnScene.transform.position.y);
        Assert.Equal(3.58f, In<Coin>(5).transform.position.y, 3);
    }

    [Fact]
    public void TheCameraFramesEachRegionAndGoesDownAndUpWithTheMetro()
    {
        NewTeam();
        EnterCupRun();
        Run("send CupRunController StartRun");
        Transform camera = CameraLookAt.instance.transform;
        CameraFollow rig = CameraFollow.instance;
        Pass(1, 4);
        Run("wait 5");
        Near(new Vector3(0f, 3f, -9.45f), camera.localPosition);
        // Down to the metro: the road's level and the runner's ground drop 5; up again, the level.
        Pass(5, 6);
        Assert.Equal(-5f, rig.staticYPos);
        Assert.Equal(-5f, Runner.staticMinYPos);
        Assert.True(rig.downUp);
        Run("wait 5");
        Near(new Vector3(0f, 2.5f, -5.3f), camera.localPosition);
        Pass(7, 7);
        Assert.Equal(0f, rig.staticYPos);
        Pass(8, 8);
        Assert.False(rig.downUp);
        Run("wait 5");
        Near(new Vector3(0f, 4f, -18.45f), camera.localPosition);
    }

    [Fact]
    public void TheTestButtonsStartThePowerUpsAndTheShadowKeepsToTheLane()
    {
        NewTeam();
        EnterCupRun();
        Run("send CupRunController StartRun", "key RightArrow", "wait 0.5");
        Assert.Equal(2f, levelHeight.Instance.transform.localPosition.x, 3);
        Run("send RunManager ActivateMagnetTest", "send RunManager ActivateGodModeTest", "send RunManager CollectWhistleTest",
            "send RunManager ActivateSpeedBoostTest", "send RunManager ActivateX2Test");
        RunManager power = RunManager.instance;
        Assert.True(power.MagnetIsActive && power.GodModeIsActive && power.SpeedBoostIsActive && power.X2CoinsIsActive);
        Assert.Equal(4, Runner.HitsRemain);
        Assert.Equal(0, DAO.TotalMagnetsCollected + DAO.TotalEnergyDrinksCollected + DAO.TotalX2CoinsCollected);
    }

    [Fact]
    public void EachFakeResultScreenShowsItsMedalAndHides()
    {
        NewTeam();
        EnterCupRun();
        // Cases 1, 2 and 15 fake a coins run with 150, 100 and no coins: gold, silver, a failed run.
        foreach (int goal in new[] { 1, 2, 15 })
        {
            Run("send RunManager ShowFakedWonScreen " + goal, "wait 3.2");
            Assert.Equal(new[] { goal == 1, goal == 2, goal == 15 },
                new[] { Screens.goldMedal.activeSelf, Screens.silverMedal.activeSelf, Screens.failedMedal.activeSelf });
            Run("send RunManager HideFakedWonScrn");
            Assert.False(Screens.wonScreen.activeSelf);
            Assert.False(CrossSceneUIHandler.Instance.sparklesOn);
        }
        Run("send RunManager FakeWonScrnBtnToggle", "send RunManager FakeWonScrnBtnToggle");
        Assert.False(RunManager.instance.fakedWonScrnPanel.activeSelf);
    }
}
