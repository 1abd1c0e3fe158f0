// Stands in for the Unity engine (not rebuilt). Engine is the stand-in's own driver, not a Unity
// API: it holds the scene, builds registered scenes, and advances time frame by frame at a fixed
// Time.deltaTime, running Awake, Start, Update, Invoke timers, coroutines, triggers and Destroy as
// Unity orders them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float repeat;
        }

        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static bool building;
        internal static string pendingLevel;

        /// <summary>Scene builders by name, run by Application.LoadLevel.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        public static int frameCount { get; private set; }

        /// <summary>Every object of the scene, inactive ones too.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects; }
        }

        /// <summary>Forgets every object, timer and loaded prefab, and reads PlayerPrefs from the file given.</summary>
        public static void Reset(string playerPrefsFile)
        {
            foreach (GameObject gameObject in objects.ToList())
            {
                DestroyNow(gameObject);
            }
            timers.Clear();
            routines.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            quitRequested = false;
            Physics.Forget();
            PlayerPrefs.Use(playerPrefsFile);
        }

        /// <summary>Destroys what DontDestroyOnLoad did not keep, then builds the scene and wakes it.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            foreach (GameObject gameObject in objects.ToList())
            {
                if (!gameObject.transform.root.gameObject.keptOnLoad)
                {
                    DestroyNow(gameObject);
                }
            }
            int before = objects.Count;
            building = true;
            try
            {
                Scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject gameObject in objects.Skip(before).ToList())
            {
                if (gameObject.activeInHierarchy)
                {
                    Wake(gameObject);
                }
            }
            foreach (GameObject gameObject in objects.Take(before).ToList())
            {
                gameObject.SendMessage("OnLevelWasLoaded", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frameCount++;
            Time.time += FrameTime;
            foreach (MonoBehaviour behaviour in pendingStart.ToList())
            {
                if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    pendingStart.Remove(behaviour);
                    // Start is invoked here like any other method, so an IEnumerator Start only
                    // has its iterator created and none of its body runs, unlike Unity, which runs
                    // such a Start as a coroutine.
                    CallMethod(behaviour, "Start", null);
                }
            }
            foreach (GameObject gameObject in objects.ToList())
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (behaviour.enabled && behaviour.awakened && !pendingStart.Contains(behaviour))
                        {
                            CallMethod(behaviour, "Update", null);
                        }
                    }
                }
            }
            foreach (Timer timer in timers.Where(t => t.due <= Time.time + 1e-4f).OrderBy(t => t.due).ToList())
            {
                if (!timers.Contains(timer))
                {
                    continue;
                }
                if (timer.repeat >= 0f)
                {
                    timer.due += Math.Max(timer.repeat, FrameTime);
                }
                else
                {
                    timers.Remove(timer);
                }
                if (!timer.owner.destroyed)
                {
                    CallMethod(timer.owner, timer.method, null);
                }
            }
            foreach (Coroutine routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.resumeFrame < frameCount && routine.resumeAt <= Time.time + 1e-4f)
                {
                    Advance(routine);
                }
            }
            // Triggers are checked here, after Update, timers and coroutines, whereas Unity runs
            // physics and sends its trigger messages before Update in a frame.
            Physics.CheckTriggers();
            foreach (Object obj in pendingDestroy.ToList())
            {
                DestroyNow(obj);
            }
            pendingDestroy.Clear();
            if (pendingLevel != null)
            {
                LoadLevel(pendingLevel);
            }
        }

        /// <summary>Runs frames for the given time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4f);
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Step();
            }
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void ComponentAdded(Component component)
        {
            if (!building && component.gameObject.activeInHierarchy)
            {
                Awaken(component);
            }
        }

        internal static void WakeHierarchy(GameObject gameObject)
        {
            if (!building && gameObject.activeInHierarchy)
            {
                Wake(gameObject);
            }
        }

        private static void Wake(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToList())
            {
                Awaken(component);
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Wake(child.gameObject);
                }
            }
        }

        private static void Awaken(Component component)
        {
            if (component.awakened)
            {
                return;
            }
            component.awakened = true;
            if (component is MonoBehaviour behaviour)
            {
                CallMethod(behaviour, "Awake", null);
                pendingStart.Add(behaviour);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Neither this nor any other step sends OnDestroy, unlike Unity, which calls it on each
        /// destroyed behaviour.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            gameObject.destroyed = true;
            foreach (Component part in gameObject.components)
            {
                part.destroyed = true;
            }
            objects.Remove(gameObject);
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float time, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            Advance(coroutine);
            if (!coroutine.done)
            {
                routines.Add(coroutine);
            }
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                routines.Remove(coroutine);
                return;
            }
            coroutine.resumeFrame = frameCount;
            // Only WaitForSeconds delays a routine; any other yielded value resumes it on the next
            // frame, a yielded Coroutine included, whereas Unity waits for a yielded coroutine to
            // finish first.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }

        /// <summary>Calls a method by name, private ones too, with the value when it takes one.</summary>
        internal static bool CallMethod(Component target, string methodName, object value)
        {
            foreach (MethodInfo method in MethodsNamed(target.GetType(), methodName))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    method.Invoke(target, null);
                    return true;
                }
                if (parameters.Length == 1 && (value == null || parameters[0].ParameterType.IsInstanceOfType(value)))
                {
                    method.Invoke(target, new[] { value });
                    return true;
                }
            }
            return false;
        }

        private static readonly Dictionary<(Type, string), MethodInfo[]> methodsByName = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The type's methods of that name, its own first, then its bases' (looked up once).</summary>
        private static MethodInfo[] MethodsNamed(Type type, string methodName)
        {
            if (!methodsByName.TryGetValue((type, methodName), out MethodInfo[] methods))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type declaring = type; declaring != null && declaring != typeof(Component); declaring = declaring.BaseType)
                {
                    found.AddRange(declaring.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == methodName));
                }
                methods = found.ToArray();
                methodsByName[(type, methodName)] = methods;
            }
            return methods;
        }

        /// <summary>Instantiate: a copy of the object with its components' fields and its children.</summary>
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (Component component in map.Values.OfType<Component>())
            {
                foreach (FieldInfo field in Fields(component.GetType()))
                {
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }
            WakeHierarchy(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components.Skip(1))
            {
                Component part = (Component)Activator.CreateInstance(component.GetType(), true);
                part.gameObject = copy;
                // Every non-readonly field is copied, private and non-serialized ones too, and
                // only generic lists get a new list. Arrays and other class instances are shared
                // between source and copy, while Unity copies only serialized fields and gives
                // arrays and serializable classes their own copies.
                foreach (FieldInfo field in Fields(component.GetType()))
                {
                    object value = field.GetValue(component);
                    if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList fresh = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            fresh.Add(item);
                        }
                        value = fresh;
                    }
                    field.SetValue(part, value);
                }
                copy.components.Add(part);
                map[component] = part;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>A type by its name, from any loaded assembly.</summary>
        public static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null)
                ?? throw new ArgumentException("No type " + name);
        }

        /// <summary>Sets a field or property from its text form, as the inspector or a prefab file would.</summary>
        public static void SetMember(object target, string memberName, string text)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = target.GetType().GetField(memberName, flags);
            PropertyInfo property = field == null ? target.GetType().GetProperty(memberName, flags) : null;
            if (field == null && property == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no member " + memberName);
            }
            Type type = field != null ? field.FieldType : property.PropertyType;
            object value = Parse(type, text);
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }

        private static object Parse(Type type, string text)
        {
            if (type == typeof(string))
            {
                return text.Replace("\\n", "\n");
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Vector3))
            {
                float[] parts = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(parts[0], parts[1], parts[2]);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string part in text.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    list.Add(Parse(type.GetGenericArguments()[0], part.Trim()));
                }
                return list;
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
