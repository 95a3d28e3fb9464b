// Stand-in for the hidden helper objects that the plug-ins keep in the scene to hand answers back
// to the game on the main thread (as Play Games' helper object and OpenIAB's event manager do):
// a callback queued here runs in the helper's Update on a later frame, never inside the call that
// asked.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class PluginCallbacks
{
    static readonly Queue<KeyValuePair<int, Action>> pending = new Queue<KeyValuePair<int, Action>>();
    static GameObject helper;

    /// <summary>Queues an action for the helper's Update on the next frame.</summary>
    public static void RunLater(Action action)
    {
        if (helper == null)
        {
            // A destroyed helper means the world was reset: what it still held belonged to it.
            pending.Clear();
            helper = new GameObject("PluginCallbacks");
            helper.AddComponent<PluginCallbackRunner>();
            UnityEngine.Object.DontDestroyOnLoad(helper);
        }
        pending.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    /// <summary>Runs, in order, what was queued in earlier frames.</summary>
    internal static void RunPending()
    {
        while (pending.Count > 0 && pending.Peek().Key < Time.frameCount)
        {
            // Taken off first, so an action that throws is not run again.
            pending.Dequeue().Value();
        }
    }
}

internal class PluginCallbackRunner : MonoBehaviour
{
    void Update()
    {
        PluginCallbacks.RunPending();
    }
}
