// Stand-in for the Unity engine, not Unity itself: the host side that plays a scene. It builds
// the scene to load, calls Awake, Start and Update, sends the trigger messages and runs the Invoke
// timers, one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60;

        internal class Timer
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int sceneToLoad = -1;
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static string sceneName { get; private set; }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// One frame: a scene asked for loads first, then Start for scripts that have not started,
        /// trigger messages, Update for active objects and the timers that are due.
        /// </summary>
        public static void Frame()
        {
            if (sceneToLoad >= 0)
                Load();
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour behaviour in running.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Touch();
            foreach (MonoBehaviour behaviour in running.Where(b => b != null && b.gameObject.activeInHierarchy))
                Call(behaviour, "Update");
            foreach (Timer timer in timers.OrderBy(t => t.due).ToList())
            {
                if (!timers.Contains(timer) || timer.due > Time.time)
                    continue;
                if (timer.rate > 0)
                    timer.due += timer.rate;
                else
                    timers.Remove(timer);
                Call(timer.target, timer.method);
            }
            Input.EndFrame();
        }

        static void Load()
        {
            objects.ToList().ForEach(Object.Destroy);
            timers.Clear();
            contacts.Clear();
            Action build;
            (sceneName, build) = scenes[sceneToLoad];
            sceneToLoad = -1;
            build();
            foreach (MonoBehaviour behaviour in Running())
                Call(behaviour, "Awake");
        }

        static List<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Sphere overlaps between each object with a Rigidbody and every other collider; a change
        /// sends OnTriggerEnter or OnTriggerExit to the trigger object's scripts, then to the body's.
        /// </summary>
        static void Touch()
        {
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            foreach (Collider body in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (Collider other in colliders.Where(c => c != body))
                {
                    Vector3 a = body.transform.position, b = other.transform.position;
                    float reach = body.radius + other.radius;
                    bool touching = (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z) < reach * reach;
                    if (touching == contacts.Contains((body, other)))
                        continue;
                    string message = touching ? "OnTriggerEnter" : "OnTriggerExit";
                    if (touching)
                        contacts.Add((body, other));
                    else
                        contacts.Remove((body, other));
                    other.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, message, body));
                    body.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => Call(s, message, other));
                }
        }

        /// <summary>
        /// Calls a script's method by name, public or private, when the script has it.
        /// </summary>
        static void Call(MonoBehaviour target, string method, params object[] arguments)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : arguments, null);
        }
    }
}
