// The host's tables for the start and the menus: the GameContainer prefab, the preloader, the
// main menu and the locker room, with their prefabs and clips.
using System;
using System.Collections.Generic;
using Assets.Scripts.GameplayScripts;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Tables
    {
        static void RegisterMenus()
        {
            // Clips whose end the code waits for (name, length, events sent to the animator's object).
            Clip("scene_transition_show", 0.5f, "OnSceneTransitionShown");
            Clip("scene_transition_hide", 0.5f, "OnSceneTransitionHidded");
            Clip("store_hide", 0.3f, "OnStoreHidden");
            Clip("generic_message_hide", 0.3f, "onGenericMessageHidden");
            Clip("generic_ad_hide", 0.3f, "onGenericAdHidden");
            Clip("main menu close", 0.5f, "OnMainMenuClosed");
            Clip("claim scrn out", 0.3f, "OnClaimScreenHidden");
            Clip("Contract", 2f, "CameraClickSFX", "PlayerBuyGeneral1");
            Clip("Sit", 1f, "OnSitDown");
            Clip("Stand4", 1.5f, "OnStandPoseEnd");
            Clip("locker room in", 1f, "ShowCoinsCounter");

            Engine.RegisterPrefab("GameContainer", BuildGameContainer);
            // The scenes are built here in code and registered by index and name, whereas Unity
            // loads a scene from the saved scene assets listed in the build settings.
            Engine.RegisterScene(0, "Preloader", BuildPreloader);
            Engine.RegisterScene(1, "MainMenu", BuildMainMenu);
            Engine.RegisterScene(2, "LockerRoom", BuildLockerRoom);
        }

        /// <summary>A popup or screen: an inactive object whose animator sends its clip events to its AnimationEvents.</summary>
        static Animator Popup(string name, Transform parent, bool unscaled)
        {
            GameObject g = Make(name, parent, typeof(Animator), typeof(AnimationEvents));
            g.SetActive(false);
            Animator a = g.GetComponent<Animator>();
            if (unscaled) a.updateMode = AnimatorUpdateMode.UnscaledTime;
            return a;
        }

        /// <summary>
        /// The managers kept across scenes (AppSettings and DAO wake first: the others read saved
        /// values in their Awake), the scene transition and the cross-scene UI.
        /// </summary>
        static void BuildGameContainer(GameObject root)
        {
            AppSettings settings = root.AddComponent<AppSettings>();
            settings.LOAD_DATA_FROM_LOCAL_SERVER = true;
            // A debug build when the DEBUG_BUILD setting is 1.
            settings.DEBUG = Environment.GetEnvironmentVariable("DEBUG_BUILD") == "1";
            foreach (Type t in new[] { typeof(DAO), typeof(UserData), typeof(BI), typeof(GameManager), typeof(UIManager),
                typeof(GM_Input), typeof(IAP), typeof(Ads), typeof(NativeSocial), typeof(FBModule), typeof(DDB),
                typeof(AppsFlyerManager), typeof(AudioManager), typeof(TimeEventsManager), typeof(LocalNotifications) })
                root.AddComponent(t);
            PrefabManager prefabs = root.AddComponent<PrefabManager>();
            MenuPrefabs(prefabs);
            RunPrefabs(prefabs);

            SceneTransitionContainer transition = Make("SceneTransition", root.transform).AddComponent<SceneTransitionContainer>();
            transition.transitionAnimator = Popup("Transition", transition.transform, true);
            transition.transitionObject = transition.transitionAnimator.gameObject;
            transition.PreloaderTips = Make("PreloaderTips", transition.transitionObject.transform, typeof(Text)).GetComponent<Text>();

            GameObject canvas = Make("CrossSceneUI", root.transform);
            CrossSceneUIHandler ui = canvas.AddComponent<CrossSceneUIHandler>();
            ui.storeAnimator = Popup("Store", canvas.transform, true);
            ui.store = ui.storeAnimator.gameObject;
            StringProvider_CrossScene storeTexts = ui.store.AddComponent<StringProvider_CrossScene>();
            Place(ui, ui.store.transform, "storeCoinsPage", "storeEnergyPage", "storeDealsPage");
            Place(storeTexts, ui.storeCoinsPage.transform, "pack*", "mostPopular", "bestvalue", "ccTxt*");
            Place(storeTexts, ui.storeEnergyPage.transform, "MK_*");
            Place(storeTexts, ui.storeDealsPage.transform, "NoOffers", "SO_*");
            // The energy page's pack buttons, each joined to its pack of the settings' MedikKits.
            for (int i = 0; i < 3; i++)
            {
                int pack = i;
                Button buy = Make("MK_" + (i + 1) + "_Buy", ui.storeEnergyPage.transform, typeof(Button)).GetComponent<Button>();
                buy.onClick.AddListener(() => ui.OnMedikKitsPackClicked(pack));
            }
            ui.genericMessageAnimator = Popup("GenericMessage", canvas.transform, true);
            ui.genericMessage = ui.genericMessageAnimator.gameObject;
            Place(ui, ui.genericMessage.transform, "genericMessageTitle", "genericMessageText", "genericMessagePositiveText",
                "genericMessageNegativeText", "genericMessageNegativeButton");
            ui.genericAdAnimator = Popup("GenericAd", canvas.transform, true);
            ui.genericAd = ui.genericAdAnimator.gameObject;
            Place(ui, ui.genericAd.transform, "genericAdTitle", "genericAdText", "genericAdCTAText", "genericAdCancelText",
                "genericAdCancelButton", "genericAdPrice", "genericAdImage");
            Place(ui, canvas.transform, "iapMessagePanel");
            Place(ui, ui.iapMessagePanel.transform, "iapMessageText", "iapMessageCloseButton");
            ui.coinsCounters = new[] { Make("CoinsCounter", canvas.transform, typeof(Text)).GetComponent<Text>() };
            ui.sparklePrefab = Engine.RegisterPrefab("SmallSparkle", g => g.AddComponent<SmallSparkle>()).transform;
            ui.friendChooseScreen = Make("FriendChooseScreen", canvas.transform, typeof(FriendChooseScreen)).GetComponent<FriendChooseScreen>();
            ui.friendChooseScreen.gameObject.SetActive(false);
            ui.preloader = Make("Preloader", canvas.transform);
            ui.preloader.SetActive(false);
            ui.console = Make("Console", canvas.transform, typeof(cr_handler));
            ui.console.SetActive(false);
        }

        /// <summary>The menus' prefabs and the players that PrefabManager holds (index = PlayerID).</summary>
        static void MenuPrefabs(PrefabManager prefabs)
        {
            prefabs.FriendItemElement = Engine.RegisterPrefab("FriendItem", g => g.AddComponent<Text>().gameObject.AddComponent<Button>());
            prefabs.runItemElement = Engine.RegisterPrefab("RunItem", g => g.AddComponent<RectTransform>().gameObject.AddComponent<RunUIElement>());
            prefabs.BenchPlayerPrefab = Engine.RegisterPrefab("BenchPlayer", g => g.AddComponent<Animator>().gameObject.AddComponent<Player>());
            prefabs.PlayerStructures = new List<PlayerStructure>();
            for (int id = 0; id < Players.Length; id++)
            {
                string[] p = Players[id].Split('|');
                prefabs.PlayerStructures.Add(new PlayerStructure
                {
                    PlayerID = id, PlayerName = p[0], PlayerNumber = int.Parse(p[1]),
                    DefaultPerk = (Perk.PerkType)Enum.Parse(typeof(Perk.PerkType), p[2]), isLedgend = p.Length > 3
                });
            }
            prefabs.chosenPlayer = prefabs.PlayerStructures[0];
        }

        /// <summary>
        /// The players by PlayerID: name, shirt number (0: the coach), default perk, and "legend" for
        /// the legends. The names that the code gives (the preloader's, the legends' products) are
        /// kept; the others are placeholders.
        /// </summary>
        static readonly string[] Players =
        {
            "Lionel Messi|10|MAGNETIC", "Luis Suarez|9|ENERGY_FIEND", "Neymar Jr.|11|JUMPER", "Andres Iniesta|8|FANS_FAVORITE",
            "Sergio Busquets|5|DODGER", "Gerard Pique|3|EXELLENT_FITNESS", "Claudio Bravo|13|GAMBLER", "Marc Andre Ter Stegen|1|MANAGER",
            "Player Eight|4|MAGNETIC", "Player Nine|18|JUMPER", "Player Ten|22|DODGER", "Player Eleven|14|EXELLENT_FITNESS",
            "Carles Puyol|5|ENERGY_FIEND|legend", "Player Thirteen|7|ENERGY_FIEND", "Pep Guardiola|4|MANAGER|legend", "Hristo Stoichkov|8|DODGER|legend",
            "Player Sixteen|12|FANS_FAVORITE", "Ronald Koeman|4|ENERGY_FIEND|legend", "Player Eighteen|20|JUMPER", "Ronaldinho|10|GAMBLER|legend",
            "Rivaldo|11|MAGNETIC|legend", "Player Twenty-One|24|EXELLENT_FITNESS", "Player Twenty-Two|31|MAGNETIC", "Player Twenty-Three|23|DODGER",
            "Luis Enrique|0|MANAGER"
        };

        /// <summary>Scene 0: the loading bar and the splash whose glow plays until the GameContainer is in.</summary>
        static void BuildPreloader()
        {
            Preloader preloader = Make("Preloader", null).AddComponent<Preloader>();
            preloader.preloadAnimation = Make("Glow", Make("Splash", null).transform, typeof(Animator)).GetComponent<Animator>();
            preloader.fillLimitUI = Make("FillLimit", preloader.transform, typeof(RectTransform)).GetComponent<RectTransform>();
            preloader.fillLimitUI.sizeDelta = new Vector2(1000f, 115f);
        }

        /// <summary>
        /// Objects for a component's empty fields of engine types (all, or those named; "X*" names
        /// those starting with X) under a parent: the texts and buttons of a screen that starts
        /// hidden show only with it.
        /// </summary>
        static void Place(Component c, Transform parent, params string[] names)
        {
            foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
            {
                bool engineType = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
                bool named = names.Length == 0 || Array.Exists(names, n => n.EndsWith("*") ? f.Name.StartsWith(n.TrimEnd('*')) : f.Name == n);
                if (f.IsStatic || !engineType || f.GetValue(c) != null || !named) continue;
                GameObject g = Make(f.Name, parent);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)g : g.AddComponent(f.FieldType));
            }
        }

        /// <summary>An object that starts hidden, under a parent.</summary>
        static GameObject Hidden(string name, Transform parent, params Type[] components)
        {
            GameObject g = Make(name, parent, components);
            g.SetActive(false);
            return g;
        }

        /// <summary>
        /// Scene 1: the main menu. One UI animator (with AnimationEvents) plays the menu, settings,
        /// stats and gift cards clips; the stats and gift cards screens start hidden and hold their
        /// texts.
        /// </summary>
        static void BuildMainMenu()
        {
            GameObject canvas = Make("MainMenu", null, typeof(Animator), typeof(AnimationEvents), typeof(StringProvider_MainMenu));
            Animator ui = canvas.GetComponent<Animator>();
            canvas.AddComponent<MainMenu_Actions>().uiAnimator = ui;

            SettingsSrn_Actions settings = Make("Settings", canvas.transform).AddComponent<SettingsSrn_Actions>();
            settings.uiAnimator = ui;
            languageDropDown languages = Make("LanguageDropDown", settings.transform, typeof(Dropdown)).AddComponent<languageDropDown>();
            languages.dD = languages.GetComponent<Dropdown>();
            languages.languages = new List<Dropdown.OptionData>();
            foreach (string nick in new[] { "English", "Spanish", "Catalonic", "French", "German", "Russian", "Portuguesse", "Korean", "Chinese", "Japanese", "Arabic", "Turkish" })
                languages.languages.Add(new Dropdown.OptionData { text = nick, image = new Sprite { name = nick } });

            StatsController stats = Make("Stats", canvas.transform).AddComponent<StatsController>();
            stats.uiAnimator = ui;
            stats.statsScreen = Hidden("StatsScreen", stats.transform);
            stats.littleManFillColor = new Color(0.93f, 0.73f, 0.1f, 1f);
            stats.MyStatsBtn = StatsTab("MyStatsBtn", stats.statsScreen.transform);
            stats.FriendStatsBtn = StatsTab("FriendStatsBtn", stats.statsScreen.transform);
            stats.littleMen = new Image[21];
            stats.littleMenShare = new Image[21];
            for (int i = 0; i < 21; i++)
            {
                stats.littleMen[i] = Make("littleMan" + i, stats.statsScreen.transform, typeof(Image)).GetComponent<Image>();
                stats.littleMenShare[i] = Make("littleManShare" + i, stats.statsScreen.transform, typeof(Image)).GetComponent<Image>();
            }
            stats.cupItems = new GameObject[2];
            stats.cupItemsShare = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                stats.cupItems[i] = Make("cupItem" + i, stats.statsScreen.transform, typeof(CupCompleted));
                stats.cupItemsShare[i] = Make("cupItemShare" + i, stats.statsScreen.transform);
            }
            // The share button's camera, the stats screen's own Share's too: on, it renders once,
            // saves the picture and sends it.
            ShareManager share = Make("Share", stats.statsScreen.transform).AddComponent<ShareManager>();
            share.shareCameraObj = Hidden("ShareCamera", share.transform, typeof(Camera), typeof(ShareCamera));
            stats.shareCameraObj = share.shareCameraObj;
            Place(stats, stats.statsScreen.transform);

            CardsScrn_Actions cards = Make("Cards", canvas.transform).AddComponent<CardsScrn_Actions>();
            cards.uiAnimator = ui;
            cards.cardsScreen = Hidden("CardsScreen", cards.transform);
            cards.scratchPad = Make("scratchPad", cards.cardsScreen.transform, typeof(RectTransform), typeof(draw)).GetComponent<draw>();
            cards.scratchPad.GetComponent<RectTransform>().pivot = Vector2.zero;
            cards.claimScreen = Hidden("claimScreen", cards.cardsScreen.transform);
            Place(cards, cards.cardsScreen.transform);
            // The received gift cards and requests, counted as the gift cards screen opens.
            SocialFlowTestScreen flow = Make("SocialFlow", cards.cardsScreen.transform).AddComponent<SocialFlowTestScreen>();
            Place(flow, flow.transform, "RecievedBtn", "RequestsBtn", "RecievedGC", "RequestedGC");
            Place(flow, flow.RecievedGC.transform, "RecievedGCCounter");
            Place(flow, flow.RequestedGC.transform, "GCRequestsCounter");

            StringProvider_MainMenu texts = canvas.GetComponent<StringProvider_MainMenu>();
            Place(texts, stats.statsScreen.transform, "SS_*");
            Place(texts, cards.noCardsView.transform, "GC_NC_*");
            Place(texts, cards.cardsScreen.transform, "GC_*");
        }

        /// <summary>A tab button of the stats screen: its label and the line under the chosen tab.</summary>
        static Button StatsTab(string name, Transform parent)
        {
            GameObject tab = Make(name, parent, typeof(Button));
            Make("line", tab.transform);
            Make("Text", tab.transform, typeof(Text));
            return tab.GetComponent<Button>();
        }

        /// <summary>
        /// Scene 2: the locker room. The bench (cells made from the cell prefab, players from the
        /// bench player prefab), its UI animator with AnimationEvents (the contract clip's events),
        /// the recruit list with one card per player, and the screens and popups, hidden at the
        /// start, each holding its own texts.
        /// </summary>
        static void BuildLockerRoom()
        {
            GameObject canvas = Make("LockerRoom", null, typeof(Animator), typeof(AnimationEvents), typeof(StringProvider_LockerRoom));
            LockerRoom_Actions actions = canvas.AddComponent<LockerRoom_Actions>();
            actions.uiAnimator = canvas.GetComponent<Animator>();
            // Its entry clip shows the coins counter with the saved coins as it ends.
            actions.uiAnimator.defaultState = "locker room in";
            Transform ui = canvas.transform;
            foreach (string name in new[] { "leftArrow", "rightArrow", "goToPlusBtn", "playerInfo", "runButtons", "swipingHand", "tutorialPointer",
                "recruitBounce", "cupsScreen", "winScreen", "healPopup", "recruitSecondPopup", "recruitThirdPopup", "practicePopup", "cupPopup",
                "lowEnergyPopup", "rateUsPopup" })
                typeof(LockerRoom_Actions).GetField(name).SetValue(actions, Hidden(name, ui));
            actions.rateUsThanks = Hidden("rateUsThanks", actions.rateUsPopup.transform);
            Place(actions, actions.recruitThirdPopup.transform, "recruitThirdCoinsTXT");
            actions.medikKitsScreen = Hidden("medikKitsScreen", ui, typeof(MedikKits_Actions));
            GameObject perks = Hidden("PerksScreen", ui, typeof(PerksScrn_Actions));
            // Each slot's upgrade price shows only with its upgrade button.
            PerksScrn_Actions slots = perks.GetComponent<PerksScrn_Actions>();
            Place(slots, perks.transform, "perk1UpgradeBtn", "perk2UpgradeBtn", "perk3UpgradeBtn");
            Place(slots, slots.perk1UpgradeBtn.transform, "perk1UpgradePriceTXT");
            Place(slots, slots.perk2UpgradeBtn.transform, "perk2UpgradePriceTXT");
            Place(slots, slots.perk3UpgradeBtn.transform, "perk3UpgradePriceTXT");

            Bench bench = Make("Bench", null).AddComponent<Bench>();
            bench.cellPrefabs = new[] { Engine.RegisterPrefab("Cell", cell =>
            {
                cell.AddComponent<CellOrginaizer>().ledgentStarsFX = Hidden("ledgentStarsFX", cell.transform);
                Make("shirt01", cell.transform);
                Make("temp player", cell.transform);
            }) };
            bench.playerChooseScreen = Hidden("PlayerChooseScreen", ui, typeof(PlayerChooseScrn_Actions));
            bench.PlayerCardsParent = Make("PlayerCards", bench.playerChooseScreen.transform);
            bench.playersCardsContent = bench.PlayerCardsParent.transform;
            for (int id = 0; id < Players.Length; id++)
            {
                PlayerId card = Make("PlayerCard" + id, bench.playersCardsContent).AddComponent<PlayerId>();
                card.PlayerPrefabIndex = id;
                card.priceText = Make("price", card.transform, typeof(Text)).GetComponent<Text>();
            }
            bench.addBtn = Hidden("addBtn", ui);
            bench.playerToBuyInfo = Hidden("PlayerToBuyInfo", ui);
            bench.GoBTNImage = Hidden("GoBTN", ui, typeof(Image)).GetComponent<Image>();
            bench.GoBTNPositiveColor = new Color(0.2f, 0.8f, 0.2f, 1f);
            bench.GoBTNNegativeColor = new Color(0.8f, 0.2f, 0.2f, 1f);
            bench.motionBlurPlane = Hidden("motionBlurPlane", ui);
            bench.previewCancelBtn = Hidden("previewCancelBtn", ui);

            Place(Make("PlayerDataUI", ui).AddComponent<PlayerDataUIScreen>(), actions.playerInfo.transform);
            Place(Make("PlayerToBuyInfoUI", ui).AddComponent<PlayerToBuyInfoUIScreen>(), bench.playerToBuyInfo.transform);

            CupsManager cups = Make("Cups", ui).AddComponent<CupsManager>();
            cups.CupRunsScreen = Hidden("CupRunsScreen", ui, typeof(RunsScrn_Actions));
            cups.OngoingOBJ = Make("OngoingOBJ", ui);
            cups.QuestUIItems = new List<QuestUIItem>();
            for (int i = 0; i < 2; i++)
                cups.QuestUIItems.Add(Make("QuestItem" + i, actions.cupsScreen.transform).AddComponent<QuestUIItem>());
            Place(cups, cups.CupRunsScreen.transform, "CS_*");
            Place(cups, actions.winScreen.transform, "WS_*");
            Place(cups, cups.OngoingOBJ.transform, "Og_CupName");

            StringProvider_LockerRoom texts = canvas.GetComponent<StringProvider_LockerRoom>();
            Place(texts, cups.CupRunsScreen.transform, "RS_*");
            Place(texts, actions.medikKitsScreen.transform, "MK_*");
            Place(texts, bench.playerChooseScreen.transform, "PCS_*");
            Place(texts, bench.playerToBuyInfo.transform, "PTBIS_*");
            // The already-completed text is the object that the won cup switches.
            texts.CW_AlreadyCompleted = cups.WS_AlreadyCompletedTXT.AddComponent<Text>();
            Place(texts, actions.winScreen.transform, "CW_*");
            Place(texts, actions.lowEnergyPopup.transform, "LowEnergy_*");
            Place(texts, perks.transform, "perks_*", "skillsHeader");
            Place(texts, actions.rateUsThanks.transform, "rs_thankYou", "rs_feelFree", "rs_closeBtn");
            Place(texts, actions.rateUsPopup.transform, "rs_*");
            Place(texts, cups.OngoingOBJ.transform, "OngiongTXT");
            Place(texts, actions.runButtons.transform, "PracticeBTN", "CupBTN");
            Place(texts, bench.GoBTNImage.transform, "GoBTN");
            Place(texts, actions.swipingHand.transform, "SwipeLeftOrRight");
            Place(texts, bench.addBtn.transform, "RecruitPlayerTXT", "PickPlayerTXT");
            Place(texts, actions.cupsScreen.transform, "questMapHeader");
            Place(texts, actions.healPopup.transform, "Heal", "HealBtn", "YourPlayerIsTired", "NotNow2");
            Place(texts, actions.recruitSecondPopup.transform, "RecruitAnother", "RecruitPlayer", "YouHaveEnoughFBC", "NotNow3");
            Place(texts, actions.recruitThirdPopup.transform, "RecruitPlayer2", "Get", "AnotherPlayerIsJust", "NotNow4");
            Place(texts, actions.practicePopup.transform, "Practice", "PracticeBtn", "PracticeToRaiseYour", "NotNow5");
            Place(texts, actions.cupPopup.transform, "StartACup", "StartCup", "PlayCupsToGet", "NotNow6");
        }
    }
}
