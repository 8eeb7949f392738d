// Stand-in for the Unity engine: GameObject (components, activation, lookup by name, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keepOnLoad;
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Host.roots.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31 and reports an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                // A destroyed object reads as inactive here, whereas in Unity reading a property
                // of a destroyed GameObject throws a MissingReferenceException.
                if (destroyed || !active) return false;
                Transform p = ownTransform.parentTransform;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        public static GameObject Find(string name)
        {
            return Host.FindObject(name, false);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        // Components of the type on this object and its descendants, active objects only (Unity's default).
        public Component[] GetComponentsInChildren(Type type)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, found);
            return found.ToArray();
        }

        void CollectInChildren(Type type, List<Component> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in ownTransform.children) child.gameObject.CollectInChildren(type, found);
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb) mb.Sync();
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = FindType(className);
            if (type == null)
            {
                Host.Output("AddComponent: class '" + className + "' not found");
                return null;
            }
            return AddComponent(type);
        }

        static Type FindType(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && typeof(Component).IsAssignableFrom(t) && (t.Name == className || t.FullName == className)) return t;
                }
            }
            return null;
        }

        // Calls the method on every MonoBehaviour of this object (whatever its parameter type); not on inactive objects.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, methodName, value);
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            Host.components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.live)
                {
                    mb.live = false;
                    Messages.Call(mb, "OnDisable");
                }
                Coroutines.Stop(mb, null);
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            SendDisable();
            if (ownTransform.parentTransform != null) ownTransform.parentTransform.children.Remove(ownTransform);
            else Host.roots.Remove(this);
            ownTransform.parentTransform = null;
            MarkDestroyed();
        }

        void SendDisable()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (mb.live)
                    {
                        mb.live = false;
                        Messages.Call(mb, "OnDisable");
                    }
                    Coroutines.Stop(mb, null);
                }
            }
            foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.SendDisable();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in ownTransform.children) child.gameObject.MarkDestroyed();
        }
    }
}
