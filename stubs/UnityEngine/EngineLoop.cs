// Plain stand-in for the Unity engine (not Unity): its player loop, time, coroutines and scene
// loading. The host (example/) builds scenes through Build and drives the game with Frame and
// Contact; every frame lasts a fixed 1/60 s of real time, so every run is repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A plain field that the host or the scripts can write, where Unity's Time.deltaTime is
        /// read-only.
        /// </summary>
        public static float deltaTime;
        public static float timeScale = 1f, fixedDeltaTime = 0.02f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float time;

        public WaitForSecondsRealtime(float time)
        {
            this.time = time;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool dead, realtime;
        internal int frame;
        internal double until;
    }

    public static class EngineLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        // Build index -> the host's code that makes that scene.
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        internal static readonly List<Object> doomed = new List<Object>();
        internal static int sceneIndex = -1, pendingScene = -1;

        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;
        static int frame;
        static double scaledTime, fixedTime;

        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            doomed.Clear();
            routines.Clear();
            Input.keys.Clear();
            Input.axes.Clear();
            PlayerPrefs.DeleteAll();
            sceneIndex = pendingScene = -1;
            scaledTime = fixedTime = frame = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
        }

        // Makes objects as a scene file holds them: no message runs until the whole scene is made,
        // then the active ones get Awake and OnEnable in the order they were made.
        public static void Build(Action builder)
        {
            int first = objects.Count;
            loading = true;
            try
            {
                builder();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
            {
                Refresh(go);
            }
        }

        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                LoadScene();
            }
            frame++;
            float delta = Time.timeScale / 60f;
            scaledTime += delta;
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(s => s.isOn && !s.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            while (fixedTime + Time.fixedDeltaTime <= scaledTime + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Active<Rigidbody>().ForEach(body => body.Step(Time.fixedDeltaTime));
            }
            Time.deltaTime = delta;
            Send("Update");
            foreach (Coroutine routine in routines.ToList())
            {
                if (!routine.dead && frame > routine.frame && (routine.realtime ? frame / 60.0 : scaledTime) >= routine.until - 1e-6)
                {
                    Advance(routine);
                }
            }
            routines.RemoveAll(r => r.dead);
            Send("LateUpdate");

            List<Object> ending = doomed.ToList();
            doomed.Clear();
            ending.ForEach(Kill);
        }

        // A contact between two active objects with colliders. If either collider is a trigger both
        // get OnTriggerEnter with the other's collider, else both get OnCollisionEnter.
        public static bool Contact(GameObject a, GameObject b)
        {
            Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
            if (!colliderA || !colliderB || !a.activeInHierarchy || !b.activeInHierarchy)
            {
                return false;
            }
            // Unlike Unity, neither object needs a Rigidbody for these messages to be sent.
            bool trigger = colliderA.isTrigger || colliderB.isTrigger;
            Touch(a, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? colliderB : new Collision(b));
            Touch(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? colliderA : new Collision(a));
            return true;
        }

        static void Touch(GameObject go, string message, object other)
        {
            go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, other));
        }

        static List<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
            {
                if (b.isOn)
                {
                    Call(b, message);
                }
            }
        }

        // Calls the named method of a script, if it has one; an exception is printed and the game
        // goes on, as in Unity.
        internal static bool Call(Component target, string message, object arg = null)
        {
            string key = target.GetType().FullName + "." + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length > 0 && arg is IConvertible && !parameters[0].ParameterType.IsInstanceOfType(arg))
            {
                arg = Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture);
            }
            try
            {
                method.Invoke(target, parameters.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
            return true;
        }

        // Awake once when the object is first active, then OnEnable or OnDisable as the script turns
        // on or off; an inactive object's coroutines stop.
        internal static void Refresh(GameObject go)
        {
            if (loading)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool on = active && b.enabled;
                if (!active && b is MonoBehaviour script)
                {
                    script.StopAllCoroutines();
                }
                if (on != b.isOn)
                {
                    b.isOn = on;
                    Call(b, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        // Runs the body at once up to its first yield.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine routine = new Coroutine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
            return routine;
        }

        static void Advance(Coroutine routine)
        {
            try
            {
                routine.dead = !routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                routine.dead = true;
            }
            if (routine.dead)
            {
                return;
            }
            object wait = routine.body.Current;
            WaitForSeconds scaled = wait as WaitForSeconds;
            WaitForSecondsRealtime real = wait as WaitForSecondsRealtime;
            routine.frame = frame;
            routine.realtime = real != null;
            // Any other yielded value, such as null or another Coroutine, resumes on the next
            // frame, while Unity waits for a yielded Coroutine to finish.
            routine.until = scaled != null ? scaledTime + scaled.seconds : real != null ? frame / 60.0 + real.time : 0;
        }

        static void Kill(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null && !go.destroyed)
            {
                go.transform.children.ToList().ForEach(child => Kill(child.gameObject));
                go.destroyed = true;
                // Scripts of a destroyed object get OnDisable here but no OnDestroy, which Unity
                // would also send.
                Refresh(go);
                go.components.ForEach(c => c.destroyed = true);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                objects.Remove(go);
            }
            // A destroyed component stays in its object's list, so GetComponent can still return
            // it, though it then compares equal to null; Unity removes it from the object.
            obj.destroyed = true;
        }

        // Done at the start of the frame after LoadScene: everything not kept by DontDestroyOnLoad
        // goes, then the host's builder for that index, if any, makes the new scene.
        static void LoadScene()
        {
            sceneIndex = pendingScene;
            pendingScene = -1;
            objects.Where(o => o.transform.parent == null && !o.keep).ToList().ForEach(Kill);
            Action builder;
            if (scenes.TryGetValue(sceneIndex, out builder))
            {
                Build(builder);
            }
        }

        // Makes a copy of the object with its children and components. Fields of the copy that
        // point into the original's hierarchy point into the copy's.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy = Copy(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied, private and unserialized ones included, and a
                        // List is shared with the original, not copied; Unity's Instantiate copies
                        // only serialized fields and gives the copy its own lists.
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
                if (pair.Key is Behaviour)
                {
                    ((Behaviour)pair.Value).m_Enabled = ((Behaviour)pair.Key).m_Enabled;
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            loading = wasLoading;
            Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(made);
                map[component] = made;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
            {
                return mapped;
            }
            Object[] array = value as Object[];
            if (array == null)
            {
                return value;
            }
            Array copy = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
            {
                copy.SetValue(Remap(array[i], map), i);
            }
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            // Before any LoadScene has run this gives -1, not the index of a loaded scene as in
            // Unity.
            return new Scene { buildIndex = EngineLoop.sceneIndex };
        }
    }
}
