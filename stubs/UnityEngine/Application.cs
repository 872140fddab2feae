// Stand-in for the Unity engine's Application, Handheld and PlayerPrefs. Scene loads go through
// the Engine (at the end of the frame, then the host's SceneHook); OpenURL, Quit and Handheld's
// movies are printed, not acted on. PlayerPrefs live in memory, with Unity's defaults for absent
// keys.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        // The device's network state, set by the host; these machines reach no network.
        public static NetworkReachability internetReachability { get; set; }
        public static string persistentDataPath { get; set; }

        internal static void Reset()
        {
            loadedLevel = -1;
            loadedLevelName = "";
            internetReachability = NetworkReachability.NotReachable;
            persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        }

        static Application()
        {
            Reset();
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestScene(name, null);
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestScene(Engine.SceneNames[index], null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(name, op);
            return op;
        }

        public static void OpenURL(string url)
        {
            Engine.Print("[url] " + url);
        }

        public static void Quit()
        {
            Engine.Print("[quit]");
        }
    }

    // The device's full-screen movie player: the movie is printed, not played.
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path)
        {
            Engine.Print("[movie] " + path);
            return true;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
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
}
