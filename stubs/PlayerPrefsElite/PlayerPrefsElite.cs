// Stand-in for the PlayerPrefsElite secure-prefs plug-in: typed values over the engine's PlayerPrefs, each stored with a kind marker, no encryption.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsElite
{
    /// <summary>
    /// Never read here, and values are stored as plain marked text, whereas the plug-in uses its
    /// key to guard saved values.
    /// </summary>
    public static string[] key = new string[0];

    static bool Stored(string name, string marker, out string body)
    {
        body = null;
        if (!PlayerPrefs.HasKey(name)) return false;
        string v = PlayerPrefs.GetString(name);
        if (v == null || !v.StartsWith(marker, StringComparison.Ordinal)) return false;
        body = v.Substring(marker.Length);
        return true;
    }

    static bool ParseInt(string s, out int value)
    {
        return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Checks only the kind marker and the format, not whether the value was altered outside the
    /// game, unlike the plug-in's verify.
    /// </summary>
    public static bool VerifyInt(string name)
    {
        return Stored(name, "i:", out string body) && ParseInt(body, out _);
    }

    public static int GetInt(string name)
    {
        return Stored(name, "i:", out string body) && ParseInt(body, out int v) ? v : 0;
    }

    public static void SetInt(string name, int value)
    {
        PlayerPrefs.SetString(name, "i:" + value.ToString(CultureInfo.InvariantCulture));
    }

    public static bool VerifyBoolean(string name)
    {
        return Stored(name, "b:", out string body) && (body == "1" || body == "0");
    }

    public static bool GetBoolean(string name)
    {
        return Stored(name, "b:", out string body) && body == "1";
    }

    public static void SetBoolean(string name, bool value)
    {
        PlayerPrefs.SetString(name, value ? "b:1" : "b:0");
    }

    public static bool VerifyString(string name)
    {
        return Stored(name, "s:", out _);
    }

    public static string GetString(string name)
    {
        return Stored(name, "s:", out string body) ? body : "";
    }

    public static void SetString(string name, string value)
    {
        PlayerPrefs.SetString(name, "s:" + value);
    }

    static bool ParseArray(string body, out int[] values)
    {
        values = new int[0];
        if (body == null) return false;
        if (body.Length == 0) return true;
        string[] parts = body.Split(',');
        var result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            if (!ParseInt(parts[i], out result[i])) return false;
        values = result;
        return true;
    }

    public static bool VerifyArray(string name)
    {
        return Stored(name, "a:", out string body) && ParseArray(body, out _);
    }

    public static int[] GetIntArray(string name)
    {
        Stored(name, "a:", out string body);
        ParseArray(body, out int[] values);
        return values;
    }

    public static void SetIntArray(string name, int[] values)
    {
        var parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++) parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(name, "a:" + string.Join(",", parts));
    }
}
