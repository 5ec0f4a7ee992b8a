/*
 * Stand-in for the engine: the player loop, coroutines and scene loading, plus the few members
 * that only the host and the tests call (Register, Load, Frame, Run, Press, Prefab, Find). Frames
 * have a fixed Time.deltaTime; nothing is drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double due;
            public bool stopped;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static string loading;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;

        public static string sceneName { get; private set; }
        public static bool quit { get; internal set; }
        internal static double time => frame / 60.0;

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        /// <summary>
        /// Destroys the loaded scene's objects, builds the named scene and awakes all of it.
        /// </summary>
        public static void Load(string scene)
        {
            foreach (Transform root in roots.ToList())
            {
                Remove(root.owner);
            }
            routines.Clear();
            destroying.Clear();
            loading = null;
            sceneName = scene;
            building = true;
            builders[scene]();
            building = false;
            foreach (Transform root in roots.ToList())
            {
                Awaken(root.owner);
            }
        }

        /// <summary>
        /// Takes a new object out of the scene: it gets no messages and serves Instantiate.
        /// </summary>
        public static GameObject Prefab(GameObject obj)
        {
            roots.Remove(obj.rect);
            return obj;
        }

        public static void Press(string button)
        {
            pressed.Add(button);
        }

        /// <summary>
        /// Names from a root object joined by '/'; the first match is taken at each step.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            Transform found = roots.FirstOrDefault(root => root.name == names[0]);
            for (int i = 1; i < names.Length && found; i++)
            {
                found = found.Find(names[i]);
            }
            return found ? found.owner : null;
        }

        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(root => Tree(root));
        }

        static IEnumerable<GameObject> Tree(Transform top)
        {
            return new[] { top.owner }.Concat(top.children.ToList().SelectMany(child => Tree(child)));
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start, Update, the due coroutines, LateUpdate and FixedUpdate, layout, then
        /// the destroys and the scene load asked for in it.
        /// </summary>
        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> behaviours = Objects().Where(obj => obj.activeInHierarchy)
                .SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(Listening))
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Listening(b)))
            {
                Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.Where(r => r.frame < frame && r.due <= time + 1e-6).ToList())
            {
                Step(routine);
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Listening(b)))
            {
                Send(behaviour, "LateUpdate");
                // FixedUpdate is sent here once per frame, after LateUpdate. Unity instead runs it
                // on its fixed timestep, zero or more times per frame, ahead of Update.
                Send(behaviour, "FixedUpdate");
            }
            foreach (UI.HorizontalOrVerticalLayoutGroup group in Objects().Where(obj => obj.activeInHierarchy)
                .SelectMany(obj => obj.components.OfType<UI.HorizontalOrVerticalLayoutGroup>()).Where(g => g.enabled))
            {
                group.Arrange();
            }
            foreach (Object obj in destroying.ToList())
            {
                if (obj is GameObject gameObject && !gameObject.destroyed)
                {
                    Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component.owner.components.Remove(component);
                    component.destroyed = true;
                }
            }
            destroying.Clear();
            pressed.Clear();
            if (loading != null)
            {
                Load(loading);
            }
        }

        static bool Listening(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.destroyed && behaviour.owner.activeInHierarchy;
        }

        static void Remove(GameObject obj)
        {
            obj.rect.Attach(null);
            roots.Remove(obj.rect);
            foreach (GameObject part in Tree(obj.rect))
            {
                part.destroyed = true;
                part.components.ForEach(component => component.destroyed = true);
            }
        }

        internal static bool InScene(GameObject obj)
        {
            Transform top = obj.rect;
            while (top.parentTransform != null)
            {
                top = top.parentTransform;
            }
            return !building && roots.Contains(top);
        }

        /// <summary>
        /// Awake goes to every script in the tree, including those on inactive objects. Unity holds
        /// back Awake on an inactive object until it is activated.
        /// </summary>
        internal static void Awaken(GameObject obj)
        {
            foreach (GameObject part in Tree(obj.rect))
            {
                part.components.OfType<MonoBehaviour>().ToList().ForEach(Awaken);
            }
        }

        internal static void Awaken(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Send(behaviour, "Awake");
            }
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = messages[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much
        /// simulated time. It ends with its object, when stopped, or on an exception.
        /// </summary>
        static void Step(Routine routine)
        {
            bool goesOn = false;
            // A coroutine here keeps running while its object is inactive. Unity stops an object's
            // coroutines when that object is deactivated.
            if (!routine.stopped && !routine.owner.destroyed)
            {
                try
                {
                    goesOn = routine.body.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            if (!goesOn || routine.stopped)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.due = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }
}
