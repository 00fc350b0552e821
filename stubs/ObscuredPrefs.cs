// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes). The toolkit encrypts the
// values it keeps; this stand-in keeps them plainly in the engine's PlayerPrefs instead: a bool as the int 1 or 0
// under the same key, an int and a string as they are.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static bool GetBool(string key) => GetBool(key, false);
        public static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    }
}
