// Stand-in for the Unity engine (plain, no renderer): PlayerPrefs, kept in memory and saved as JSON under Application.persistentDataPath.

using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Values live in memory and are written to persistentDataPath/PlayerPrefs.json on every Set and on Save. They are
    /// read from there on first use (and again when persistentDataPath changes).
    /// </summary>
    public static class PlayerPrefs
    {
        private const string k_fileName = "PlayerPrefs.json";

        private static Dictionary<string, object> s_values;
        private static string s_loadedFrom;

        public static void SetFloat(string _key, float _value)
        {
            Values[_key] = _value;
            // Here each SetFloat and SetString rewrites the whole file at once; Unity instead
            // keeps changes in memory and writes them to disk only on Save or when the application
            // quits.
            Save();
        }

        public static void SetString(string _key, string _value)
        {
            Values[_key] = _value ?? "";
            Save();
        }

        public static float GetFloat(string _key)
        {
            return GetFloat(_key, 0f);
        }

        public static float GetFloat(string _key, float _defaultValue)
        {
            object value;
            return Values.TryGetValue(_key, out value) && value is float ? (float)value : _defaultValue;
        }

        public static string GetString(string _key)
        {
            return GetString(_key, "");
        }

        public static string GetString(string _key, string _defaultValue)
        {
            object value;
            return Values.TryGetValue(_key, out value) && value is string ? (string)value : _defaultValue;
        }

        public static bool HasKey(string _key)
        {
            return Values.ContainsKey(_key);
        }

        public static void Save()
        {
            string path = FilePath;
            JObject floats = new JObject();
            JObject strings = new JObject();
            List<string> keys = new List<string>(Values.Keys);
            keys.Sort(StringComparer.Ordinal);
            for (int i = 0; i < keys.Count; i++)
            {
                object value = s_values[keys[i]];
                if (value is float)
                {
                    floats[keys[i]] = (double)(float)value;
                }
                else
                {
                    strings[keys[i]] = (string)value;
                }
            }
            JObject root = new JObject();
            root["floats"] = floats;
            root["strings"] = strings;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, root.ToString(Formatting.Indented));
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs could not be saved to " + path + ": " + e.Message);
            }
        }

        private static string FilePath
        {
            get { return Path.GetFullPath(Path.Combine(Application.persistentDataPath, k_fileName)); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_values == null || s_loadedFrom != path)
                {
                    s_values = Load(path);
                    s_loadedFrom = path;
                }
                return s_values;
            }
        }

        private static Dictionary<string, object> Load(string _path)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            if (!File.Exists(_path))
            {
                return values;
            }
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(_path));
                JObject floats = root["floats"] as JObject;
                JObject strings = root["strings"] as JObject;
                if (floats != null)
                {
                    foreach (KeyValuePair<string, JToken> pair in floats)
                    {
                        values[pair.Key] = (float)pair.Value.Value<double>();
                    }
                }
                if (strings != null)
                {
                    foreach (KeyValuePair<string, JToken> pair in strings)
                    {
                        values[pair.Key] = pair.Value.Value<string>() ?? "";
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs could not be read from " + _path + ": " + e.Message);
            }
            return values;
        }

        /// <summary>
        /// Forgets the values held in memory; the file stays and is read again on next use.
        /// </summary>
        internal static void ResetState()
        {
            s_values = null;
            s_loadedFrom = null;
        }
    }
}
