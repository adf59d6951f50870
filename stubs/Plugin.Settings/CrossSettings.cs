// Stand-in for Plugin.Settings (NuGet Xam.Plugins.Settings): CrossSettings.Current, the app's
// key/value settings store. On the phone the library keeps the values in the platform's
// preferences; here they live in one flat JSON object of strings (key = setting name) in a file
// in the device's data folder, so the phone can write a setting before the app starts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>Environment variable that names the settings file when FilePath is not set.</summary>
        public const string FileVariable = "PLUGIN_SETTINGS_FILE";

        /// <summary>
        /// The settings file. Set by the phone before launch; otherwise PLUGIN_SETTINGS_FILE, otherwise
        /// settings.json in LocalApplicationData/Plugin.Settings. It may change between runs: the store
        /// follows it.
        /// </summary>
        public static string FilePath
        {
            get
            {
                if (!string.IsNullOrEmpty(filePath)) return filePath;
                var fromEnvironment = Environment.GetEnvironmentVariable(FileVariable);
                if (!string.IsNullOrEmpty(fromEnvironment)) return fromEnvironment;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Plugin.Settings", "settings.json");
            }
            set => filePath = value;
        }
        static string filePath;

        public static ISettings Current { get; } = new JsonFileSettings();
    }

    /// <summary>
    /// The file-backed store. The file is read again whenever FilePath or the file itself changed
    /// since the last read, and written after each change.
    /// </summary>
    sealed class JsonFileSettings : ISettings
    {
        readonly object gate = new object();
        Dictionary<string, string> values = new Dictionary<string, string>();
        string loadedPath;
        DateTime loadedStamp;

        public string GetValueOrDefault(string key, string defaultValue) => Read(key, out var text) ? text : defaultValue;
        public bool GetValueOrDefault(string key, bool defaultValue) => Read(key, out var text) && bool.TryParse(text, out var value) ? value : defaultValue;
        public int GetValueOrDefault(string key, int defaultValue) => Read(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            Read(key, out var text) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var value) ? value : defaultValue;

        public bool AddOrUpdateValue(string key, string value) => Write(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Write(key, value.ToString());
        public bool AddOrUpdateValue(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, DateTime value) => Write(key, value.ToString("o", CultureInfo.InvariantCulture));

        bool Read(string key, out string text)
        {
            lock (gate)
            {
                Load();
                return values.TryGetValue(key, out text) && text != null;
            }
        }

        // A null value removes the key, so the caller's default applies again.
        bool Write(string key, string value)
        {
            lock (gate)
            {
                Load();
                if (value == null) values.Remove(key); else values[key] = value;
                var directory = Path.GetDirectoryName(loadedPath);
                if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
                File.WriteAllText(loadedPath, JsonConvert.SerializeObject(values, Formatting.Indented));
                loadedStamp = File.GetLastWriteTimeUtc(loadedPath);
                return true;
            }
        }

        void Load()
        {
            var path = Path.GetFullPath(CrossSettings.FilePath);
            var stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
            if (path == loadedPath && stamp == loadedStamp) return;
            values = stamp == DateTime.MinValue ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            values = values ?? new Dictionary<string, string>();
            loadedPath = path;
            loadedStamp = stamp;
        }
    }
}
