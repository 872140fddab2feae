// Replacement for the PreviewLabs PlayerPrefs plugin (a faster store of player preferences than
// Unity's): the members the scripts call, over an in-memory key-value store of its own, separate
// from UnityEngine.PlayerPrefs. An absent key reads 0. Engine.Reset empties it.
using System.Collections.Generic;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        internal static void Reset()
        {
            ints.Clear();
        }
    }
}
