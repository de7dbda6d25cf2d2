// Stand-in for the engine's services: keyboard Input (the host presses and releases keys),
// PlayerPrefs kept in memory, Debug printing to the console, Application's network reachability
// (reachable unless the host says otherwise) and Social with its active platform.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, Space, Escape, Q, E, R, T }

    /// <summary>
    /// Held keys or buttons as the host sets them; each frame takes a snapshot, and Down and Up
    /// hold for the one frame of the change.
    /// </summary>
    internal class Edges<T>
    {
        readonly HashSet<T> pressed = new HashSet<T>();
        HashSet<T> held = new HashSet<T>(), previous = new HashSet<T>();

        public void Press(T key)
        {
            pressed.Add(key);
        }

        public void Release(T key)
        {
            pressed.Remove(key);
        }

        public void NextFrame()
        {
            previous = held;
            held = new HashSet<T>(pressed);
        }

        public void Clear()
        {
            pressed.Clear();
            held.Clear();
            previous.Clear();
        }

        public bool Held(T key)
        {
            return held.Contains(key);
        }

        public bool Down(T key)
        {
            return held.Contains(key) && !previous.Contains(key);
        }

        public bool Up(T key)
        {
            return !held.Contains(key) && previous.Contains(key);
        }
    }

    public static class Input
    {
        internal static readonly Edges<KeyCode> keys = new Edges<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return keys.Held(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Down(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keys.Up(key);
        }

        /// <summary>
        /// Host side: the key goes down from the next frame until it is released.
        /// </summary>
        public static void Press(KeyCode key)
        {
            keys.Press(key);
        }

        public static void Release(KeyCode key)
        {
            keys.Release(key);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
