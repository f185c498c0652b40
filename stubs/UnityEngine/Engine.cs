// Stand-in for the engine's frame loop and scene loading, not the engine: the start builds each
// scene in code, holds keys and runs the frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // The loaded scene: its root objects are this transform's children.
        public static Transform scene = new Transform();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(float due, IEnumerator routine)> timers = new List<(float, IEnumerator)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static float now;

        internal static void Clear()
        {
            scene = new Transform();
            timers.Clear();
            touching.Clear();
        }

        // The active objects under t, parents first, or all of them.
        internal static IEnumerable<GameObject> Objects(Transform t, bool all = false) =>
            t.children.Where(c => all || c.gameObject.activeSelf).SelectMany(c => Objects(c, all).Prepend(c.gameObject));

        internal static IEnumerable<Collider> Colliders() =>
            Objects(scene).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled);

        // Runs a coroutine up to its next yield; it goes on when its wait is over.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                timers.Add((now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
        }

        // One frame, with these keys held.
        public static void Frame(params KeyCode[] keys)
        {
            Input.Hold(keys);
            now += Time.deltaTime;
            Transform loaded = scene;
            List<Component> components = Objects(loaded).SelectMany(g => g.components).ToList();
            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in Objects(loaded, true).SelectMany(g => g.components).OfType<MonoBehaviour>().Except(scripts))
                b.awake = false;
            foreach (MonoBehaviour b in scripts.Where(b => !b.awake))
            {
                b.awake = true;
                b.Send("OnEnable");
            }
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (Component c in components)
                c.Tick();

            List<Collider> colliders = Colliders().ToList();
            HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>(
                from a in colliders from b in colliders
                where a != b && (a.isTrigger || b.isTrigger) && a.Overlaps(b) select (a, b));
            foreach ((Collider a, Collider b) in touching.Except(pairs).ToList())
                a.gameObject.Send("OnTriggerExit", b);
            foreach ((Collider a, Collider b) in pairs.Except(touching).ToList())
                a.gameObject.Send("OnTriggerEnter", b);
            touching = pairs;

            foreach (var timer in timers.Where(t => t.due <= now + 0.001f).ToList())
            {
                timers.Remove(timer);
                Run(timer.routine);
                if (scene != loaded)
                    return;
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.enabled))
                b.Send("Update");

            foreach (Object o in doomed)
            {
                if (o is GameObject g)
                    g.transform.SetParent(null);
                else
                    ((Component)o).gameObject.components.Remove((Component)o);
            }
            doomed.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // What builds each scene, by name: the start fills it, as there are no scene files.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string loaded;

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("scene " + sceneName + " loaded");
            Engine.Clear();
            loaded = sceneName;
            scenes[sceneName]();
        }

        public static void UnloadSceneAsync(string sceneName)
        {
            Console.WriteLine("scene " + sceneName + (loaded == sceneName ? " unloaded" : " is not loaded"));
            if (loaded == sceneName)
            {
                Engine.Clear();
                loaded = null;
            }
        }
    }
}
