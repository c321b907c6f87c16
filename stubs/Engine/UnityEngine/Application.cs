// Stand-in for UnityEngine's Application: product name, language, data folder (settable by tests), OpenURL logs the address.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

        public static string productName = "Game";
        public static string identifier = "com.example.game";
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        // a folder that tests may point elsewhere; PlayerPrefs and the device id live there
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.ResetMemory();
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }
    }
}
