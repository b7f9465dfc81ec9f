/*
 * Keeps a CSV text, parsed by CSVWrapper into a dictionary from a string key to an array of string
 * values, together with the CSV's name. The typed getters each pass that dictionary, the name, a
 * key and a value index on to CSVWrapper, so how a lookup converts values and reports errors
 * depends on CSVWrapper. Every member reads the dictionary that the constructor fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVDictionary
{
    public Dictionary<string, string[]> dictionary;
    public string csvName;

    public CSVDictionary(string _csvText, string _csvName, int _startIndex = 0, char separator = '\0')
    {

        dictionary = CSVWrapper.GetDictionary(_csvText, _csvName, _startIndex, separator);
        csvName = _csvName;
    }

    /// <summary>
    /// Uses the asset's text and name, so csvName becomes the asset's name.
    /// </summary>
    public CSVDictionary(TextAsset _csv, int _startIndex = 0, char separator = '\0')
                            : this(_csv.text, _csv.name, _startIndex, separator){}

    /// <summary>
    /// Takes the length of the first entry's array, so it assumes every row has the same number of
    /// values. An empty dictionary gives 0.
    /// </summary>
    public int valuesLength
    {
        get
        {
            Dictionary<string, string[]>.Enumerator enumerator = dictionary.GetEnumerator();
            // On an empty dictionary MoveNext returns false and Current stays the default pair,
            // whose null Value leaves length at 0.
            enumerator.MoveNext();
            int length = 0;
            if (enumerator.Current.Value != null)
            {
                length = enumerator.Current.Value.Length;
            }
            return length;
        }
        private set { }
    }

    public int entriesCount
    {
        get { return dictionary.Count; }
        private set { }
    }

    public int GetInt(string _key, int _index, bool _showError = true)
    {
        return CSVWrapper.GetInt(dictionary, csvName, _key, _index, _showError);
    }

    public float GetFloat(string _key, int _index, bool _showError = true)
    {
        return CSVWrapper.GetFloat(dictionary, csvName, _key, _index, _showError);
    }

    public string GetString(string _key, int _index, bool _showError = true)
    {
        return CSVWrapper.GetString(dictionary, csvName, _key, _index, _showError);
    }
    
    /// <summary>
    /// T must be an enum type, or Enum.IsDefined throws ArgumentException.
    /// </summary>
    public T GetEnum<T>(string _key, int _index, bool forceMayus = false, bool _showError = true)
    {
        string value = CSVWrapper.GetString(dictionary, csvName, _key, _index, _showError);

        // Tries the exact text first, then its upper-case form. If neither is a member, Enum.Parse
        // throws ArgumentException.
        if (!Enum.IsDefined(typeof(T), value))
        {
            value = value.ToUpper();
        }

        return (T)Enum.Parse(typeof(T), value);
    }

    public bool GetBool(string _key, int _index, bool _showError = true)
    {
        return CSVWrapper.GetBool(dictionary, csvName, _key, _index, _showError);
    }
}
