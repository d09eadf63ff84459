// Stand-in for Unity's player loop and scene loading, the host's side of the engine stand-in: it
// keeps the loaded scene, builds the scenes that the host registers in build order, and steps
// frames with the game seconds that the host chooses, calling Awake, Start, Update and coroutines
// as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>The scenes in build order: a name and what creates its objects.</summary>
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string Name, Action Build)>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static int? pendingScene;
        internal static double time;
        internal static int frame;
        static bool loading;

        /// <summary>The loaded scene's root objects, in order.</summary>
        public static IEnumerable<GameObject> Roots => roots.ToList();

        /// <summary>Takes an object out of the scene: an asset such as a prefab, which gets no Awake or Update and which FindObjectsOfType does not see.</summary>
        public static GameObject Asset(GameObject gameObject)
        {
            roots.Remove(gameObject);
            return gameObject;
        }

        /// <summary>One frame in which the given game seconds pass: every pending Start, then Update, then the coroutines that are due; destroys and a scene load take effect at its end.</summary>
        public static void Step(float seconds)
        {
            time += seconds;
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.started && Live(behaviour)) { behaviour.started = true; Call(behaviour, "Start"); }
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started && Live(behaviour)) Call(behaviour, "Update");
            foreach (MonoBehaviour behaviour in Behaviours())
                foreach (Coroutine coroutine in behaviour.coroutines?.ToList() ?? new List<Coroutine>())
                    if (Live(behaviour) && behaviour.coroutines.Contains(coroutine) && coroutine.frame < frame && time >= coroutine.resumeAt)
                    {
                        Guard(coroutine.Advance);
                        if (coroutine.done) behaviour.coroutines.Remove(coroutine);
                    }
            destroyQueue.ToList().ForEach(Kill);
            destroyQueue.Clear();
            if (pendingScene is int index)
            {
                pendingScene = null;
                roots.ToList().ForEach(Kill);
                loading = true;
                Scenes[index].Build();
                loading = false;
                roots.ToList().ForEach(Wake);
            }
        }

        /// <summary>As at a new run: no scene, PlayerPrefs read again from their file, nobody signed in, no achievements recorded.</summary>
        public static void Reset()
        {
            roots.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            PlayerPrefs.loadedFrom = null;
            Social.localUser = new SocialPlatforms.Impl.LocalUser();
            Social.achievements.Clear();
        }

        /// <summary>Runs a script's code as Unity does: an exception is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log(e is TargetInvocationException ? e.InnerException : e); }
        }

        internal static IEnumerable<GameObject> ActiveObjects() =>
            roots.ToList().SelectMany(root => root.SelfAndDescendants()).Where(gameObject => gameObject.activeInHierarchy);

        static List<MonoBehaviour> Behaviours() =>
            ActiveObjects().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).Where(behaviour => behaviour.awoken).ToList();

        static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Awake once per behaviour, the first time its object is active in the hierarchy.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.awoken) { behaviour.awoken = true; Call(behaviour, "Awake"); }
            foreach (Transform child in gameObject.transform) Wake(child.gameObject);
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            roots.Remove(gameObject);
            foreach (GameObject each in gameObject.SelfAndDescendants())
            {
                each.destroyed = true;
                each.components.ForEach(component => component.destroyed = true);
            }
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (info != null) Guard(() => info.Invoke(behaviour, null));
        }
    }
}
