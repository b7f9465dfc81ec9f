using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static helpers for two forms of configuration data: raw CSV text, and a dictionary of
/// upper-cased key to column values.
/// </summary>
public class CSVWrapper
{
    #region CSV
    /// <summary>
    /// Check if a csv is Valid or not.
    /// </summary>
    static bool IsValidCSV(string _csv, string _csvName)
    {
        if (_csv == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Get a CSV entry row index by a key.
    /// </summary>
    /// <param name="_csv">A whole csv string.</param>
    /// <param name="_csvName">Name of the csv file.</param>
    /// <param name="_column">Index of the column where the key will be looked up.</param>
    /// <param name="_key">The key string to look up.</param>
    /// <returns>Row index of the found key. if not found returns -1.</returns>
    public static int GetEntryRowIndex(string _csv, string _csvName, int _column, string _key)
    {
        if (IsValidCSV(_csv, _csvName))
        {
            // Rows are split on '\n' only. With CRLF text, the last column of each row keeps a
            // trailing '\r', and a key there must include it to match.
            string[] allRows = _csv.Split("\n"[0]);
            for (int rowIndex = 0; rowIndex < allRows.Length; rowIndex++)
            {
                // Every comma splits, including commas inside quotes. Rows with no column at
                // _column are skipped.
                string[] columns = allRows[rowIndex].Split(","[0]);
                if (columns.Length > _column)
                {
                    if (!string.IsNullOrEmpty(columns[_column]))
                    {
                        // Exact ordinal comparison, and the first matching row wins.
                        if (columns[_column] == _key)
                        {
                            return rowIndex;
                        }
                    }
                }
            }
        }
        // A null csv also gives -1.
        return -1;
    }

    /// <summary>
    /// Search for a row whose column key equals the _key parameter.
    /// </summary>
    /// <param name="_csv">The whole csv.</param>
    /// <param name="_csvName">The csv name</param>
    /// <param name="_column">The column where the key is serched.</param>
    /// <param name="_key">The ke√Ω string to search</param>
    /// <returns>If found a row with that key at _column then the row data is returned if not found an empty array is given</returns>
    public static string[] FindRow(string _csv, string _csvName, int _column, string _key)
    {
        int rowNumber = GetEntryRowIndex(_csv, _csvName, _column, _key);
        if (rowNumber >= 0)
        {
            // The text is split the same way as in GetEntryRowIndex, so rowNumber points at the
            // same row.
            string[] rows = _csv.Split("\n"[0]);
            return rows[rowNumber].Split(","[0]);
        }
        return new string[0];
    }

    /// <summary>
    /// Returns null when _csv is null.
    /// </summary>
    public static Dictionary<string, string[]> GetDictionary(string _csv, string _csvName, int _index = 1, char separator = '\0')
    {
        if (IsValidCSV(_csv, _csvName))
        {
            return CSVReader.SplitCsvDictionary(_csv, _index, false, separator);
        }
        return null;
    }

    #endregion
    #region Dictionary

    /// <summary>
    /// Returns 0 when the key is missing, the column is out of range or the text is not an int, so
    /// a stored 0 cannot be told apart from a failure.
    /// </summary>
    public static int GetInt(Dictionary<string, string[]> _csv, string _configName, string _key, int _index, bool _showError = true)
    {
        int val = 0;
        string valStr = GetString(_csv, _configName, _key, _index, _showError);

        if (!string.IsNullOrEmpty(valStr))
            if (!int.TryParse(valStr, out val))
            {
                if (_showError)
                {
                }
            }
        return val;
    }

    public static float GetFloat(Dictionary<string, string[]> _csv, string _configName, string _key, int _index, bool _showError = true)
    {
        float val = 0.0f;
        string valStr = GetString(_csv, _configName, _key, _index, _showError);

        if (!string.IsNullOrEmpty(valStr))
        {
            // Parche transitorio para que el decimal en el CSV pueda ser con punto o con coma.
            // Solo usa s√≤lo un tipo consistente (punto o coma) porque si encuentra ambos no lo va a parsear. 
            valStr = valStr.Replace(",", ".");
            // The invariant culture keeps '.' as the decimal mark whatever the device locale, e.g.
            // "2,5" becomes "2.5" and parses to 2.5f.
            if (!float.TryParse(valStr, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
            {
                if (_showError)
                {
                }
            }
        }
        return val;
    }

    public static bool GetBool(Dictionary<string, string[]> _csv, string _configName, string _key, int _index, bool _showError = true)
    {
        bool val = false;
        string valStr = GetString(_csv, _configName, _key, _index, _showError);

        // bool.TryParse ignores case and accepts only true/false, so "1" or "yes" gives false.
        if (!string.IsNullOrEmpty(valStr))
            if (!bool.TryParse(valStr, out val))
            {
                if (_showError)
                {
                }
            }
        return val;
    }

    public static string GetString(Dictionary<string, string[]> _csv, string _configName, string _key, int _index, bool _showError = true)
    {

        // The key is upper-cased before lookup, so the dictionary must hold upper-case keys.
        if (!_csv.ContainsKey(_key.ToUpper()))
        {
            if (_showError)
            {
            }
            return string.Empty;
        }
        if (_index >= _csv[_key.ToUpper()].Length)
        {
            if (_showError)
            {
            }
            return string.Empty;
        }
        return _csv[_key.ToUpper()][_index];
    }
    #endregion
}
