// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file in Folder (or $PLAYERPREFS_DIR) so that a later launch reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string folder;
        static Dictionary<string, string> data;

        public static string Folder
        {
            get { return folder ?? Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d"); }
            set
            {
                folder = value;
                data = null;
            }
        }

        static string FilePath
        {
            get { return Path.Combine(Folder, "playerprefs.json"); }
        }

        static Dictionary<string, string> Data
        {
            get { return data ?? (data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>()); }
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) ? int.Parse(Data[key]) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Data[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value;
        }

        /// <summary>
        /// Only this call writes the file in this stub, unlike Unity, which also saves on quit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
