// The host: does the engine's part for the game's scripts. It loads scene 0, runs frames on the
// simulated clock and takes commands, one a line: wait, send, touch, mouse, pick, key, load, screen.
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

        /// <summary>Runs one command line and returns what it prints; a bad argument prints a line.</summary>
        public List<string> Execute(string line)
        {
            List<string> output = new List<string>();
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return output;
            try
            {
                Run(words, output);
            }
            catch (Exception e)
            {
                if (!(e is ArgumentException || e is FormatException || e is OverflowException || e is IndexOutOfRangeException)) throw;
                output.Add("bad argument in '" + line.Trim() + "': " + (e is IndexOutOfRangeException ? "one is missing" : e.Message));
            }
            return output;
        }

        void Run(string[] words, List<string> output)
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "send":
                    output.AddRange(Send(words[1], words[2], words.Skip(3).Cast<object>().ToArray()));
                    Engine.Step();
                    break;
                case "touch":
                    if (!Touch(words[1], words[2])) output.Add("no live, active " + words[1] + " that " + words[2] + " has not passed");
                    Engine.Step();
                    break;
                case "mouse":
                    if (words[1] != "press" && words[1] != "move" && words[1] != "release") throw new ArgumentException("press, move or release");
                    Input.mousePosition = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0f);
                    if (words[1] != "move") Input.SetMouseButton(0, words[1] == "press");
                    Engine.Step();
                    break;
                case "pick":
                    GameObject list = GameObject.Find(words[1]);
                    Dropdown dropdown = list == null ? null : list.GetComponent<Dropdown>();
                    int option = int.Parse(words[2], CultureInfo.InvariantCulture);
                    if (dropdown == null || option < 0 || option >= dropdown.options.Count) output.Add("no option " + words[2] + " on a dropdown " + words[1]);
                    else dropdown.value = option;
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
        }

        /// <summary>
        /// Calls a public method on each live component of the type, as an animation event does, or
        /// on the Nth of them (TYPE:N, from 0), as a click on one of several buttons does; or the
        /// engine's focus and pause messages. Any other method is refused.
        /// </summary>
        static List<string> Send(string typeName, string method, object[] args)
        {
            string[] typeAndIndex = typeName.Split(':');
            List<MonoBehaviour> targets = Engine.Behaviours(typeAndIndex[0]);
            if (typeAndIndex.Length > 1)
            {
                int n = int.Parse(typeAndIndex[1], CultureInfo.InvariantCulture);
                targets = n < targets.Count ? targets.GetRange(n, 1) : new List<MonoBehaviour>();
            }
            if (targets.Count == 0) return new List<string> { "no live " + typeName };
            foreach (MonoBehaviour b in targets)
            {
                MethodInfo m = Engine.FindMethod(b.GetType(), method, args.Length);
                if (m == null) return new List<string> { "no method " + method + " with " + args.Length + " arguments on " + typeName };
                if (!m.IsPublic && method != "OnApplicationFocus" && method != "OnApplicationPause")
                    return new List<string> { typeName + "." + method + " is not public: refused" };
            }
            foreach (MonoBehaviour b in targets) Engine.Call(b, method, args);
            return new List<string>();
        }

        /// <summary>Where an object with a tag stood at its first contact, and what it has touched since.</summary>
        class Contacts
        {
            public Vector3 From, Along;
            public readonly List<MonoBehaviour> Touched = new List<MonoBehaviour>();
        }

        readonly Dictionary<GameObject, Contacts> contacts = new Dictionary<GameObject, Contacts>();

        /// <summary>
        /// A contact between the object with the tag and the next live, active component of the type
        /// that it has not passed: not touched yet (one switched off since, as a pooled coin, is new
        /// again), and along the run from where the object stood at its first contact, the nearest
        /// ahead first. Both objects' components get OnTriggerEnter and OnCollisionEnter, as in the
        /// engine.
        /// </summary>
        bool Touch(string typeName, string tag)
        {
            GameObject other = GameObject.FindGameObjectWithTag(tag);
            if (other == null)
            {
                other = new GameObject(tag);
                other.tag = tag;
            }
            Contacts met;
            if (!contacts.TryGetValue(other, out met))
                contacts[other] = met = new Contacts { From = other.transform.position, Along = other.transform.forward };
            met.Touched.RemoveAll(b => !b.isActiveAndEnabled);
            MonoBehaviour target = Engine.Behaviours(typeName)
                .Where(b => b.isActiveAndEnabled && b.gameObject != other && !met.Touched.Contains(b))
                .OrderBy(b => Vector3.Dot(b.transform.position - met.From, met.Along) < 0f)
                .ThenBy(b => Vector3.Dot(b.transform.position - met.From, met.Along)).FirstOrDefault();
            if (target == null) return false;
            met.Touched.Add(target);
            Collider mine = target.GetComponent<Collider>() ?? target.gameObject.AddComponent<BoxCollider>();
            Collider theirs = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
            target.SendMessage("OnTriggerEnter", theirs);
            target.SendMessage("OnCollisionEnter", new Collision { collider = theirs });
            other.SendMessage("OnTriggerEnter", mine);
            other.SendMessage("OnCollisionEnter", new Collision { collider = mine });
            return true;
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
