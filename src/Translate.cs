using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, from the English table Resources/Translate/EN (a JSON object
/// key -> text). A key with no entry reads as itself.
/// </summary>
public static class Translate
{
    private static Dictionary<string, object> _texts;

    public static void init()
    {
        TextAsset table = Resources.Load<TextAsset>("Translate/EN");
        _texts = (table != null ? IPMiniJSON.Json.Deserialize(table.text) as Dictionary<string, object> : null) ?? new Dictionary<string, object>();
    }

    /// <summary>
    /// The text for the key; a missing key is logged unless warnIfMissing is false.
    /// </summary>
    public static string l(string key, bool warnIfMissing = true)
    {
        if (_texts == null)
        {
            init();
        }
        object text;
        if (_texts.TryGetValue(key, out text))
        {
            return text as string;
        }
        if (warnIfMissing)
        {
            Debug.LogWarning("[Translate] no text for " + key);
        }
        return key;
    }

    public static string lf(string key, params object[] args)
    {
        return string.Format(l(key), args);
    }
}
