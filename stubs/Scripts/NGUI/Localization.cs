// Stand-in for the NGUI widget kit: Localization. One instance (made on first use) holds the `key = value`
// lines of Resources/<language>.txt. The language starts as the one stored under the PlayerPrefs key
// "Language" (Chinese when none is stored); setting currentLanguage loads that file and stores its name there.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization mInstance;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(Localization)) as Localization;
                if (mInstance == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    string mLanguage;
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    public string currentLanguage
    {
        get
        {
            if (mLanguage == null)
            {
                string stored = PlayerPrefs.GetString("Language");
                Load(string.IsNullOrEmpty(stored) ? "Chinese" : stored);
            }
            return mLanguage;
        }
        set
        {
            if (mLanguage == value) return;
            Load(value);
            PlayerPrefs.SetString("Language", value);
        }
    }

    // Reads the language's file; a missing file leaves no keys.
    void Load(string language)
    {
        mLanguage = language;
        mDictionary.Clear();
        TextAsset asset = Resources.Load(language) as TextAsset;
        if (asset == null)
        {
            Debug.LogWarning("Localization: no language file " + language);
            return;
        }
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.Trim().TrimStart('\uFEFF');
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line.StartsWith("//") || eq <= 0) continue;
            mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }

    // The text for key in the current language, or the key itself when there is none.
    public string Get(string key)
    {
        if (mLanguage == null) { string unused = currentLanguage; }
        string val;
        return mDictionary.TryGetValue(key, out val) ? val : key;
    }
}
