using System.Text;
using UnityEngine;

/// <summary>
/// The game's texts, served by LocalizationManager. The table is the LZ4-compressed CSV resource
/// that LocalizationManager's fields name (PathOnResources + TextFileName, split on
/// TextFileSplitter); it is loaded on first use in the system language.
/// </summary>
public static class RebornLocalization
{
    /// <summary>
    /// The text of a key, or the key itself when it has none.
    /// </summary>
    public static string Get(string _key)
    {
        return GetManager().GetText(_key);
    }

    /// <summary>
    /// The text of a key with its tags {0}, {1}, ... replaced by the arguments in order.
    /// </summary>
    public static string Get(string _key, params string[] _args)
    {
        string[] tags = new string[_args.Length];
        for (int i = 0; i < _args.Length; i++)
        {
            tags[i] = "{" + i + "}";
        }
        return GetManager().GetText(_key, tags, _args);
    }

    /// <summary>
    /// The text of a key with every occurrence of a tag replaced.
    /// </summary>
    public static string GetAndReplace(string _key, string _tag, string _newText)
    {
        return GetManager().GetText(_key, _tag, _newText);
    }

    /// <summary>
    /// Reads the language table from Resources and selects a language. False when the resource
    /// is missing or the language is not in the table (English is selected then).
    /// </summary>
    public static bool Load(string _language)
    {
        LocalizationManager manager = LocalizationManager.getInstance();
        TextAsset asset = Resources.Load<TextAsset>(manager.PathOnResources + manager.TextFileName);
        if (asset == null)
        {
            return false;
        }
        string csv = Encoding.UTF8.GetString(DataCompressor.LZ4Decompress(asset.bytes));
        return manager.LoadLanguage(_language, CSVReader.SplitCsvDictionary(csv, 0, true, manager.TextFileSplitter[0]));
    }

    private static LocalizationManager GetManager()
    {
        LocalizationManager manager = LocalizationManager.getInstance();
        if (!manager.hasLanguageLoaded())
        {
            Load(Application.systemLanguage.ToString());
        }
        return manager;
    }
}
