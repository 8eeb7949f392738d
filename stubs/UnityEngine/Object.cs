// Stand-in for the Unity engine: the base object, components and behaviours (UnityEngine.Object, Component,
// Behaviour, MonoBehaviour) and the coroutine yield types.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Host.components)
            {
                // Only components are searched, so asking for typeof(GameObject) gives null in
                // this stub, unlike Unity, which returns an active game object.
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            }
            return null;
        }

        public static void Destroy(Object obj)
        {
            if (obj) Host.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform t) Host.Output("Can't destroy Transform component of '" + t.name + "'.");
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c) go = c.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position, rotation);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public override string name
        {
            get { return go == null ? base.name : go.name; }
            set { if (go == null) base.name = value; else go.name = value; }
        }

        public Transform transform { get { return go == null ? null : go.transform; } }
        public GameObject gameObject { get { return go; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public Component GetComponent(Type type)
        {
            return go == null ? null : go.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component
        {
            return go == null ? null : go.GetComponent<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return go == null ? new Component[0] : go.GetComponents(type);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return go == null ? new Component[0] : go.GetComponentsInChildren(type);
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (go != null) go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) mb.Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;   // Awake sent
        internal bool live;     // OnEnable sent and no OnDisable since
        internal bool started;  // Start sent

        // Active in hierarchy and enabled, awake: what gets Start, Update and LateUpdate.
        // A behaviour that Destroy was called on gets no more Update or LateUpdate (it goes at the end of the frame).
        internal bool IsLive { get { return live && !destroyed && go != null && go.activeInHierarchy && !Host.pendingDestroy.Contains(this); } }

        // Brings the messages in line with the object's state: Awake, OnEnable or OnDisable as needed.
        internal void Sync()
        {
            if (destroyed || go == null) return;
            bool active = go.activeInHierarchy;
            if (active && !awoken && Host.deferring == 0)
            {
                awoken = true;
                Messages.Call(this, "Awake");
                if (destroyed) return;
                active = go.activeInHierarchy;
            }
            bool shouldLive = active && isEnabled && awoken;
            if (shouldLive && !live)
            {
                live = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!shouldLive && live)
            {
                live = false;
                Messages.Call(this, "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 0);
            if (m == null)
            {
                Host.Output("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, Messages.Invoke(this, m, null) as IEnumerator, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, null);
        }

        public static void print(object message)
        {
            Host.Output(message == null ? "Null" : message.ToString());
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
        internal Coroutine waitFor;
        internal WWW waitWww;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
