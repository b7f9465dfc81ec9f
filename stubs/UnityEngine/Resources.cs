// Stand-in for the Unity engine (plain, no renderer): Resources, loading assets the host registers and files under "Resources" folders; TextAsset.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A text or binary file loaded from a Resources folder.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;
        private string m_text;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string _text)
        {
            m_text = _text ?? "";
            m_bytes = Encoding.UTF8.GetBytes(m_text);
        }

        internal TextAsset(byte[] _bytes)
        {
            m_bytes = _bytes;
        }

        /// <summary>
        /// The content as UTF-8 (a byte order mark is dropped).
        /// </summary>
        public string text
        {
            get
            {
                if (m_text == null)
                {
                    using (StreamReader reader = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true))
                    {
                        m_text = reader.ReadToEnd();
                    }
                }
                return m_text;
            }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Load looks first at the assets registered with Register, then at the files under every folder named "Resources"
    /// below the program's folder (a file loads as a TextAsset, or as a ScriptableObject of the asked type filled from
    /// its JSON, as JsonUtility.FromJsonOverwrite does). Sprites, textures and audio clips that are not found
    /// come back as blank placeholders named after the path, since art is not shipped.
    /// </summary>
    public static class Resources
    {
        private const int k_placeholderSize = 64;

        private static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, string> s_files;

        /// <summary>
        /// Stand-in only: makes an asset loadable at _path ('/' separators, no extension). A GameObject becomes a prefab
        /// asset: it gets no Start or Update and the Find functions skip it; its active state is kept as given.
        /// </summary>
        public static void Register(string _path, Object _asset)
        {
            string key = Normalize(_path);
            if (_asset == null)
            {
                s_registered.Remove(key);
                return;
            }
            s_registered[key] = _asset;
            GameObject go = _asset as GameObject;
            if (go != null)
            {
                Engine.MarkAsset(go);
            }
        }

        public static Object Load(string _path)
        {
            return Load(_path, typeof(Object));
        }

        public static T Load<T>(string _path) where T : Object
        {
            return (T)Load(_path, typeof(T));
        }

        public static Object Load(string _path, Type _systemTypeInstance)
        {
            if (_path == null || _systemTypeInstance == null)
            {
                return null;
            }
            string key = Normalize(_path);
            Object registered;
            if (s_registered.TryGetValue(key, out registered) && registered)
            {
                if (_systemTypeInstance.IsInstanceOfType(registered))
                {
                    return registered;
                }
                GameObject go = registered as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(_systemTypeInstance))
                {
                    Component component = go.GetComponent(_systemTypeInstance);
                    if (component != null)
                    {
                        return component;
                    }
                }
            }
            string file;
            if (typeof(ScriptableObject).IsAssignableFrom(_systemTypeInstance) && FileIndex().TryGetValue(key, out file))
            {
                // The cache key includes the asked type. Loading one path as ScriptableObject and
                // then as a subclass makes two separate objects, each filled from the same file.
                // In Unity, every Load of a path gives the one asset.
                string assetKey = key + "|" + _systemTypeInstance.FullName;
                Object cachedAsset;
                if (s_loaded.TryGetValue(assetKey, out cachedAsset) && cachedAsset)
                {
                    return cachedAsset;
                }
                // CreateInstance runs Awake and OnEnable before the JSON is read, so OnEnable sees
                // default field values here. In Unity, a loaded asset's serialized fields are
                // already set when OnEnable runs.
                ScriptableObject asset = ScriptableObject.CreateInstance(_systemTypeInstance);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                asset.name = Path.GetFileNameWithoutExtension(file);
                s_loaded[assetKey] = asset;
                return asset;
            }
            // When the asked type is Object, any file found here loads as a TextAsset of its raw
            // bytes, an image file included. Unity instead gives the imported asset, such as a
            // Texture2D for an image.
            if (_systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && FileIndex().TryGetValue(key, out file))
            {
                Object cached;
                if (s_loaded.TryGetValue(key, out cached) && cached)
                {
                    return cached;
                }
                try
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    s_loaded[key] = asset;
                    return asset;
                }
                catch (IOException e)
                {
                    Debug.LogError("Resources.Load could not read " + file + ": " + e.Message);
                    return null;
                }
            }
            return Placeholder(key, _systemTypeInstance);
        }

        public static ResourceRequest LoadAsync(string _path)
        {
            return LoadAsync(_path, typeof(Object));
        }

        /// <summary>
        /// Loads at once; the request is already done.
        /// </summary>
        public static ResourceRequest LoadAsync(string _path, Type _type)
        {
            ResourceRequest request = new ResourceRequest();
            request.m_asset = Load(_path, _type);
            return request;
        }

        private static Object Placeholder(string _key, Type _type)
        {
            bool isTexture = _type == typeof(Texture) || _type == typeof(Texture2D);
            bool isSprite = _type == typeof(Sprite);
            bool isAudio = _type.Name == "AudioClip" && typeof(Object).IsAssignableFrom(_type);
            if (!isTexture && !isSprite && !isAudio)
            {
                return null;
            }
            string cacheKey = _key + "|" + _type.FullName;
            Object cached;
            if (s_loaded.TryGetValue(cacheKey, out cached) && cached)
            {
                return cached;
            }
            Object placeholder;
            if (isTexture)
            {
                placeholder = new Texture2D(k_placeholderSize, k_placeholderSize);
            }
            else if (isSprite)
            {
                placeholder = new Sprite();
            }
            else
            {
                try
                {
                    placeholder = (Object)Activator.CreateInstance(_type, true);
                }
                catch (MissingMethodException)
                {
                    return null;
                }
            }
            int slash = _key.LastIndexOf('/');
            placeholder.name = slash < 0 ? _key : _key.Substring(slash + 1);
            s_loaded[cacheKey] = placeholder;
            return placeholder;
        }

        /// <summary>
        /// Files under every "Resources" folder below the program's folder, by path relative to that folder without
        /// extension. Built once.
        /// </summary>
        private static Dictionary<string, string> FileIndex()
        {
            if (s_files != null)
            {
                return s_files;
            }
            Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                List<string> folders = new List<string>(Directory.EnumerateDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories));
                folders.Sort(StringComparer.Ordinal);
                for (int i = 0; i < folders.Count; i++)
                {
                    List<string> found = new List<string>(Directory.EnumerateFiles(folders[i], "*", SearchOption.AllDirectories));
                    found.Sort(StringComparer.Ordinal);
                    for (int j = 0; j < found.Count; j++)
                    {
                        string file = found[j];
                        if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        string relative = Path.GetRelativePath(folders[i], file).Replace('\\', '/');
                        int slash = relative.LastIndexOf('/');
                        int dot = relative.LastIndexOf('.');
                        string key = dot > slash + 1 ? relative.Substring(0, dot) : relative;
                        if (!files.ContainsKey(key))
                        {
                            files[key] = file;
                        }
                    }
                }
            }
            catch (IOException e)
            {
                Debug.LogWarning("Resources: could not list the Resources folders: " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Debug.LogWarning("Resources: could not list the Resources folders: " + e.Message);
            }
            s_files = files;
            return s_files;
        }

        private static string Normalize(string _path)
        {
            return (_path ?? "").Replace('\\', '/').Trim('/');
        }

        internal static void ResetState()
        {
            s_registered.Clear();
            s_loaded.Clear();
            s_files = null;
        }
    }
}
