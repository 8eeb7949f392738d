// Stand-in for the Unity engine: the engine's inner parts behind the scripts: messages by reflection,
// the coroutine scheduler and the cloning done by Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Messages: methods found by name on the script's class and its bases (public or not), cached per type.
    static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (cache.TryGetValue((type, name), out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
                }
            }
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        // The most derived method of that name with that many parameters.
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                if (m.GetParameters().Length == parameters) return m;
            }
            return null;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Host.Exceptions.Add(e);
                Host.Output(e.GetType().Name + ": " + e.Message + " (in " + target.GetType().Name + "." + method.Name + ")");
                return null;
            }
        }

        // A message without argument (Awake, Start, Update...).
        internal static object Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            return m == null ? null : Invoke(target, m, null);
        }

        // SendMessage: a one-parameter method gets the value (converted if needed), else a method without parameters.
        internal static void Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != 1) continue;
                object arg;
                if (Convert(value, ps[0].ParameterType, out arg))
                {
                    Invoke(target, m, new object[] { arg });
                    return;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(target, m, null);
                    return;
                }
            }
        }

        static bool Convert(object value, Type type, out object result)
        {
            result = null;
            if (value == null)
            {
                if (type.IsValueType) result = Activator.CreateInstance(type);
                return true;
            }
            if (type.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            try
            {
                result = System.Convert.ChangeType(value, type);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    // Coroutines: stepped once a frame after Update, in the order they were started.
    static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (routine == null)
            {
                co.done = true;
                return co;
            }
            if (!owner.gameObject || !owner.gameObject.activeInHierarchy)
            {
                Host.Output("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in running)
            {
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName)) co.done = true;
            }
        }

        internal static void StepAll()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && Ready(co)) Advance(co);
            }
            running.RemoveAll(co => co.done);
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitFor != null) return co.waitFor.done;
            if (co.waitWww != null) return co.waitWww.isDone;
            return co.resumeFrame <= Host.frame && Time.time >= co.resumeTime - 1E-05f;   // float sums of dt fall just short
        }

        // A finished coroutine resumes the ones waiting for it at once.
        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine waiting in running.ToArray())
            {
                if (waiting.waitFor == co && !waiting.done) Advance(waiting);
            }
        }

        // Runs the routine up to its next yield and notes what it waits for.
        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.waitWww = null;
            co.resumeTime = 0f;
            co.resumeFrame = Host.frame + 1;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.Exceptions.Add(e);
                Host.Output(e.GetType().Name + ": " + e.Message + " (in a coroutine of " + co.owner.GetType().Name + ")");
                more = false;
            }
            if (!more || co.done)
            {
                Finish(co);
                return;
            }
            object current = co.routine.Current;
            // Any other yielded value, null included, only waits for the next frame's step after
            // Update. Unity instead resumes WaitForEndOfFrame at the end of the frame and
            // WaitForFixedUpdate after the physics step.
            if (current is WaitForSeconds wait) co.resumeTime = Time.time + wait.seconds;
            else if (current is Coroutine other) co.waitFor = other;
            else if (current is WWW www) co.waitWww = www;
            else if (current is IEnumerator nested) co.waitFor = Start(co.owner, nested, null);
        }
    }

    // Object.Instantiate: copies a hierarchy with its components' fields; references inside it point to the copies.
    static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            if (original is Component c) source = c.gameObject;
            if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject clone = CloneTree(source, null, map, sources);
            clone.name = source.name + "(Clone)";
            foreach (Component from in sources) CopyFields(from, (Component)map[from], map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.Refresh(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject clone = new GameObject(source.name);
            clone.active = source.active;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                Host.roots.Remove(clone);
                clone.transform.parentTransform = parent;
                parent.children.Add(clone.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map, sources);
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    // Every field that is not readonly is copied, private and non-serializable
                    // ones included. Values other than engine objects and one-dimensional arrays
                    // of them are shared with the original, whereas Unity copies only serialized
                    // fields and gives the clone its own copies of serializable classes.
                    if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o && map.TryGetValue(o, out mapped)) return mapped;
            // A List of engine objects is not remapped here and keeps pointing at the originals,
            // whereas Unity's Instantiate points serialized list entries inside the copied
            // hierarchy at the copies.
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()) && array.Rank == 1)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
