// Stand-in for the Unity engine's services: Time, Debug, Application, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;

        public static float time => (float)Engine.Now;

        /// <summary>
        /// There is one scene, loaded when the world was last reset.
        /// </summary>
        public static float timeSinceLevelLoad => time;
    }

    /// <summary>
    /// Writes to the console, warnings and errors marked as such.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by the PERSISTENT_DATA_PATH setting, else the working folder.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory();

        /// <summary>
        /// Calls OnApplicationQuit on every live script and marks the application as quitting.
        /// </summary>
        public static void Quit()
        {
            Engine.Quit();
        }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object value) ? (float)value : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Every live object of the type, inactive ones too.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.Find<T>(false).ToArray();
        }
    }
}
