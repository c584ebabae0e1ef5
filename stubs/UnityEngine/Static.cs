// Stand-in for the Unity engine (Time, Input, Application, Debug, Random, Handheld, inspector
// attributes): not the real engine. The host (EngineHost) sets what a device would.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool s_bHeld;
        internal static bool s_bWasHeld;
        internal static bool s_bDown;

        // Only the primary button (0) stands for the touch.
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_bHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_bDown;
        }

        internal static void NewFrame()
        {
            s_bDown = s_bHeld && !s_bWasHeld;
            s_bWasHeld = s_bHeld;
        }
    }

    public static class Application
    {
        internal static string s_sPersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        internal static string s_sDataPath = Path.Combine(AppContext.BaseDirectory, "Assets");

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get; internal set; }

        /// <summary>
        /// A fixed version in this stub; Unity returns the version set in the project's player
        /// settings.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        // The folder exists, as on a device.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(s_sPersistentDataPath);
                return s_sPersistentDataPath;
            }
        }

        public static string dataPath
        {
            get { return s_sDataPath; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }
    }

    public static class Random
    {
        internal static System.Random s_tRandom = new System.Random();

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)s_tRandom.NextDouble() * (maxInclusive - minInclusive);
        }

        // The maximum is excluded; an empty range gives the minimum.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : s_tRandom.Next(minInclusive, maxExclusive);
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Stand-in only: how many times the device vibrated.
        /// </summary>
        public static int VibrateCount { get; internal set; }

        public static void Vibrate()
        {
            VibrateCount++;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped in this stub; Unity keeps it in the attribute's header field, as
        /// TooltipAttribute keeps its tooltip, for the inspector to show.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
