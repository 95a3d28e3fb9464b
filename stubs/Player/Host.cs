// The host: does the engine's part for the game's scripts. It loads scene 0, runs frames on the
// simulated clock and takes commands, one a line: wait, send, touch, key, load, screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

namespace GamePlayer
{
    public class Host
    {
        /// <summary>Starts the game: the host's tables, then scene 0 and a second of frames.</summary>
        public Host(string persistentDataPath)
        {
            Engine.Reset(persistentDataPath);
            FreshProcess();
            Tables.Register();
            Engine.LoadScene(Engine.FindScene("0"));
            Engine.Run(1f);
        }

        static Dictionary<FieldInfo, object> startValues;
        static List<FieldInfo> emptyAtStart;

        /// <summary>
        /// A new host is a new process: the static fields of the game's and the plug-ins' classes
        /// return to the values they had when the first host started, and their fixed lists that
        /// started empty are emptied.
        /// </summary>
        static void FreshProcess()
        {
            if (startValues == null)
            {
                List<FieldInfo> fields = new[] { typeof(GameManager).Assembly, typeof(SimpleJSON.JSON).Assembly }
                    .SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral).ToList();
                foreach (Type t in fields.Select(f => f.DeclaringType).Distinct())
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                startValues = fields.Where(f => !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
                emptyAtStart = fields.Where(f => f.IsInitOnly && f.GetValue(null) is ICollection c && c.Count == 0).ToList();
            }
            foreach (KeyValuePair<FieldInfo, object> start in startValues) start.Key.SetValue(null, start.Value);
            foreach (FieldInfo f in emptyAtStart) f.FieldType.GetMethod("Clear", Type.EmptyTypes).Invoke(f.GetValue(null), null);
        }

        /// <summary>Runs one command line and returns what it prints.</summary>
        public List<string> Execute(string line)
        {
            List<string> output = new List<string>();
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return output;
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "send":
                    foreach (MonoBehaviour b in Engine.Behaviours(words[1]))
                        Engine.Call(b, words[2], words.Skip(3).Cast<object>().ToArray());
                    Engine.Step();
                    break;
                case "touch":
                    Touch(words[1], words[2]);
                    Engine.Step();
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.SetKey(key, true);
                    Engine.Step();
                    Input.SetKey(key, false);
                    Engine.Step();
                    break;
                case "load":
                    SceneDef scene = Engine.FindScene(words[1]);
                    if (scene == null) output.Add("no scene " + words[1]);
                    else
                    {
                        Engine.LoadScene(scene);
                        Engine.Step();
                    }
                    break;
                case "screen":
                    output.AddRange(Screen());
                    break;
                default:
                    output.Add("unknown command: " + words[0]);
                    break;
            }
            return output;
        }

        /// <summary>A contact on the first live, active component of the type, from an object with the tag.</summary>
        static void Touch(string typeName, string tag)
        {
            MonoBehaviour target = Engine.Behaviours(typeName).FirstOrDefault(b => b.isActiveAndEnabled);
            if (target == null) return;
            GameObject other = GameObject.FindGameObjectWithTag(tag);
            if (other == null)
            {
                other = new GameObject(tag);
                other.tag = tag;
            }
            Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
            Engine.Call(target, "OnTriggerEnter", collider);
            Engine.Call(target, "OnCollisionEnter", new Collision { collider = collider });
        }

        /// <summary>What the screen shows: each active text with its object's path.</summary>
        public static List<string> Screen()
        {
            return Engine.Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Text>())
                .Where(t => t.enabled && !string.IsNullOrEmpty(t.text))
                .Select(t => Engine.PathOf(t.gameObject) + ": " + t.text).ToList();
        }

        public void Stop()
        {
            Engine.Quit();
        }
    }
}
