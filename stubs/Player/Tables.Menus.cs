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

            Engine.RegisterPrefab("GameContainer", BuildGameContainer);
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

        /// <summary>Objects for the named fields under a parent (a screen's texts and buttons, shown only with it).</summary>
        static void Under(object owner, Transform parent, params string[] fields)
        {
            foreach (string name in fields)
            {
                System.Reflection.FieldInfo f = owner.GetType().GetField(name);
                GameObject g = Make(name, parent);
                f.SetValue(owner, f.FieldType == typeof(GameObject) ? (object)g : g.AddComponent(f.FieldType));
            }
        }

        /// <summary>
        /// The managers kept across scenes (AppSettings and DAO wake first: the others read saved
        /// values in their Awake), the scene transition and the cross-scene UI.
        /// </summary>
        static void BuildGameContainer(GameObject root)
        {
            root.AddComponent<AppSettings>().LOAD_DATA_FROM_LOCAL_SERVER = true;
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
            ui.store.AddComponent<StringProvider_CrossScene>();
            Under(ui, ui.store.transform, "storeCoinsPage", "storeEnergyPage", "storeDealsPage");
            ui.genericMessageAnimator = Popup("GenericMessage", canvas.transform, true);
            ui.genericMessage = ui.genericMessageAnimator.gameObject;
            Under(ui, ui.genericMessage.transform, "genericMessageTitle", "genericMessageText", "genericMessagePositiveText",
                "genericMessageNegativeText", "genericMessageNegativeButton");
            ui.genericAdAnimator = Popup("GenericAd", canvas.transform, true);
            ui.genericAd = ui.genericAdAnimator.gameObject;
            Under(ui, ui.genericAd.transform, "genericAdTitle", "genericAdText", "genericAdCTAText", "genericAdCancelText",
                "genericAdCancelButton", "genericAdPrice", "genericAdImage");
            Under(ui, canvas.transform, "iapMessagePanel");
            Under(ui, ui.iapMessagePanel.transform, "iapMessageText", "iapMessageCloseButton");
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
        }

        /// <summary>Scene 0: the loading bar and the splash whose glow plays until the GameContainer is in.</summary>
        static void BuildPreloader()
        {
            Preloader preloader = Make("Preloader", null).AddComponent<Preloader>();
            preloader.preloadAnimation = Make("Glow", Make("Splash", null).transform, typeof(Animator)).GetComponent<Animator>();
            preloader.fillLimitUI = Make("FillLimit", preloader.transform, typeof(RectTransform)).GetComponent<RectTransform>();
            preloader.fillLimitUI.sizeDelta = new Vector2(1000f, 115f);
        }

        /// <summary>Scene 1: the main menu with its settings, stats and gift cards screens.</summary>
        static void BuildMainMenu()
        {
        }

        /// <summary>Scene 2: the locker room, its bench of players, perks, cups and runs screens.</summary>
        static void BuildLockerRoom()
        {
        }
    }
}
