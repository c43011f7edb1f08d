// Stand-in for the game engine's objects (UnityEngine): named objects with no art, sound or scene
// behind them, only the members that the game's scripts and the example call. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Texture : Object { }

    public class AudioClip : Object
    {
        public float length = 1;   // seconds: there is no sound data
    }

    /// <summary>There is no sound device: each sound started is recorded by its clip's name.</summary>
    public class AudioSource : Object
    {
        public static readonly List<string> started = new List<string>();
        public AudioClip clip;
        public bool loop;
        float endTime;

        public bool isPlaying { get { return Time.time < endTime; } }

        public void Play()
        {
            started.Add(clip.name);
            endTime = loop ? float.MaxValue : Time.time + clip.length;
        }

        public void Stop() { endTime = 0; }

        public void PlayOneShot(AudioClip oneShot) { started.Add(oneShot.name); }
    }

    public class Camera : Object
    {
        public Color backgroundColor;
    }

    public class GameObject : Object
    {
        static readonly Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>();

        public GameObject(string name)
        {
            this.name = name;
            scene[name] = this;
        }

        public static GameObject Find(string name)
        {
            GameObject found;
            return scene.TryGetValue(name, out found) ? found : null;
        }
    }

    public class MonoBehaviour : Object
    {
        readonly List<IEnumerator> running = new List<IEnumerator>();

        /// <summary>Runs the coroutine up to its first yield; RunCoroutines resumes it in later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                running.Add(routine);
        }

        /// <summary>The host calls this once a frame: each coroutine whose request has ended goes on.</summary>
        public void RunCoroutines()
        {
            foreach (IEnumerator routine in running.ToArray())
            {
                WWW request = routine.Current as WWW;
                if ((request == null || request.isDone) && !routine.MoveNext())
                    running.Remove(routine);
            }
        }
    }

    public static class Resources
    {
        /// <summary>No art is shipped: a blank texture named by its path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            return new Texture { name = path };
        }
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit() { hasQuit = true; }
    }

    /// <summary>Kept in a plain text file, one "key TAB value" a line, written on every change.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, string> values;
        static string loadedPath;

        static Dictionary<string, string> Values()
        {
            if (values == null || loadedPath != path)
            {
                values = new Dictionary<string, string>();
                loadedPath = path;
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] pair = line.Split('\t', 2);
                        if (pair.Length == 2)
                            values[pair[0]] = pair[1];
                    }
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
                lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(path, lines);
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Values().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
