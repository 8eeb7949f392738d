// Stand-in for the Unity engine: the engine's own part, the frame loop. Host is not an engine API: it is how
// a host program (the example start, the tests) builds scenes, runs frames and delivers touches and keys.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();   // creation order
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingLevel;
        internal static int deferring;
        internal static int frame;

        // Builds the scene of that name (called inside Build when a level loads).
        public static Action<string> SceneLoader;
        // Scene names by build index, for Application.LoadLevel(int).
        public static string[] BuildOrder = new string[0];
        // Where print, Debug.Log*, level loads and opened URLs go.
        public static Action<string> Output = Console.WriteLine;
        public static bool IsEditor;
        public static bool IsPlaying = true;
        public static Vector3 Acceleration;
        // Lines and spheres drawn by Gizmos and Debug.DrawRay.
        public static readonly List<DrawnShape> Drawn = new List<DrawnShape>();
        // Exceptions thrown by scripts (the engine logs them and goes on).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IReadOnlyList<GameObject> Roots { get { return roots.AsReadOnly(); } }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.keys.Add(key);
            else Input.keys.Remove(key);
        }

        // Runs build() with Awake held back; then Awake for every new active behaviour in creation order,
        // then OnEnable for each.
        public static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            if (deferring > 0) return;
            List<MonoBehaviour> waking = new List<MonoBehaviour>();
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) waking.Add(mb);
            }
            foreach (MonoBehaviour mb in waking)
            {
                if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            foreach (MonoBehaviour mb in waking) mb.Sync();
        }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the named scene at once.
        public static void LoadScene(string name)
        {
            pendingLevel = null;
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keepOnLoad) go.DestroyNow();
            }
            Purge();
            Application.loadedLevelName = name;
            Application.loadedLevel = Array.IndexOf(BuildOrder ?? new string[0], name);
            if (SceneLoader != null) Build(() => SceneLoader(name));
            Output("level loaded: " + name);
        }

        // One frame: Start, Update, coroutines, LateUpdate, destroys, then a pending level load.
        public static void Step(float dt)
        {
            frame++;
            Time.realDelta = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Component[] now = components.ToArray();
            foreach (Component c in now)
            {
                if (c is MonoBehaviour mb && !mb.started && mb.IsLive)
                {
                    mb.started = true;
                    if (Messages.Call(mb, "Start") is IEnumerator routine) Coroutines.Start(mb, routine, "Start");
                }
            }
            Physics.Step(Time.deltaTime);
            foreach (Component c in now)
            {
                if (c is MonoBehaviour mb && mb.started && mb.IsLive) Messages.Call(mb, "Update");
            }
            Coroutines.StepAll();
            foreach (Component c in now)
            {
                if (c is MonoBehaviour mb && mb.started && mb.IsLive) Messages.Call(mb, "LateUpdate");
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) Object.DestroyImmediate(o);
            }
            Purge();
            if (pendingLevel != null) LoadScene(pendingLevel);
        }

        // The game quits: OnApplicationQuit to every live behaviour.
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.IsLive) Messages.Call(mb, "OnApplicationQuit");
            }
        }

        // Steps frames of dt until that much unscaled time has passed.
        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        // What NGUI's camera does on a touch: OnPress(down) to an active object whose collider (if any) is enabled.
        public static bool Press(GameObject go, bool down)
        {
            if (!go || !go.activeInHierarchy) return false;
            Collider c = go.GetComponent<Collider>();
            if (c != null && !c.enabled) return false;
            go.SendMessage("OnPress", down);
            return true;
        }

        public static bool Tap(GameObject go)
        {
            if (!Press(go, true)) return false;
            Press(go, false);
            return true;
        }

        // OnDrawGizmos to every active behaviour (the editor tools draw there).
        public static void DrawGizmos()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnDrawGizmos");
            }
        }

        // An object by name or path ("a/b" from any object named a, "/a/b" from a root), inactive ones included.
        public static GameObject Find(string path)
        {
            return FindObject(path, true);
        }

        // Forgets every object (no messages) and puts the engine's statics back to their defaults.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) go.MarkDestroyed();
            roots.Clear();
            components.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            deferring = 0;
            frame = 0;
            Coroutines.running.Clear();
            Physics.Reset();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.axes.Clear();
            Input.keys.Clear();
            Acceleration = Vector3.zero;
            Drawn.Clear();
            Exceptions.Clear();
            Gizmos.color = Color.white;
            QualitySettings.Reset();
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
            IsEditor = false;
            IsPlaying = true;
            PlayerPrefs.Reload();
        }

        internal static void Purge()
        {
            components.RemoveAll(c => c.destroyed);
        }

        // After an object's activation changed: messages for its hierarchy; coroutines stop where it went inactive.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Sync();
                    if (!go.activeInHierarchy) Coroutines.Stop(mb, null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static GameObject FindObject(string name, bool inactiveToo)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split('/');
                // "/a/b" starts at a root named a, "a/b" at any object named a.
                List<GameObject> starts = new List<GameObject>(roots);
                if (!name.StartsWith("/")) foreach (GameObject root in roots) Below(root.transform, starts);
                foreach (GameObject root in starts)
                {
                    if (root.name != parts[0] || !(inactiveToo || root.activeInHierarchy)) continue;
                    Transform t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                    {
                        Transform next = t.Find(parts[i]);
                        t = next != null && (inactiveToo || next.gameObject.activeSelf) ? next : null;
                    }
                    if (t != null) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in roots)
            {
                if (root.name == name && (inactiveToo || root.activeSelf)) return root;
            }
            foreach (GameObject root in roots)
            {
                if (!inactiveToo && !root.activeSelf) continue;
                GameObject found = FindBelow(root.transform, name, inactiveToo);
                if (found != null) return found;
            }
            return null;
        }

        static void Below(Transform t, List<GameObject> all)
        {
            foreach (Transform child in t.children) { all.Add(child.gameObject); Below(child, all); }
        }

        static GameObject FindBelow(Transform t, string name, bool inactiveToo)
        {
            foreach (Transform child in t.children)
            {
                if (!inactiveToo && !child.gameObject.activeSelf) continue;
                if (child.name == name) return child.gameObject;
                GameObject found = FindBelow(child, name, inactiveToo);
                if (found != null) return found;
            }
            return null;
        }
    }
}
