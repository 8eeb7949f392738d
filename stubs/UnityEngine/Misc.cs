// Stand-in for the Unity engine: Time, Application, QualitySettings, Input/KeyCode, Gizmos, Debug and the
// script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        // The frame's real time, whatever the time scale (what NGUI's tweens run on).
        internal static float realDelta;
    }

    public sealed class Application
    {
        public static bool isEditor { get { return Host.IsEditor; } }
        public static bool isPlaying { get { return Host.IsPlaying; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }

        public static void LoadLevel(int index)
        {
            string[] order = Host.BuildOrder;
            if (order == null || index < 0 || index >= order.Length)
            {
                Host.Output("Level " + index + " is not in the build order");
                return;
            }
            Host.pendingLevel = order[index];
        }

        /// <summary>
        /// The URL is only written to the host output here, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.Output("open URL: " + url);
        }
    }

    public sealed class QualitySettings
    {
        static int level;

        /// <summary>
        /// Only the index is kept, as given, and applyExpensiveChanges is ignored, while Unity
        /// applies that level's settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        internal static void Reset()
        {
            level = 0;
        }
    }

    /// <summary>
    /// Only Escape is defined here; Unity's KeyCode gives it the same value among many more keys.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27
    }

    public sealed class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static Vector3 acceleration { get { return Host.Acceleration; } }
    }

    // One shape drawn by Gizmos or Debug.DrawRay, recorded for the host.
    public struct DrawnShape
    {
        public string kind;     // "line", "sphere" or "ray"
        public Vector3 from;
        public Vector3 to;
        public float radius;
        public Color color;

        public override string ToString()
        {
            return kind == "sphere" ? "sphere " + from + " r" + radius : kind + " " + from + " " + to;
        }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Host.Drawn.Add(new DrawnShape { kind = "line", from = from, to = to, color = color });
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            Host.Drawn.Add(new DrawnShape { kind = "sphere", from = center, to = center, radius = radius, color = color });
        }
    }

    public sealed class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            Host.Drawn.Add(new DrawnShape { kind = "ray", from = start, to = start + dir, color = color });
        }

        public static void LogError(object message)
        {
            Host.Output("error: " + message);
        }

        public static void LogWarning(object message)
        {
            Host.Output("warning: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
