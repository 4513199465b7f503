/*
 * Wraps PlayerPrefs one to one for int, float and string. It adds bool as 0 or 1, long as
 * invariant-culture text, and int arrays as comma-joined text, each read back by its matching
 * getter. Nothing is written to disk until Save is called.
 */
using System;
using System.Globalization;
using UnityEngine;

// PlayerPrefs with the extra kinds the game keeps: bool (as an int 0/1), long (as its text) and int
// arrays (as comma-separated text). Every value is written through PlayerPrefs, so it is kept with it.
public static class PlayerPrefsX
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 reads as true, so a stored 2 reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        long value;
        // A missing key reads as empty text, which fails to parse and returns the default. Text
        // beyond the long range also fails and returns the default.
        if (long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        // Invariant culture keeps the text parsable by GetLong whatever the device culture.
        PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    // an empty array when the key is not kept
    public static int[] GetIntArray(string key)
    {
        string text = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(text))
        {
            return new int[0];
        }
        string[] parts = text.Split(',');
        int[] values = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // A part that fails to parse leaves 0 in its slot and keeps the count, so "4,x,6"
            // reads as {4,0,6}.
            int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]);
        }
        return values;
    }

    public static void SetIntArray(string key, int[] values)
    {
        // A null array is stored as empty text, which GetIntArray reads back as an empty array.
        string[] parts = new string[values != null ? values.Length : 0];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
        }
        PlayerPrefs.SetString(key, string.Join(",", parts));
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
