// The host's tables: what each scene holds, the prefabs that Resources.Load and the scenes'
// lists give, and the animation clips whose events the code waits for. An entry is here only
// because a line of the game's code needs it; the rest of a scene is blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld.Water;

namespace GamePlayer
{
    public static partial class Tables
    {
        public const string DevScene = "DevTools";

        /// <summary>Scene indices follow GameManager's scene table.</summary>
        public static void Register()
        {
            RegisterMenus();
            RegisterRuns();
            Engine.RegisterScene(100, DevScene, BuildDevTools);
        }

        /// <summary>A new object under a parent (none for a root), with the components given.</summary>
        static GameObject Make(string name, Transform parent, params Type[] components)
        {
            GameObject g = new GameObject(name, components);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>A clip of the given length whose end sends the given events to its animator's object.</summary>
        static void Clip(string name, float length, params string[] events)
        {
            Engine.Clips[name] = new ClipDef { Length = length, Events = events };
        }

        /// <summary>The data folder beside the build file: the DATA_DIR setting, else found upward.</summary>
        public static string DataDirectory()
        {
            string dir = Environment.GetEnvironmentVariable("DATA_DIR");
            if (!string.IsNullOrEmpty(dir)) return dir;
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return Path.Combine(d.FullName, "data");
            return Path.Combine(Directory.GetCurrentDirectory(), "data");
        }

        /// <summary>The tools' scene: stress test, test mover, cameras, water and drawing pads.</summary>
        static void BuildDevTools()
        {
            List<GameObject> shapes = new List<GameObject>
            {
                Engine.RegisterPrefab("Cube", g => { }),
                Engine.RegisterPrefab("Sphere", g => { }),
                Engine.RegisterPrefab("Capsule", g => { })
            };
            GameObject stress = new GameObject("TestDestroy");
            stress.transform.position = new Vector3(0f, 5f, 0f);
            stress.AddComponent<TestDestroy>().Objects = shapes;

            GameObject mover = new GameObject("PseudoPlayer");
            mover.AddComponent<PseudoPlayerController>();

            GameObject cameras = new GameObject("Cameras");
            CameraManager manager = cameras.AddComponent<CameraManager>();
            manager.playerFollowCamera = new GameObject("PlayerFollowCamera", typeof(Camera));
            manager.specialEffectsCamera = new GameObject("SpecialEffectsCamera", typeof(Camera));
            manager.specialEffectsCamera.AddComponent<SpecialEffectsCamera>().player = mover;

            GameObject water = new GameObject("Water");
            water.AddComponent<Displace>();
            new GameObject("Ocean").AddComponent<GerstnerDisplace>();
            GameObject sun = new GameObject("Sun");
            sun.transform.rotation = Quaternion.Euler(50f, -30f, 0f);
            water.AddComponent<SpecularLighting>().specularLight = sun.transform;

            GameObject pad = new GameObject("DrawPad");
            RectTransform rect = pad.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(256f, 256f);
            rect.pivot = Vector2.zero;
            pad.AddComponent<draw>();

            GameObject testPad = new GameObject("DrawTestPad");
            drawTest t = testPad.AddComponent<drawTest>();
            t.container = testPad.AddComponent<RectTransform>();
            t.container.sizeDelta = new Vector2(512f, 512f);
            t.container.pivot = Vector2.zero;
            t.container.position = new Vector3(600f, 0f, 0f);
        }
    }
}
