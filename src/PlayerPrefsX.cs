/*
 * Wraps Unity PlayerPrefs, storing booleans as floats and adding getters that fall back to a
 * default when a key is absent.
 */
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool booleanValue)
    {
        // Stored as 1 or 0 under a float key, so GetFloat on the same name reads it back.
        PlayerPrefs.SetFloat(name, booleanValue ? 1 : 0);
    }

    public static bool GetBool(string name)
    {
        // Only exactly 1 reads as true; a missing key reads 0 and so false.
        return PlayerPrefs.GetFloat(name) != 1 ? false : true;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        // HasKey is checked first because the one-argument getters cannot tell an absent key from
        // a stored zero.
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }

    public static float GetFloat(string name)
    {
        return PlayerPrefs.GetFloat(name);
    }

    public static void SetFloat(string name, float floatValue)
    {
        PlayerPrefs.SetFloat(name, floatValue);
    }

    public static void SetString(string name, string stringValue)
    {
        PlayerPrefs.SetString(name, stringValue);
    }

    public static int GetInt(string name)
    {
        return PlayerPrefs.GetInt(name);
    }

    public static void SetInt(string name, int intValue)
    {
        PlayerPrefs.SetInt(name, intValue);
    }

    public static int GetInt(string name, int defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) : defaultValue;
    }

    public static string GetString(string name, string defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetString(name) : defaultValue;
    }
}
