using UnityEngine;

public static class Exten
{
    public static void SetBool( this PlayerPrefs p, string key, bool value )
    {
        PlayerPrefs.SetInt( key,value ? 1 : 0 );
    }
    /// <summary>
    /// True only when the stored int is exactly 1. A missing key reads as the given default.
    /// </summary>
    public static bool GetBool( this PlayerPrefs p, string key, bool value = false )
    {
        return PlayerPrefs.GetInt( key, value ? 1 : 0 ) == 1;
    }
}
