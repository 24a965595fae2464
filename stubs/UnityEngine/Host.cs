// Stand-in for the Unity engine (not Unity itself): the player loop, messages, coroutines and scene loading,
// driven by the host (the example or a test) through this class, which is not one of Unity's own names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Coroutine handle;
            public object wait;
            public float until;
            public int frame;
        }

        private class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingLevel;
        public static readonly List<string> OpenedUrls = new List<string>();

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Call> calls = new List<Call>();
        private static readonly List<Action> later = new List<Action>();
        private static bool building;
        private static int frameCount;
        private static float fixedTime;

        // Forgets every object, scene, saved preference, loaded resource and clock.
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.parentObject == null).ToList())
                DestroyNow(go);
            objects.Clear();
            scenes.Clear();
            doomed.Clear();
            routines.Clear();
            calls.Clear();
            later.Clear();
            OpenedUrls.Clear();
            PlayerPrefs.values.Clear();
            Resources.loaded.Clear();
            Input.released.Clear();
            Time.Reset();
            pendingLevel = null;
            Application.loadedLevelName = null;
            frameCount = 0;
            fixedTime = 0f;
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Loads a scene now: everything that DontDestroyOnLoad did not keep is destroyed, then the scene is
        // built and woken.
        public static void Load(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.parentObject == null && !o.kept && !o.prefab).ToList())
                DestroyNow(go);
            Application.loadedLevelName = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Where(o => o.parentObject == null).ToList())
                Refresh(go);
        }

        // An object kept out of the scene, to be copied with Instantiate.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }

        public static void Seconds(float seconds)
        {
            Frames((int)Math.Round(seconds / 0.02f));
        }

        public static void Frame(float dt = 0.02f)
        {
            frameCount++;
            Time.Advance(dt);
            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action action in due)
                action();
            foreach (MonoBehaviour b in LiveBehaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= 0.02f; fixedTime -= 0.02f)
                Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r))
                    continue;
                if (!Live(r.owner.gameObject))
                    Finish(r);
                else if (Ready(r))
                    Step(r);
            }
            foreach (Call call in calls.Where(c => c.at <= Time.time).ToList())
            {
                calls.Remove(call);
                if (call.owner != null)
                    Send(call.owner, call.method);
            }
            Broadcast("LateUpdate");
            Input.released.Clear();
            foreach (Object o in doomed.ToList())
                DestroyNow(o);
            doomed.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        // Delivers a trigger contact between two enabled colliders, to the behaviours on both sides.
        public static void Contact(Collider a, Collider b, bool enter = true)
        {
            if (!a.enabled || !b.enabled)
                return;
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(m, message, a);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.released.Add(key);
        }

        internal static void Later(Action action)
        {
            later.Add(action);
        }

        internal static bool Live(GameObject go)
        {
            GameObject root = go;
            while (root.parentObject != null)
                root = root.parentObject;
            return !go.destroyed && !building && !root.prefab && go.activeInHierarchy;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return objects.Where(Live).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isEnabled && b.awoken).ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
                if (b.started && !b.destroyed)
                    Send(b, message);
        }

        // Sends Awake, OnEnable and OnDisable as the object and its children become live or stop being so.
        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (Live(go) && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = Live(go) && b.isEnabled && b.awoken;
                if (on != b.enableSent)
                {
                    b.enableSent = on;
                    Send(b, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (GameObject child in go.children.ToList())
                Refresh(child);
        }

        // Finds a message by name, private and inherited ones too, with or without its parameter.
        private static void Send(MonoBehaviour b, string message, object argument = null)
        {
            MethodInfo method;
            if (!messages.TryGetValue((b.GetType(), message), out method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                messages[(b.GetType(), message)] = method;
            }
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator)
                    StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body, handle = new Coroutine() };
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator body)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && (body == null || r.body == body)).ToList())
                Finish(r);
        }

        private static void Finish(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        private static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frameCount;
            if (r.wait is WaitForSeconds)
                r.until = Time.time + ((WaitForSeconds)r.wait).seconds;
        }

        private static bool Ready(Routine r)
        {
            if (r.wait is WaitForSeconds)
                return Time.time >= r.until;
            if (r.wait is Coroutine)
                return ((Coroutine)r.wait).done;
            if (r.wait is WWW)
                return ((WWW)r.wait).isDone;
            return frameCount > r.frame;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float seconds)
        {
            calls.Add(new Call { owner = owner, method = method, at = Time.time + seconds });
        }

        // Takes effect at the end of the frame.
        internal static void Destroy(Object o)
        {
            doomed.Add(o);
        }

        private static void DestroyNow(Object o)
        {
            if (o == null)
                return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                c.gameObject.components.Remove(c);
                Dispose(c);
                return;
            }
            foreach (GameObject child in go.children.ToList())
                DestroyNow(child);
            foreach (Component c in go.components)
                Dispose(c);
            SetParent(go, null);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void Dispose(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.enableSent)
                Send(b, "OnDisable");
            if (b != null && b.awoken)
                Send(b, "OnDestroy");
            c.destroyed = true;
            routines.RemoveAll(r => r.owner == c);
        }

        internal static void SetParent(GameObject child, GameObject parent)
        {
            if (child.parentObject != null)
                child.parentObject.children.Remove(child);
            child.parentObject = parent;
            if (parent != null)
                parent.children.Add(child);
            if (!child.destroyed)
                Refresh(child);
        }

        // A deep copy of the object with its children and components; references inside the copied
        // hierarchy point at the copies.
        internal static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            foreach (Object o in copies.Values)
                if (o is Component)
                    CopyFields(o, o, copies);
            Refresh(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copies[original] = copy;
            foreach (Component c in original.components)
            {
                Component clone = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                CopyFields(c, clone, null);
                if (c is Behaviour)
                    ((Behaviour)clone).isEnabled = ((Behaviour)c).isEnabled;
                if (!(c is Transform))
                    copy.Attach(clone);
                copies[c] = clone;
            }
            foreach (GameObject child in original.children)
            {
                GameObject childCopy = Copy(child, copies);
                childCopy.parentObject = copy;
                copy.children.Add(childCopy);
            }
            return copy;
        }

        // Copies the component's own fields (not the engine's), or with a map, points them at the copies.
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (copies == null)
                        f.SetValue(to, value);
                    else if (value is Object && copies.ContainsKey((Object)value))
                        f.SetValue(to, copies[(Object)value]);
                    else if (value is Object[])
                    {
                        Object[] items = (Object[])((Object[])value).Clone();
                        for (int i = 0; i < items.Length; i++)
                            if ((object)items[i] != null && copies.ContainsKey(items[i]))
                                items[i] = copies[items[i]];
                        f.SetValue(to, items);
                    }
                }
        }
    }
}
