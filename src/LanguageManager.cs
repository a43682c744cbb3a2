using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the game's language (English), read once from the strings file on first use. A key
/// the file lacks, or an array entry past its end, gives the key itself back.
/// </summary>
public class LanguageManager
{
    #region Singleton

    // ---------- Singleton ----------
    private static LanguageManager instance;
    // -------------------------------

    private LanguageManager()
    {
        loadStrings(STRINGS_FILE);
    }

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LanguageManager();
            }
            return instance;
        }
    }
    #endregion

    private const string STRINGS_FILE = "strings_en";

    private Dictionary<string, string> strings = new Dictionary<string, string>();
    private Dictionary<string, List<string>> stringArrays = new Dictionary<string, List<string>>();

    /// <summary>
    /// One "key=value" per line; "#" starts a comment line; a key ending in "[]" repeats, one line
    /// per entry in index order; "\n" in a value is a line break. Only the first "=" splits a line,
    /// so a value may hold "=" itself.
    /// </summary>
    private void loadStrings(string pFileName)
    {
        TextAsset lFile = Resources.Load(pFileName, typeof(TextAsset)) as TextAsset;
        foreach (string lRawLine in lFile.text.Split('\n'))
        {
            string lLine = lRawLine.TrimEnd('\r');
            int lSeparator = lLine.IndexOf('=');
            if (lLine.StartsWith("#") || lSeparator <= 0)
            {
                continue;
            }
            string lKey = lLine.Substring(0, lSeparator);
            string lValue = lLine.Substring(lSeparator + 1).Replace("\\n", "\n");
            if (lKey.EndsWith("[]"))
            {
                List<string> lEntries;
                if (!stringArrays.TryGetValue(lKey, out lEntries))
                {
                    lEntries = new List<string>();
                    stringArrays[lKey] = lEntries;
                }
                lEntries.Add(lValue);
            }
            else
            {
                strings[lKey] = lValue;
            }
        }
    }

    public string getString(string pKey)
    {
        string lValue;
        if (strings.TryGetValue(pKey, out lValue))
        {
            return lValue;
        }
        return pKey;
    }

    /// <summary>
    /// Entries are numbered from 0 in the order of their lines.
    /// </summary>
    public string getStringArray(string pKey, int pIndex)
    {
        List<string> lEntries;
        if (stringArrays.TryGetValue(pKey, out lEntries) && pIndex >= 0 && pIndex < lEntries.Count)
        {
            return lEntries[pIndex];
        }
        return pKey;
    }
}
