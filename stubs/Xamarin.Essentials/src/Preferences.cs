// Stand-in for Xamarin.Essentials (working replacement): Preferences kept in a JSON file in the folder named by
// SELNOREN_DATA_DIR: "preferences.json", or "preferences.<sharedName>.json" for a shared name.
using System;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static string FileOf(string sharedName) =>
            DataFolder.File(string.IsNullOrEmpty(sharedName) ? "preferences.json" : $"preferences.{sharedName}.json");

        public static bool ContainsKey(string key) => ContainsKey(key, null);

        public static bool ContainsKey(string key, string sharedName)
        {
            lock (DataFolder.Gate)
                return DataFolder.Read(FileOf(sharedName)).ContainsKey(key);
        }

        public static void Remove(string key) => Remove(key, null);

        public static void Remove(string key, string sharedName)
        {
            lock (DataFolder.Gate)
            {
                var file = FileOf(sharedName);
                var values = DataFolder.Read(file);
                if (values.Remove(key))
                    DataFolder.Write(file, values);
            }
        }

        public static void Clear() => Clear(null);

        public static void Clear(string sharedName)
        {
            lock (DataFolder.Gate)
            {
                var file = FileOf(sharedName);
                if (System.IO.File.Exists(file))
                    System.IO.File.Delete(file);
            }
        }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue, null);

        public static string Get(string key, string defaultValue, string sharedName) => Read(key, defaultValue, sharedName);

        public static void Set(string key, string value) => Write(key, value, null);

        public static void Set(string key, string value, string sharedName) => Write(key, value, sharedName);

        static string Read(string key, string defaultValue, string sharedName)
        {
            lock (DataFolder.Gate)
            {
                if (!DataFolder.Read(FileOf(sharedName)).TryGetValue(key, out var element))
                    return defaultValue;
                try
                {
                    return element.Deserialize<string>();
                }
                catch (Exception)
                {
                    // Stored under another type: the default, as for a missing key.
                    return defaultValue;
                }
            }
        }

        static void Write(string key, string value, string sharedName)
        {
            lock (DataFolder.Gate)
            {
                var file = FileOf(sharedName);
                var values = DataFolder.Read(file);
                // A null string removes the key.
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = JsonSerializer.SerializeToElement(value);
                DataFolder.Write(file, values);
            }
        }
    }
}
