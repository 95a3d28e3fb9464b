// The host's tables for the runs: the cup, practice, tutorial and test run scenes, the runner,
// the sections, obstacles and pick-ups, and their clips.
using System;
using UnityEngine;
using UnityEngine.Hosting;

namespace GamePlayer
{
    public static partial class Tables
    {
        static void RegisterRuns()
        {
        }

        /// <summary>The run prefabs that the GameContainer's PrefabManager holds.</summary>
        static void RunPrefabs(PrefabManager prefabs)
        {
        }
    }
}
