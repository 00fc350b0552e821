// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes). The toolkit keeps each value
// encrypted as a string in PlayerPrefs; this stand-in keeps it as a plain string under the same key ("True"/"False"
// for a bool, digits for an int). As with the toolkit, such a value is not read by PlayerPrefs.GetInt.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static bool GetBool(string key) => GetBool(key, false);
        public static bool GetBool(string key, bool defaultValue)
        {
            string value = PlayerPrefs.GetString(key, null);
            return value == null ? defaultValue : value == "True";
        }
        public static int GetInt(string key) => int.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void SetBool(string key, bool value) { PlayerPrefs.SetString(key, value ? "True" : "False"); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    }
}
