// Stand-in for the Unity engine, not Unity itself: the components, values and services that the
// game's scripts call. No rendering, physics engine or audio output: what would be seen or heard
// is remembered so that it can be shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    /// <summary>
    /// A sphere of the given radius is enough for the triggers here.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
    }

    /// <summary>
    /// Remembers each bool and how many times each trigger was set.
    /// </summary>
    public class Animator : Component
    {
        public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = parameters.TryGetValue(name, out object count) ? (int)count + 1 : 1;
    }

    public class Animation : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public int oneShotsPlayed { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShotsPlayed++;
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Finds path under the Resources folder beside the program, whatever the file's ending;
        /// null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length > 0;
            return found ? new T { name = Path.GetFileName(path) } : null;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Game time: both values follow timeScale, so 0 stops movement and timers.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit() => quitRequested = true;
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, D, S, W, Mouse0, Mouse1
    }

    /// <summary>
    /// Held keys read as the default input manager's axes, without smoothing; the host feeds the
    /// keys in between frames.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
                held.Remove(key);
            else if (held.Add(key))
                down.Add(key);
        }

        internal static void EndFrame() => down.Clear();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Held(KeyCode.D, KeyCode.RightArrow) - Held(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Held(KeyCode.W, KeyCode.UpArrow) - Held(KeyCode.S, KeyCode.DownArrow);
                case "Jump": return Held(KeyCode.Space);
                case "Submit": return Held(KeyCode.Return);
                default: throw new ArgumentException("Input Axis " + axisName + " is not set up");
            }
        }

        static float Held(params KeyCode[] keys) => keys.Any(held.Contains) ? 1 : 0;
    }
}
