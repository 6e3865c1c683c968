/*
 * Picks the UI language from the system language, loads the translation table, and sets the text
 * of each registered LanguageEntry. Entries register themselves and are translated at once.
 * Refresh translates them all again, for example after rows have been rebuilt.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class LanguageController : MonoBehaviour
{
    public int actualLng;
    public CultureInfo culture;

    public static LanguageController Instance;

    private readonly string[] cultureNames = new string[] { "en-GB", "de-DE", "fr-FR", "nl-NL" };

    private Dictionary<string, Entry> translations;
    private List<LanguageEntry> Entries = new List<LanguageEntry>();

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
        }

        // German, French and Dutch pick 1 to 3, and any other language falls back to 0, English.
        // This index selects both the culture and the translation column.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.German:
                actualLng = 1;
                break;
            case SystemLanguage.French:
                actualLng = 2;
                break;
            case SystemLanguage.Dutch:
                actualLng = 3;
                break;
            default:
                actualLng = 0;
                break;
        }

        culture = CultureInfo.GetCultureInfo(cultureNames[actualLng]);

        translations = new Dictionary<string, Entry>();

        // Reads the language resource as JSON; a repeated key keeps the last entry.
        foreach (Entry entry in JsonConvert.DeserializeObject<LanguageEntries>(Resources.Load<TextAsset>("language").ToString()).entry)
        {
            translations[entry._key] = entry;
        }
    }

    private void OnApplicationQuit()
    {
        Instance = null;
    }

    public void AddEntry(LanguageEntry entry)
    {
        // Adding an entry twice keeps one copy but translates it again.
        if (!Entries.Contains(entry))
        {
            Entries.Add(entry);
        }

        Translate(entry);
    }

    public void RemoveEntry(LanguageEntry entry)
    {
        Entries.Remove(entry);
    }

    public void Refresh()
    {
        // Unity objects compare equal to null once destroyed, so entries whose objects are gone
        // are dropped here.
        Entries.RemoveAll(entry => entry == null);

        for (int i = 0; i < Entries.Count; i++)
        {
            Translate(Entries[i]);
        }
    }

    private void Translate(LanguageEntry entry)
    {
        // Without a translation, the key itself is shown.
        string translation = entry.key;

        if (translations.TryGetValue(entry.key, out Entry found))
        {
            translation = new string[] { found.en, found.de, found.fr, found.nl }[actualLng];
        }
        else
        {
            Debug.Log("No translation for " + entry.key);
        }

        if (!string.IsNullOrEmpty(entry.inlineString))
        {
            // Each # becomes the translation: inline "# 2" with the translation "Width" gives
            // "Width 2".
            translation = entry.inlineString.Replace("#", translation);
        }

        // The entry's object must carry a Text component.
        entry.GetComponent<Text>().text = translation;
    }
}
