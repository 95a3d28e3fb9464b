// The host's tables for the start and the menus: the GameContainer prefab, the preloader, the
// main menu and the locker room, with their prefabs and clips.
using System;
using UnityEngine;
using UnityEngine.Hosting;

namespace GamePlayer
{
    public static partial class Tables
    {
        static void RegisterMenus()
        {
            Engine.RegisterScene(0, "Preloader", () => Make("Preloader", null));
        }
    }
}
