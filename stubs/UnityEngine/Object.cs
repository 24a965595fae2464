// Stand-in for the Unity engine (not Unity itself): its objects, components and transforms, as far as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Equals compares references only in this stub, so a destroyed object gives false for
        /// Equals(null). Unity's Equals uses the same check as ==, where a destroyed object equals
        /// null.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied in this stub, because a component passed in fails
            // the cast. Unity's Instantiate also clones a component together with its GameObject
            // and returns the copied component.
            return Host.Instantiate((GameObject)original);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            while (go.parentObject != null)
                go = go.parentObject;
            go.kept = true;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentObject;
        internal bool prefab;
        internal bool kept;

        public bool activeSelf { get; internal set; }
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (parentObject == null || parentObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        // Self included; inactive objects are left out, as in Unity.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!activeSelf)
                return;
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)(object)c);
            foreach (GameObject child in children)
                child.Collect(found);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public static GameObject Find(string name)
        {
            return Host.objects.Find(o => o.name == name && Host.Live(o));
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Host.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a plain field in this stub, so moving a parent leaves its children where
        /// they were. In Unity a child's world position follows its parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return gameObject.parentObject == null ? null : gameObject.parentObject.transform; }
        }

        public void SetParent(Transform newParent)
        {
            Host.SetParent(gameObject, newParent == null ? null : newParent.gameObject);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
    }
}
