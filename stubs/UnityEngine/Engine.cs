// A plain stand-in for the Unity engine, not the engine itself: the frame loop in game time,
// coroutines, deferred scene loading and destroying, as ../shared/ENGINE.md describes. Engine is
// the host's handle on it; the rest of this file stands in for the engine's own classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float ResumeAt;
        }

        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Object> destroys = new List<Object>();
        private static string pendingScene;

        internal static Scene ActiveScene;
        private static float now;
        internal const float DeltaTime = 0.02f;

        /// <summary>The loaded scene's objects and the kept ones, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects; } }

        /// <summary>
        /// Starts play anew, as the engine reloads its scripts: no scenes, objects or handlers, and
        /// the static fields of the game's behaviours (their singletons) cleared.
        /// </summary>
        public static void Reset()
        {
            sceneBuilders.Clear();
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            pendingScene = null;
            ActiveScene = new Scene();
            now = 0f;
            SceneManager.Reset();
            Application.Reset();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == "UnityEngine"))
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)))
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && !field.IsLiteral && !field.FieldType.IsValueType)
                        {
                            field.SetValue(null, null);
                        }
                    }
                }
            }
        }

        /// <summary>Registers the code that builds a scene's objects when that scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        private static bool Idle
        {
            get
            {
                return routines.Count == 0 && pendingScene == null && destroys.Count == 0
                    && !Active().Any(o => o.components.Any(c => !c.started));
            }
        }

        public static void RunUntilIdle()
        {
            do
            {
                Frame();
            }
            while (!Idle);
        }

        /// <summary>One frame: Start, Update, coroutines, pending destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            now += DeltaTime;
            Component[] components = Active().SelectMany(o => o.components).ToArray();
            foreach (Component component in components.Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            foreach (Component component in components)
            {
                if (!component.destroyed)
                {
                    Call(component, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (Stopped(routine.Owner) || (now >= routine.ResumeAt && !Step(routine)))
                {
                    routines.Remove(routine);
                }
            }
            foreach (Object target in destroys.ToArray())
            {
                Remove(target);
            }
            destroys.Clear();
            if (pendingScene != null)
            {
                Load();
            }
        }

        private static IEnumerable<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy).ToArray();
        }

        /// <summary>Calls a lifecycle method declared on the most derived class that has one.</summary>
        private static void Call(Component component, string method)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(component, null);
                    return;
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { Owner = owner, Body = body };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        private static bool Step(Routine routine)
        {
            if (!routine.Body.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = routine.Body.Current as WaitForSeconds;
            // Half a step past now resumes on the next frame; the small margin absorbs rounding.
            routine.ResumeAt = wait != null ? now + wait.seconds - DeltaTime / 100f : now + DeltaTime / 2f;
            return true;
        }

        /// <summary>
        /// Here a coroutine ends only when its behaviour or its GameObject is destroyed; Unity also
        /// stops it when the GameObject is deactivated.
        /// </summary>
        private static bool Stopped(MonoBehaviour owner)
        {
            return owner.destroyed || owner.gameObject.destroyed;
        }

        internal static void Add(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        /// <summary>New GameObjects join the scene only while a scene is being built; others are prefabs.</summary>
        internal static bool Building { get; private set; }

        internal static void Destroy(Object target)
        {
            destroys.Add(target);
        }

        private static void Remove(Object target)
        {
            Component component = target as Component;
            if (component != null)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)target;
            gameObject.transform.SetParent(null);
            foreach (GameObject part in gameObject.transform.Hierarchy())
            {
                part.destroyed = true;
                objects.Remove(part);
            }
        }

        internal static void RequestLoad(string name)
        {
            pendingScene = name;
        }

        private static void Load()
        {
            Scene old = ActiveScene;
            ActiveScene = new Scene(pendingScene);
            Action build = sceneBuilders[pendingScene];
            pendingScene = null;
            foreach (GameObject gone in objects.Where(o => !o.transform.root.gameObject.kept).ToArray())
            {
                gone.destroyed = true;
                objects.Remove(gone);
            }
            int first = objects.Count;
            Building = true;
            build();
            Building = false;
            Awake(objects.Skip(first).ToArray());
            SceneManager.RaiseActiveSceneChanged(old, ActiveScene);
        }

        internal static void Awake(IEnumerable<GameObject> made)
        {
            foreach (Component component in made.SelectMany(o => o.components).ToArray())
            {
                Call(component, "Awake");
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds a frame here, where Unity gives the time the last frame took.
        /// </summary>
        public static float deltaTime { get { return Engine.DeltaTime; } }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Here Quit only raises quitting, and play goes on; a Unity player closes.
        /// </summary>
        public static void Quit()
        {
            if (quitting != null)
            {
                quitting();
            }
        }

        internal static void Reset()
        {
            quitting = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; private set; }

        internal Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Takes effect at the end of the frame, not at once.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return Engine.ActiveScene;
        }

        internal static void RaiseActiveSceneChanged(Scene old, Scene loaded)
        {
            if (activeSceneChanged != null)
            {
                activeSceneChanged(old, loaded);
            }
        }

        internal static void Reset()
        {
            activeSceneChanged = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
