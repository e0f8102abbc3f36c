// Stand-in for the Unity engine's player loop and its static services (Input, Time, Screen,
// Application, Debug, RenderSettings, AudioListener, PlayerPrefs, Resources, Random). Engine, the
// frame loop and the feeding of input, is the one part that is no Unity API: the host and the
// tests call it where Unity would run the frames itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static bool started;
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The objects in the scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Empties the scene; the saved prefs are read again from their file at first use.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            started = false;
            Input.Set(null, default);
            Resources.assets.Clear();
            PlayerPrefs.values = null;
            // A fixed seed, so that a run of the same commands plays the same round again.
            Random.generator = new System.Random(1);
            RenderSettings.ambientLight = default;
            AudioListener.volume = 1;
            EventSystem.current = null;
        }

        /// <summary>
        /// One frame: Awake on the first, then Start for behaviours newly enabled, Update for the
        /// enabled ones on active objects, clicks, triggers and the deferred destroys.
        /// </summary>
        public static void Frame()
        {
            if (!started)
            {
                started = true;
                foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToList())
                {
                    g.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.AwakeOnce());
                }
            }
            foreach (MonoBehaviour behaviour in Running(false))
            {
                if (!behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running(true))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            EventSystem.current?.Process();
            Triggers();
            foreach (Object obj in destroyed.Distinct().ToList())
            {
                Remove(obj);
            }
            destroyed.Clear();
        }

        /// <summary>The behaviours on active objects; for the updates, only those started and enabled now.</summary>
        static List<MonoBehaviour> Running(bool updating)
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                          .Where(b => !updating || b.enabled && b.started).ToList();
        }

        /// <summary>A trigger box that starts to overlap another box tells the behaviours of both.</summary>
        static void Triggers()
        {
            List<BoxCollider> boxes = Boxes().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    (BoxCollider a, BoxCollider b) = (boxes[i], boxes[j]);
                    if ((a.isTrigger || b.isTrigger) && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call("OnTriggerEnter", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call("OnTriggerEnter", a));
                    }
                }
            }
            touching = now;
        }

        /// <summary>The enabled boxes on active objects.</summary>
        internal static IEnumerable<BoxCollider> Boxes()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled);
        }

        static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (GameObject part in g.Tree())
                {
                    part.destroyed = true;
                    objects.Remove(part);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        /// <summary>A tap is a touch and mouse button 0 together: a press frame and a release frame.</summary>
        public static void Tap(Vector2 point)
        {
            Drag(point, point, 0);
        }

        /// <summary>Press at from, move to to over the given seconds, release there.</summary>
        public static void Drag(Vector2 from, Vector2 to, float seconds)
        {
            int moves = (int)Math.Round(seconds * 60);
            Input.Set(from, TouchPhase.Began);
            Frame();
            for (int i = 1; i <= moves; i++)
            {
                Input.Set(from + new Vector2((to.x - from.x) * i / moves, (to.y - from.y) * i / moves), TouchPhase.Moved);
                Frame();
            }
            Input.Set(to, TouchPhase.Ended);
            Frame();
            Input.Set(null, default);
        }

        /// <summary>A key down frame, then a key up frame.</summary>
        public static void Key(KeyCode key)
        {
            Input.keyDown = key;
            Frame();
            Input.keyDown = KeyCode.None;
            Input.keyUp = key;
            Frame();
            Input.keyUp = KeyCode.None;
        }
    }

    public enum KeyCode { None, Space, D, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static KeyCode keyDown, keyUp;
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && touchCount > 0 && current[0].phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && touchCount > 0 && current[0].phase != TouchPhase.Ended;
        public static bool GetMouseButtonUp(int button) => button == 0 && touchCount > 0 && current[0].phase == TouchPhase.Ended;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        public static bool GetKeyUp(KeyCode key) => key == keyUp;

        /// <summary>One finger, which is also the mouse, at the point in the given phase; none for null.</summary>
        internal static void Set(Vector2? point, TouchPhase phase)
        {
            current = point == null ? new Touch[0] : new[] { new Touch { phase = phase, position = point.Value } };
            mousePosition = point ?? (Vector2)mousePosition;
            keyDown = keyUp = KeyCode.None;
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static event Action quitting;

        public static void OpenURL(string url) => Console.WriteLine("open: " + url);

        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, a "key TAB value" line each.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => Values.TryGetValue(key, out string v) ? int.Parse(v) : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>Stand-in only: registers an asset under a path and takes it out of the scene, as a prefab is.</summary>
        public static void Add(string path, GameObject asset)
        {
            foreach (GameObject part in asset.Tree())
            {
                Engine.objects.Remove(part);
            }
            assets[path] = asset;
        }
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random(1);

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        public static int RandomRange(int min, int max) => Range(min, max);
    }
}
