/*
 * Keeps one shared table of localized strings, keyed by text key with one column per language, and
 * serves lookups from the column of the selected language. LoadLanguage must run with a table
 * before lookups return translations; until then GetText and GetAllText echo the key back. The
 * table, current language and column index are static, so every instance sees the same selection,
 * and MergeLocalizationEntries can patch the loaded table afterwards. A flag pair tracks whether
 * the language is Arabic or Persian and whether the last lookup found a translation.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : ScriptableObject
{
    public delegate void LanguageChangedHandler();

    public SystemLanguage defaultLanguage = SystemLanguage.English;
    public string PathOnResources = string.Empty, TextFileName = "LocalizationLZ4", TextFileSplitter = ",";
    private static string currentLanguage = null;
    private static int currentLanguageIndex;
    private static Dictionary<string, string[]> textTable;
    /// <summary>
    /// Created lazily by getInstance; the table and language selection live in static fields rather
    /// than on this instance.
    /// </summary>
    static LocalizationManager m_instance;
    public event LanguageChangedHandler onLanguageChanged;


    ArabicMode _itsArabicMode = new ArabicMode();

    public ArabicMode ItsArabicMode { get { return _itsArabicMode; } private set { _itsArabicMode = value; } }
    
    public class ArabicMode
    {

        public bool ItsArabic { get; set; }

        public bool ItsArabicKeyFinded { get; set; }

        /// <summary>
        /// True only when the active language is Arabic or Persian and the most recent GetText call
        /// returned text from that language's own column.
        /// </summary>
        public bool CheckItsArabic()
        {
            return ItsArabic && ItsArabicKeyFinded;
        }
    }

    public static LocalizationManager getInstance()
    {
        if (m_instance == null)
        {
            m_instance = ScriptableObject.CreateInstance<LocalizationManager>();
            // -1 marks that no language column is selected, which makes hasLanguageLoaded report
            // false.
            currentLanguageIndex = -1;
        }
        return m_instance;
    }

    public bool LoadLanguage(string _language, Dictionary<string, string[]> _localization)
    {
        //Choose the language/key
        bool canBeLoaded = false;
        string languageToLoad = _language;

        //First Loading or forcing a file remaining language change
        if (_localization != null)
        {
            // A null table argument keeps the table from an earlier call, so the one-argument
            // overload only switches language.
            textTable = _localization;
        }

        if (textTable == null)
        {
            if (_localization == null)
            {
                return false;
            }
        }

        //Search the row for the language string
        bool languageStringLoaded = false;
        currentLanguage = languageToLoad;
        int column = 0;
        // The row under the key "KEY" names each column's language; without it no column can be
        // chosen.
        if (!textTable.ContainsKey("KEY"))
        {
            return false;
        }


        for (column = 0; column < textTable["KEY"].Length; column++)
        {
            // Names compare without case, so "english" matches a column headed "English".
            if (textTable["KEY"][column].ToUpper() == currentLanguage.ToUpper())
            {
                languageStringLoaded = true;
                break;
            }
        }

        if (languageStringLoaded)
        {
            canBeLoaded = true;
            currentLanguageIndex = column;
            // This comparison is case-sensitive, so the flag is set only for "ARABIC" or "PERSIAN"
            // spelled in capitals.
            ItsArabicMode.ItsArabic = (currentLanguage == "ARABIC" || currentLanguage == "PERSIAN");
            if (onLanguageChanged != null)
                onLanguageChanged();
        }
        else
        {
            //Use the English text version
            string fallbackLanguage = "ENGLISH";
            // The English column is selected so lookups still work, but the method returns false
            // and raises no change event; if English is absent too, the previous column index
            // stays.
            for (column = 0; column < textTable["KEY"].Length; column++)
            {
                if (textTable["KEY"][column].ToUpper() == fallbackLanguage)
                {
                    languageStringLoaded = true;
                    currentLanguageIndex = column;
                    currentLanguage = fallbackLanguage;
                    break;
                }
            }
        }
        return canBeLoaded;
    }

    public bool LoadLanguage(string _language)
    {

        return LoadLanguage(_language, null);
    }

    public bool hasLanguageLoaded()
    {
        if (textTable != null)
        {
            // Needs a non-empty table and a selected column.
            if (currentLanguageIndex != -1 && textTable.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    public string getLanguageLoaded()
    {
        return currentLanguage;
    }

    public List<string> GetAllAvailableLanguages()
    {
        string[] keyArray = textTable["KEY"];
        var langList = new List<string>();

        for (int i = 0; i < keyArray.Length; i++)
        {

            var key = keyArray[i];
            if (string.IsNullOrEmpty(key))
                continue;

            langList.Add(key.ToUpper());

        }

        return langList;
    }

    public string GetText(string key)
    {
        // The flag is cleared first so it reflects only this lookup.
        ItsArabicMode.ItsArabicKeyFinded = false;

        if (hasLanguageLoaded())
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;

            if (textTable.ContainsKey(key))
            {
                if (currentLanguageIndex == -1)
                    currentLanguageIndex = 0;

                // An empty cell falls back to column 0, then to the key itself, so a found key
                // yields a non-empty result.
                string text = textTable[key][currentLanguageIndex];
                if (string.IsNullOrEmpty(text))
                {
                    //If there is not a translation for the text use english
                    text = textTable[key][0];
                    ItsArabicMode.ItsArabicKeyFinded = false;
                    if (!string.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                    else
                    {
                        return key;
                    }
                }

                ItsArabicMode.ItsArabicKeyFinded = true;
                return text;

            }

            // Unknown keys, and calls before a language is loaded, return the key unchanged.
            return key;

        }

        return key;
    }

    public string[] GetAllText(string key)
    {
        if (!string.IsNullOrEmpty(key) && hasLanguageLoaded())
        {
            if (textTable.ContainsKey(key))
            {
                // Returns the table's own array, so changes made by the caller alter the shared
                // table.
                return textTable[key];
            }
            else
            {
                return new string[] { key };
            }
        }
        else
        {
            return new string[] { key };
        }
    }

    public string GetText(string key, string tagToReplace, string newText)
    {
        string text = GetText(key);
        if (!string.IsNullOrEmpty(text))
        {
            text = replaceTextTag(text, tagToReplace, newText);
        }
        return text;
    }

    public string GetText(string key, string[] tagsToReplace, string[] newTexts)
    {
        string text = GetText(key);
        if (!string.IsNullOrEmpty(text))
        {
            // Tags and replacements are paired by index, so newTexts needs at least as many
            // entries as tagsToReplace.
            for (int i = 0; i < tagsToReplace.Length; i++)
            {
                text = replaceTextTag(text, tagsToReplace[i], newTexts[i]);
            }
        }
        return text;
    }

    public int GetTextLines(string key)
    {
        if (textTable != null)
        {
            if (textTable.ContainsKey(key))
            {
                // Lines are separated by '|' in the current language's cell: "a|b|c" gives 3.
                string[] lines = textTable[key][currentLanguageIndex].Split("|"[0]);
                return lines.Length;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }

    private string replaceTextTag(string _text, string _tag, string _newText)
    {
        string text = _text;
        if (text.Contains(_tag))
        {
            text = text.Replace(_tag, _newText);
        }
        else
        {
        }
        return text;
    }

    private string replaceCommasWhenQuotes(string _str)
    {
        if (!_str.Contains("\""))
        {
            return _str;
        }

        // The splitter character inside double quotes is replaced with '@' so a later split on the
        // splitter leaves quoted text whole; cleanSafeChars turns '@' back into the splitter. With
        // "," as splitter, a,"b,c" becomes a,"b@c".
        bool hasQuote = false;
        for (int i = 0; i < _str.Length; i++)
        {
            if (_str[i].Equals('"') && hasQuote == false)
            {
                hasQuote = true;
            }
            else if (_str[i].Equals('"') && hasQuote == true)
            {
                hasQuote = false;
            }
            else if (_str[i].Equals(TextFileSplitter[0]) && hasQuote == true)
            {
                _str = ReplaceAt(_str, i, '@');
            }
            else
            {
                //nothing to do
            }
        }

        return _str;
    }
    private string cleanSafeChars(string _str)
    {
        return _str.Replace('@', TextFileSplitter[0]);
    }

    private string cleanQuotes(string _str)
    {
        return _str.Replace("\"", string.Empty);
    }

    public string ReplaceAt(string input, int index, char newChar)
    {
        StringBuilder sb = new StringBuilder(input);
        sb[index] = newChar;
        return sb.ToString();
    }

    public void MergeLocalizationEntries(Dictionary<string, string[]> localizationEntries)
    {

        if (!hasLanguageLoaded())
        {
            return;
        }

        if (localizationEntries == null || localizationEntries.Count == 0)
        {
            return;
        }

        // New keys are added; existing keys are replaced only when the new row has the same number
        // of columns, so column indexes stay aligned with the "KEY" row, and rows of another
        // length are left unchanged.
        foreach (KeyValuePair<string, string[]> newValue in localizationEntries)
        {
            if (!textTable.ContainsKey(newValue.Key))
            {
                textTable.Add(newValue.Key, newValue.Value);
            }
            else
            {
                string key = newValue.Key;
                string[] newRow = newValue.Value;
                string[] localizationRow = textTable[key];
                if (localizationRow.Length == newRow.Length)
                {
                    textTable[key] = newRow;//Overwritting the whole array row
                }
                else
                {
                }
            }
        }
    }


}
