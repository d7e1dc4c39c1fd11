// Plain stand-in for the Unity engine (not Unity): the device's side. Saved settings live in
// memory for the run, input is what the host sets, and calls out of the game (URLs, vibration,
// the Android activity) print what was asked, one line each.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        UpArrow = 273,
        DownArrow = 274
    }

    public static class Input
    {
        // Held keys and axis values: the host sets them, as the device would.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string identifier = "com.example.aircombat";

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }

    public class AndroidJavaObject
    {
        readonly string path;

        public AndroidJavaObject(string className)
        {
            path = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(path + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android " + path + "." + methodName + "()");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

// Named by the game's using lines only.
namespace UnityEngine.Advertisements
{
}

namespace UnityEngine.EventSystems
{
}
