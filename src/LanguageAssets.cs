/*
 * Holds translated text tables read from pipe-separated lines, one key per line and one column per
 * language, and returns the text for a key in the current language. The first line of the main
 * table names the languages. For keys it contains, a sub dictionary chosen by subDictionaryKey
 * takes precedence over the main one. The chosen language is kept in PlayerPrefs, and SetLanguage
 * pushes changes to every registered LanguageLabel. DownloadRemoteTextsCo can store a downloaded
 * file that later loads prefer over the bundled text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class LanguageAssets : MonoBehaviour
{
    public const string defaultLangauge = "English";
    private static List<string> supportedLanguages;
    private static Dictionary<string, string[]> mainDictionary, subDictionary;

    private static string currentSubDictionary = string.Empty;
    private static string mainDictionaryName = "main";
    private static string remoteTextDirectory = "https://cdn.example/translations/anatomychart/anatomy_texts.csv";

    public string subDictionaryKey = string.Empty;

    /// <summary>
    /// Reads PlayerPrefs on each access and falls back to the default language until one is stored;
    /// the setter saves at once, so the choice survives a restart.
    /// </summary>
    public static string currentLanguage
    {
        get { return PlayerPrefs.GetString("currentLanguage", defaultLangauge); }
        set
        {
            PlayerPrefs.SetString("currentLanguage", value);
            PlayerPrefs.Save();
        }
    }

    public static string currentSubProject
    {
        get {
            // An empty sub dictionary name reports as the main table.
            if (currentSubDictionary == string.Empty)
                return "main";

            return currentSubDictionary;            
        }
    }

    void Awake ()
    {
        SetLanguage(currentLanguage);
        SetSubDictionary(subDictionaryKey);
    }

    public static IEnumerator DownloadRemoteTextsCo()
    {
        var www = new WWW(remoteTextDirectory);
        while (!www.isDone) {
            yield return null;
        }

        // The file is written only when the request reported no error, so a failed download keeps
        // any earlier copy.
        if (Extensions.isNullOrEmpty (www.error)) {
            File.WriteAllBytes (localTextDirectory, www.bytes);
        }

        // Reloads only if the tables were already loaded; clearing mainDictionary makes
        // SetLanguage read the new file and refresh active labels.
        if (mainDictionary != null) {
            
            mainDictionary = null;
            LanguageAssets.SetLanguage (currentLanguage);
        }
    }

    private static string localTextDirectory {
        get {
            return Application.persistentDataPath + "/localization_text.csv";
        }
    }

    private static void LoadDictionary (ref Dictionary<string, string[]> dict, string dictName)
    {
        string[] allLanguageWords;
        var localTextsExist = File.Exists (localTextDirectory);
        // A downloaded file, when present, is read for every table name in place of the bundled
        // asset texts/<name>.
        if (localTextsExist) {
            allLanguageWords = File.ReadAllLines (localTextDirectory);
        } else {

            allLanguageWords = Resources.Load<TextAsset> (string.Format("texts/{0}", dictName)).text.Split(new char[] { '\n' } );
        }

        var lineNumber = -1;
        if (dictName == mainDictionaryName)
        {
            var firstLine = allLanguageWords[0];
            // Substring keeps the leading pipe, so a header of "Key|English|French" gives "",
            // "English", "French"; each language's index then matches its column in the word
            // arrays built below.
            var languageList = firstLine.Substring(firstLine.IndexOf('|')).Split('|');
            supportedLanguages = new List<string>();
            supportedLanguages.AddRange(languageList);
        }

        dict.Clear();

        foreach (string line in allLanguageWords) //lines
        {
            lineNumber++;

            var delimiter = line.IndexOf('|');

            if (delimiter == -1)
                continue;

            var key = line.Substring(0, delimiter);
            // Uses the same split as the header: "hello|Hi|Salut" stores key "hello" with "",
            // "Hi", "Salut", so index 1 is the first language column.
            var words = line.Substring(delimiter).Split('|');

            // Keys of zero or one character are skipped.
            if (key.Length > 1)
            {
                // A repeated key keeps its first values and only warns for each language column
                // whose text differs.
                if (dict.ContainsKey(key))
                {
                    for (int i = 0; i < words.Length && i < dict[key].Length; i++)
                    {
                        if (dict[key][i] != words[i])
                            Debug.LogWarning("Different values exist for key: '" + key + "' in " + supportedLanguages[i]);
                    }
                }
                else
                    dict.Add(key, words);
            }
        }
    }

    public static void SetLanguage(string newLanguage)
    {
        // Loads the main table lazily on first use, which also fills supportedLanguages.
        if (supportedLanguages == null || mainDictionary == null)
        {
            mainDictionary = new Dictionary<string, string[]>();
            LoadDictionary(ref mainDictionary, mainDictionaryName);
        }

        // An unknown language is rejected, and the stored language stays unchanged.
        if (!supportedLanguages.Contains(newLanguage))
        {
            Debug.LogWarning("Language does not exist");
            return;
        }

        currentLanguage = newLanguage;

        if (LanguageLabel.activeLabels != null)
        {
            foreach (var label in LanguageLabel.activeLabels)
                label.UpdateLabel();
        }
    }

    public static void SetSubDictionary (string dictName)
    {
        // Setting the same name again does nothing; an empty name drops the sub dictionary, so
        // lookups use only the main table.
        if (dictName == currentSubDictionary)
            return;

        currentSubDictionary = dictName;

        if (subDictionary == null)
            subDictionary = new Dictionary<string, string[]>();

        if (dictName == string.Empty)
        {
            subDictionary = null;
            return;
        }

        LanguageAssets.LoadDictionary(ref subDictionary, dictName);
    }

    public static string GetText(string key)
    {
        if (mainDictionary == null)
            LanguageAssets.SetLanguage(LanguageAssets.currentLanguage);

        // A stored language not found in the header falls back to the default language's column.
        int index = supportedLanguages.IndexOf(currentLanguage);
        if (index == -1)
            index = supportedLanguages.IndexOf(defaultLangauge);
        
        if (subDictionary != null && subDictionary.ContainsKey(key))
            return subDictionary[key][index];
        else if (mainDictionary.ContainsKey(key))
            return mainDictionary[key][index];
        
        // A missing key returns an empty string, which callers treat as no translation.
        return string.Empty;
    }
}
