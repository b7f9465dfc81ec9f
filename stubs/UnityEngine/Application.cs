// Stand-in for the Unity engine (plain, no renderer): Application, Screen, ScreenCapture and SystemLanguage.

using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Hungarian = 18,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        private static string s_persistentDataPath;
        private static string s_dataPath;

        /// <summary>
        /// Where saves go. Default: a "save" folder under the current directory. The setter is stand-in only.
        /// </summary>
        public static string persistentDataPath
        {
            get { return s_persistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "save"); }
            set { s_persistentDataPath = value; }
        }

        /// <summary>
        /// Default: persistentDataPath + "/Data". The setter is stand-in only.
        /// </summary>
        public static string dataPath
        {
            get { return s_dataPath ?? persistentDataPath + "/Data"; }
            set { s_dataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>
        /// Stand-in only: set by Quit, so the host can stop.
        /// </summary>
        public static bool quitRequested { get; set; }

        /// <summary>
        /// Records the request in quitRequested; the host decides when to stop.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// Logs the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string _url)
        {
            Debug.Log("OpenURL: " + _url);
        }
    }

    /// <summary>
    /// A fixed 1920 x 1080 screen.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string _filename)
        {
            CaptureScreenshot(_filename, 1);
        }

        /// <summary>
        /// Writes a blank (black) PNG of Screen.width x Screen.height times _superSize. A relative path goes under
        /// Application.persistentDataPath. Blank rows compress to a few kilobytes, so the full size is kept.
        /// </summary>
        public static void CaptureScreenshot(string _filename, int _superSize)
        {
            if (_superSize < 1)
            {
                _superSize = 1;
            }
            string path = Path.IsPathRooted(_filename) ? _filename : Path.Combine(Application.persistentDataPath, _filename);
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                File.WriteAllBytes(path, PngWriter.Blank(Screen.width * _superSize, Screen.height * _superSize));
            }
            catch (Exception e)
            {
                Debug.LogError("CaptureScreenshot could not write " + path + ": " + e.Message);
            }
        }
    }
}
