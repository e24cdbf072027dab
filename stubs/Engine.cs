// Stand-in for the Unity engine's player loop: the world of live objects, the life cycle of the
// scripts, coroutines, Instantiate and Destroy. A host builds a scene in code and calls Step or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: frames of a fixed 1/60 s, quitting and a clean world.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long in this stub, unlike Unity, where frame time varies
        /// from frame to frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static long frame;

        /// <summary>
        /// Set by Application.Quit, so that a host's loop can end.
        /// </summary>
        public static bool HasQuit { get; private set; }

        internal static double Now => frame * (double)FrameTime;

        /// <summary>
        /// Runs frames: audio moves on, then Start and Update, coroutines, LateUpdate and the
        /// destruction due.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                foreach (AudioSource source in Find<AudioSource>(true).ToList())
                {
                    source.Advance(FrameTime);
                }
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (Runs(behaviour) && !behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    if (Runs(behaviour))
                    {
                        Call(behaviour, "Update");
                    }
                }
                foreach (Coroutine coroutine in coroutines.ToList())
                {
                    if (frame >= coroutine.resumeFrame && Now >= coroutine.resumeTime - 1e-6)
                    {
                        Resume(coroutine);
                    }
                }
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (Runs(behaviour) && behaviour.started)
                    {
                        Call(behaviour, "LateUpdate");
                    }
                }
                List<Object> due = destroys.Where(d => d.due <= Now + 1e-6).Select(d => d.target).ToList();
                destroys.RemoveAll(d => d.due <= Now + 1e-6);
                due.ForEach(DestroyNow);
            }
        }

        /// <summary>
        /// Runs as many frames as the given seconds hold.
        /// </summary>
        public static void Run(float seconds)
        {
            Step((int)Math.Round(seconds / FrameTime));
        }

        /// <summary>
        /// Destroys every object and clears time, coroutines, PlayerPrefs and the controller.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToList())
            {
                DestroyNow(gameObject);
            }
            coroutines.Clear();
            destroys.Clear();
            frame = 0;
            HasQuit = false;
            PlayerPrefs.DeleteAll();
            Valve.VR.SteamVR_Settings.instance.trackingSpace = Valve.VR.ETrackingUniverseOrigin.TrackingUniverseStanding;
            Valve.VR.SteamVR_Actions.default_Haptic.pulses.Clear();
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Call(behaviour, "OnApplicationQuit");
            }
            HasQuit = true;
        }

        /// <summary>
        /// Live objects of a type in the order they were made: GameObjects, or components.
        /// </summary>
        internal static IEnumerable<T> Find<T>(bool activeOnly) where T : Object
        {
            IEnumerable<GameObject> found = objects.Where(o => !activeOnly || o.activeInHierarchy);
            if (typeof(T) == typeof(GameObject))
            {
                return found.Cast<T>();
            }
            return found.SelectMany(o => o.components.OfType<T>());
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Find<MonoBehaviour>(false).ToList();
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls a script's own parameterless method by name, if it has one; an exception is
        /// logged, as the engine does, and the frame goes on.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body in this stub, unlike Unity, which runs such a Start as a coroutine.
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Attach(GameObject gameObject, Component component)
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
        }

        /// <summary>
        /// Awake once, then OnEnable, for a component whose object has become active.
        /// </summary>
        internal static void Activate(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour.destroyed)
                {
                    Call(behaviour, "OnEnable");
                }
            }
            component.OnActivated();
        }

        internal static void SetActive(GameObject gameObject, bool value)
        {
            bool wasActive = gameObject.activeInHierarchy;
            gameObject.active = value;
            ActivityChanged(gameObject, wasActive);
        }

        /// <summary>
        /// Tells the object and its active children that they became active or inactive.
        /// </summary>
        internal static void ActivityChanged(GameObject gameObject, bool wasActive)
        {
            bool isActive = gameObject.activeInHierarchy;
            if (isActive == wasActive || gameObject.destroyed)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToList())
            {
                if (isActive)
                {
                    Activate(component);
                }
                else
                {
                    coroutines.RemoveAll(c => ReferenceEquals(c.owner, component));
                    // Scripts get no OnDisable on deactivation in this stub, unlike Unity, which
                    // calls OnDisable on each enabled script.
                    component.OnDeactivated();
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivityChanged(child.gameObject, wasActive);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its seconds.
        /// </summary>
        private static void Resume(Coroutine coroutine)
        {
            if (!coroutines.Contains(coroutine))
            {
                return;
            }
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds waits one frame in this stub, including
            // a nested coroutine. Unity waits for a yielded coroutine to finish.
            coroutine.resumeTime = Now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add((target, Now + delay));
        }

        /// <summary>
        /// Removes an object: a GameObject with its children, components and their coroutines; the
        /// scripts that woke get OnDestroy.
        /// </summary>
        private static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed)
            {
                return;
            }
            target.destroyed = true;
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.awoken)
                    {
                        // A destroyed GameObject's scripts get OnDestroy but no OnDisable first,
                        // unlike Unity, which calls OnDisable on enabled scripts before OnDestroy.
                        Call(behaviour, "OnDestroy");
                    }
                    component.destroyed = true;
                    coroutines.RemoveAll(c => ReferenceEquals(c.owner, component));
                }
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                // A component destroyed on its own gets no OnDestroy here, unlike Unity, which
                // calls OnDestroy on a destroyed script that had woken.
                component.gameObject.components.Remove(component);
                coroutines.RemoveAll(c => ReferenceEquals(c.owner, component));
            }
        }

        /// <summary>
        /// Copies an object with its children and components as a new root named "(Clone)";
        /// references inside the copied hierarchy point at their copies.
        /// </summary>
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in copies.Where(p => p.Key is Component).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, copies);
            }
            ActivityChanged(copy, false);
            return (T)copies[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, hideFlags = source.hideFlags, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                Attach(copy, componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, copies);
                childCopy.transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Copies the fields the engine would serialize: public ones and those marked SerializeField.
        /// </summary>
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            if (source is Behaviour behaviour)
            {
                ((Behaviour)copy).enabled = behaviour.enabled;
            }
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                    {
                        field.SetValue(copy, Remap(field.GetValue(source), copies));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case Object target:
                    return copies.TryGetValue(target, out Object copy) ? copy : target;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < arrayCopy.Length; i++)
                    {
                        arrayCopy.SetValue(Remap(arrayCopy.GetValue(i), copies), i);
                    }
                    return arrayCopy;
                case UnityEvent unityEvent:
                    return unityEvent.Copy(target => (Object)Remap(target, copies));
                default:
                    // Lists and plain serializable objects are shared between the original and the
                    // clone in this stub. Unity's Instantiate gives the clone its own copies, with
                    // the references inside remapped.
                    return value;
            }
        }
    }
}
