// The host's tables for the runs: the cup, practice, tutorial and test run scenes, the runner,
// the sections, obstacles and pick-ups, and their clips.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Tables
    {
        const float SectionLength = 30f;

        /// <summary>The kicked ball (tagged "Ball") and the power-up sparkle that the run scenes use.</summary>
        static GameObject ballPrefab, godSparklePrefab;

        static void RegisterRuns()
        {
            Clip("LevelUp", 1f, "PlayerLevelUpFX");
            Clip("WhitePlane", 0.3f, "CreateSecretArea");

            ballPrefab = Engine.RegisterPrefab("Ball", g => g.tag = "Ball");
            godSparklePrefab = Engine.RegisterPrefab("GodSparkle", g => g.AddComponent<SmallSparkle>());

            Engine.RegisterScene(3, "CupRun", BuildCupRun);
            Engine.RegisterScene(4, "InfinityRun", BuildPracticeRun);
            Engine.RegisterScene(5, "TutorialRun", BuildTutorialRun);
            Engine.RegisterScene(6, "TestRun", BuildTutorialRun);
        }

        #region Prefabs

        /// <summary>The run prefabs that the GameContainer's PrefabManager holds.</summary>
        static void RunPrefabs(PrefabManager prefabs)
        {
            // Indices follow PrefabManager.GetPrefabBySectionID; only the ids the data uses are filled.
            prefabs.generic_section_prefabs = new GameObject[18];
            prefabs.generic_section_prefabs[0] = Section("g3", WorldSection.SectionType.G3, true, 0);
            prefabs.generic_section_prefabs[7] = Section("g3u", WorldSection.SectionType.G3U, true, 0);
            prefabs.generic_section_prefabs[8] = Section("g5", WorldSection.SectionType.G5, false, 0);
            prefabs.generic_section_prefabs[16] = Section("preend", WorldSection.SectionType.GEND, true, 10);
            prefabs.generic_section_prefabs[17] = Section("end", WorldSection.SectionType.GEND, true, 11);
            prefabs.gothic_section_prefabs = new GameObject[7];
            prefabs.gothic_section_prefabs[0] = Section("gt3", WorldSection.SectionType.GT3, true, 0, WorldSection.RegionType.gothic);
            // The metro's way down to its platform and back up.
            prefabs.subway_section_prefabs = new GameObject[5];
            prefabs.subway_section_prefabs[2] = Section("s3en", WorldSection.SectionType.S3EN, true, 0, WorldSection.RegionType.metro, -1);
            prefabs.subway_section_prefabs[3] = Section("s3ex", WorldSection.SectionType.S3EX, true, 0, WorldSection.RegionType.metro, 1);

            // A cargo box stands in the middle lane of the five-lane section; its target breaks
            // under a kicked ball and frees what it holds.
            Transform g5Objects = prefabs.generic_section_prefabs[8].GetComponent<WorldSection>().objectsContainer;
            CollectableBox box = Make("CargoBox", g5Objects, typeof(Rigidbody)).AddComponent<CollectableBox>();
            box.transform.localPosition = new Vector3(15f, 0f, -20f);
            box.target = Make("target", box.transform, typeof(BoxCollider));
            box.collectable = Hidden("collectable", box.transform);

            // The finish line's puzzle piece, with its collider and rays.
            EndPazzle puzzle = Make("EndPuzzle", prefabs.generic_section_prefabs[17].transform, typeof(BoxCollider)).AddComponent<EndPazzle>();
            puzzle.transform.localPosition = new Vector3(0f, 0f, 5f);
            puzzle.yellowRays = new[] { Make("ray1", puzzle.transform), Make("ray2", puzzle.transform) };

            // WorldSection's placers fill the roadside by these size tags (generic and gothic regions).
            prefabs.buildingsGeneric5m = new List<GameObject> { Engine.RegisterPrefab("Building5m", g => g.tag = "Building5") };
            prefabs.buildingsGeneric10m = new List<GameObject> { Engine.RegisterPrefab("Building10m", g => g.tag = "Building10") };
            prefabs.buildingsGeneric15m = new List<GameObject> { Engine.RegisterPrefab("Building15m", g => g.tag = "Building15") };
            prefabs.buildingsGothic5m = new List<GameObject> { Engine.RegisterPrefab("GothicBuilding5m", g => g.tag = "Building5") };
            prefabs.buildingsGothic10m = new List<GameObject> { Engine.RegisterPrefab("GothicBuilding10m", g => g.tag = "Building10") };
            prefabs.buildingsGothic15m = new List<GameObject> { Engine.RegisterPrefab("GothicBuilding15m", g => g.tag = "Building15") };

            prefabs.coin = Pickup<Coin>("Coin");
            prefabs.magnet = Pickup<Magnet>("Magnet");
            prefabs.energyDrink = Pickup<EnergyDrink>("EnergyDrink");
            prefabs.ballStack = Pickup<BallsStack>("BallsStack");
            prefabs.whistle = Pickup<Whistle>("Whistle");
            prefabs.speedBooster = Pickup<SpeedBooster>("SpeedBooster");
            prefabs.x2Coins = Pickup<X2Coins>("X2Coins");
            prefabs.tutorialPoint = Pickup<TutorialPoint>("TutorialPoint");
            prefabs.StadiumPortal = Pickup<StadiumPortal>("StadiumPortal");

            prefabs.BCNeta = ObstaclePrefab<Obstacle>("BCNeta", Obstacle.ObstacleTypes.BCNETA, 1);
            prefabs.StreetLamp = ObstaclePrefab<StreetLamp>("StreetLamp", Obstacle.ObstacleTypes.STREET_LAMP, 1);
            prefabs.Bus = ObstaclePrefab<Obstacle>("Bus", Obstacle.ObstacleTypes.BUS, 2);
            prefabs.TrashCanBig = ObstaclePrefab<TrashCanBig>("TrashCanBig", Obstacle.ObstacleTypes.TRASH_CAN_BIG, 1);
            prefabs.TrashCanSmall = ObstaclePrefab<TrashCanSmall>("TrashCanSmall", Obstacle.ObstacleTypes.TRASH_CAN_SMALL, 1);
            prefabs.Barrier1 = ObstaclePrefab<Obstacle>("Barrier1", Obstacle.ObstacleTypes.Barrier1, 1);
            prefabs.Barrier2 = ObstaclePrefab<Obstacle>("Barrier2", Obstacle.ObstacleTypes.Barrier2, 1);
            prefabs.hanging1 = ObstaclePrefab<Obstacle>("Hanging1", Obstacle.ObstacleTypes.Hanging1, 1);
            prefabs.EnemyRun = ObstaclePrefab<Obstacle>("EnemyRun", Obstacle.ObstacleTypes.Enemy_Run, 1);
            prefabs.TrafficLight = ObstaclePrefab<TrafficLight1>("TrafficLight", Obstacle.ObstacleTypes.TRAFFIC_LIGHT1, 1);

            // The runner's model: clip events go to the animator's object; levelHeight finds the pelvis bone.
            prefabs.PlayerPrefab = Engine.RegisterPrefab("RunPlayer", g =>
            {
                g.AddComponent<Player>();
                g.AddComponent<Animator>();
                Make("Bip001 Pelvis", g.transform);
            });
        }

        /// <summary>
        /// A generic section, SectionLength long: the root at the middle of its entry edge, facing
        /// along the run, with its entry trigger. WorldSection places objects at local x 15 for the
        /// middle lane and negative z for the distance run, so the objects container stands at x 15
        /// turned around; the buildings' lines run from +15 to -15 about the section's middle.
        /// </summary>
        static GameObject Section(string id, WorldSection.SectionType type, bool sectionOf3, int direction,
            WorldSection.RegionType region = WorldSection.RegionType.generic, int climb = 0)
        {
            return Engine.RegisterPrefab(id, g =>
            {
                WorldSection section = g.AddComponent<WorldSection>();
                section.currentSectionType = type;
                section.currentRegionType = region;
                section.objectsContainer = Make("objectsContainer_" + region, g.transform).transform;
                section.objectsContainer.localPosition = new Vector3(15f, 0f, 0f);
                section.objectsContainer.localRotation = Quaternion.Euler(0f, 180f, 0f);
                section.buildingsContainer = Make("buildingsContainer", g.transform).transform;
                section.buildingsContainer.localPosition = new Vector3(0f, 0f, SectionLength / 2);

                WorldSectionTrigger trigger = Make("EntryTrigger", g.transform).AddComponent<WorldSectionTrigger>();
                trigger.Region = region;
                trigger.sectionOf3 = sectionOf3;
                trigger.direction = direction;
                trigger.up = climb > 0;
                trigger.down = climb < 0;
            });
        }

        static GameObject Pickup<T>(string name) where T : MonoBehaviour
        {
            return Engine.RegisterPrefab(name, g => g.AddComponent<T>());
        }

        /// <summary>An obstacle of the data's type; damage above 1 is a hard hit.</summary>
        static GameObject ObstaclePrefab<T>(string name, Obstacle.ObstacleTypes type, int damage) where T : Obstacle
        {
            return Engine.RegisterPrefab(name, g =>
            {
                T obstacle = g.AddComponent<T>();
                obstacle.type = type;
                obstacle.damage = damage;
            });
        }

        #endregion

        #region Scenes

        /// <summary>Scene 3: a cup run.</summary>
        static void BuildCupRun()
        {
            RunManager runManager = BuildTrack(typeof(CupMapBuilder), true);
            CupRunController controller = CupRunScreens(runManager);
            StringProvider_CupRun strings = controller.gameObject.AddComponent<StringProvider_CupRun>();
            controller.gameObject.AddComponent<UIUpdater_cupRun>();

            Place(strings, controller.startScreen.transform, "GoalsTxt", "RunIsReady", "GoBtn");
            Place(strings, controller.pauseScreen.transform, "PauseTitle", "pauseRunStatus", "KeepRunningBtn", "StopBtn");
            Place(strings, controller.saveMeScreen.transform, "SaveMeHeader", "SaveMeBTN", "SaveMeCostTxt");
            Place(strings, controller.wonScreen.transform, "LockerRoomBTN", "CollectTxt", "TotalTxt", "ChipsTxt");
            Place(strings, controller.nextRunBtn.transform, "NextRunBTN");
            Place(strings, controller.retryBtn.transform, "RetryBTN");
            Place(strings, controller.goldMedal.transform, "Gold2TXT", "medalTxtGold");
            Place(strings, controller.silverMedal.transform, "Silver2TXT", "medalTxtSilver");
            Place(strings, controller.failedMedal.transform, "Failed2TXT");
            Place(strings, controller.goldFeedback.transform, "GoldFeedbackTXT");
            Place(strings, controller.silverFeedback.transform, "SilverFeedbackTXT");
            Place(strings, Hidden("failFeedback", controller.transform).transform, "FailFeedbackTXT");
        }

        /// <summary>Scenes 5 and 6: the tutorial run, and the test run that shares its HUD.</summary>
        static void BuildTutorialRun()
        {
            RunManager runManager = BuildTrack(typeof(TutorialMapBuilder), true);
            CupRunController controller = CupRunScreens(runManager);
            GameObject ui = controller.gameObject;
            StringProvider_TutorialRun strings = ui.AddComponent<StringProvider_TutorialRun>();
            ui.AddComponent<UIUpdater_TutorialRun>();

            // The gesture hint and the finish messages show only when the tutorial calls them.
            Tutorial tutorial = ui.AddComponent<Tutorial>();
            Place(tutorial, ui.transform, "tutAnimator", "finishMessage1", "finishMessage2");
            tutorial.tutAnimator.gameObject.SetActive(false);
            tutorial.finishMessage1.SetActive(false);
            tutorial.finishMessage2.SetActive(false);

            Place(strings, controller.startScreen.transform, "GoBtn");
            Place(strings, tutorial.finishMessage1.transform, "YouReadyTitle", "YouReadyText", "CoinsCollectAmount", "CollectBtn");
            Place(strings, tutorial.finishMessage2.transform, "YouReayTitle2", "YourJourneyTxt", "YouReadyText2", "LockerRoomBtn");
            Place(strings, controller.pauseScreen.transform, "PauseTitle", "PauseSubTitle", "KeepRunningBtn", "SkipTutorialBtn");
            Place(strings, controller.failedScreen.transform, "TutFailedTitle", "TutFailedSubTitle", "TutRetryBtn", "TutSkipTutorialBtn");
        }

        /// <summary>Scene 4: the practice run, endless, with its level-up and high score popups.</summary>
        static void BuildPracticeRun()
        {
            RunManager runManager = BuildTrack(typeof(InfinityMapBuilder), false);
            GameObject ui = Make("RunUI", null);
            PracticeRunController controller = ui.AddComponent<PracticeRunController>();
            UIUpdater_PracticeRun hud = ui.AddComponent<UIUpdater_PracticeRun>();
            StringProvider_InfinityRun strings = ui.AddComponent<StringProvider_InfinityRun>();
            PowerUpButtons(runManager, ui.transform);

            Place(controller, ui.transform, "startScreen", "looseScreen", "saveMeScreen", "levelUpAnimator", "highScorePopup");
            Place(strings, controller.startScreen.transform, "GoBtn");

            // The pause and game over panel: UIUpdater_PracticeRun shows one set of headers and buttons.
            Transform loose = controller.looseScreen.transform;
            Place(hud, loose, "PS_Header", "GOS_Header", "PS_BtnsParent", "LS_BtnsParent", "LS_PlayerNumberAndName",
                "LS_Level", "LS_MaxFitness", "LS_ScoreMeters", "LS_CollectedCoins", "LS_BestScoreMeters");
            Place(strings, loose, "highScore");
            Place(strings, hud.PS_Header.transform, "PauseTitle", "PracticePause");
            Place(strings, hud.GOS_Header.transform, "TrainOver");
            Place(hud, hud.PS_BtnsParent.transform, "PS_ContinueBtn");
            Place(strings, hud.PS_BtnsParent.transform, "QuitRun", "PSGoToLockerRoom");
            Place(strings, hud.PS_ContinueBtn.transform, "KeepRunning");
            Place(hud, hud.LS_BtnsParent.transform, "LS_RetryBtn");
            Place(strings, hud.LS_BtnsParent.transform, "GOSGoToLockerRoom", "ShareBtn");
            Place(strings, hud.LS_RetryBtn.transform, "RetryBtn");

            Place(controller, controller.saveMeScreen.transform, "saveMeTimer");
            Place(strings, controller.saveMeScreen.transform, "SaveMeCostTxt", "saveMeHeaderTxt", "saveMeBtnTxt");

            // The level-up clip's event comes back to the popup's AnimationEvents.
            Transform levelUp = controller.levelUpAnimator.transform;
            levelUp.gameObject.AddComponent<AnimationEvents>();
            Place(controller, levelUp, "levelUpIconsAnimator", "levelUpLevelTxt", "levelUpMaxFitnessTxt");
            Place(strings, levelUp, "LevelUpTxt", "YouHaveAchieved", "YouMaxFitnessIs", "BigLevelUpTxt");
            Place(strings, controller.highScorePopup.transform, "BigHighScoreTxt");
        }

        /// <summary>
        /// What every run scene has: the runner (tagged "Player") with its model's place, the magnet
        /// field and the kicked ball; the camera rig; the track object at the runner's start facing
        /// along the run, with the run's managers and the map builder. The runner starts just past
        /// the first section's entry trigger, as the builders count the first section as reached.
        /// </summary>
        static RunManager BuildTrack(Type mapBuilder, bool cupLike)
        {
            GameObject runner = Make("Runner", null);
            runner.tag = "Player";
            runner.transform.position = new Vector3(0f, 0f, 1f);
            PlayerController player = runner.AddComponent<PlayerController>();
            // Every run opens on a three-lane section, whose trigger the runner starts past.
            player.sectionOf3 = true;
            player.playerBody = Make("playerBody", runner.transform).transform;
            player.nearField = Make("nearField", runner.transform);
            player.nearField.tag = "PlayerNearField";
            player.ballPrefab = ballPrefab;
            Make("Shadow", runner.transform).AddComponent<levelHeight>().player = player.playerBody;

            CameraFollow rig = Make("CameraRig", null).AddComponent<CameraFollow>();
            rig.target = runner.transform;
            Make("Camera", rig.transform, typeof(Camera)).AddComponent<CameraLookAt>().target = rig.transform;

            GameObject track = Make("Track", null);
            if (cupLike)
            {
                Run run = track.AddComponent<Run>();
                // The stadium: balls to head and the point of its tutorial.
                run.secterArea = Make("SecretArea", null);
                foreach (string name in new[] { "Ball1", "Ball2", "Ball3" }) Make(name, run.secterArea.transform).tag = "Ball";
                Make("TutPoint", run.secterArea.transform).tag = "SecretAreaTutPoint";
                run.secterArea.SetActive(false);

                // Shown only while the secret area runs. The white plane's clip, which plays when
                // it shows, builds the stadium as it ends; a ball's mark shows a header or a miss.
                SecterAreaHandler handler = Make("SecretAreaHandler", null).AddComponent<SecterAreaHandler>();
                Place(handler, handler.transform, "tutUI", "coinsText");
                handler.whitePlane = Hidden("whitePlane", handler.transform, typeof(Animator), typeof(AnimationEvents));
                handler.whitePlane.GetComponent<Animator>().defaultState = "WhitePlane";
                handler.ballUIElements = new GameObject[3];
                for (int i = 0; i < 3; i++)
                {
                    handler.ballUIElements[i] = Make("ball" + i, handler.transform);
                    Hidden("header", handler.ballUIElements[i].transform);
                    Hidden("miss", handler.ballUIElements[i].transform);
                }
                handler.tutUI.SetActive(false);
                handler.coinsText.gameObject.SetActive(false);
            }
            RunManager runManager = track.AddComponent<RunManager>();
            runManager.godSparklePrefab = godSparklePrefab.transform;
            // The developer's fake result panel starts hidden, as its toggle takes it.
            runManager.fakedWonScrnPanel = Hidden("fakedWonScrnPanel", track.transform);
            foreach (Type t in new[] { typeof(CoinPool), mapBuilder, typeof(ParticleCloudeGenerator),
                typeof(ParticleCoinGenerator), typeof(ParticleCollectGenerator) })
                track.AddComponent(t);
            return runManager;
        }

        /// <summary>The power-up buttons and their slots under one parent, which the secret area hides.</summary>
        static GameObject PowerUpButtons(RunManager runManager, Transform parent)
        {
            GameObject buttons = Make("PowerUpButtons", parent);
            Place(runManager, buttons.transform, "powerUpBtnPos1", "powerUpBtnPos2", "powerUpBtnPos3",
                "godModeBtn", "magnetsBtn", "x2CoinsBtn");
            // A button in use shows its outline.
            foreach (Button b in new[] { runManager.godModeBtn, runManager.magnetsBtn, runManager.x2CoinsBtn })
                b.gameObject.AddComponent<Outline>().enabled = false;
            Place(runManager, runManager.godModeBtn.transform, "godModeBtnValueTxt");
            Place(runManager, runManager.magnetsBtn.transform, "magnetsBtnValueTxt");
            Place(runManager, runManager.x2CoinsBtn.transform, "x2CoinsBtnValueTxt");
            return buttons;
        }

        /// <summary>The screens of CupRunController (cup, tutorial and test runs) with the won screen's parts.</summary>
        static CupRunController CupRunScreens(RunManager runManager)
        {
            GameObject ui = Make("RunUI", null);
            CupRunController controller = ui.AddComponent<CupRunController>();
            controller.powerUpButtons = PowerUpButtons(runManager, ui.transform);
            Place(controller, ui.transform, "startScreen", "pauseScreen", "saveMeScreen", "failedScreen", "wonScreen",
                "silverFeedback", "goldFeedback");
            Place(controller, controller.saveMeScreen.transform, "saveMeTimer");
            Place(controller, controller.wonScreen.transform, "goldMedal", "silverMedal", "failedMedal", "nextRunBtn",
                "retryBtn", "puzzlePiece", "runCoinsTxt", "rewardCoinsTxt", "totalCoinsTxt");
            return controller;
        }

        #endregion
    }
}
