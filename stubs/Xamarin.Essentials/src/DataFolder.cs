// Stand-in for Xamarin.Essentials (working replacement): the folder that Preferences and SecureStorage keep their
// JSON files in. It is named by the environment variable SELNOREN_DATA_DIR, read at each call, and defaults to
// "selnoren-data" under the temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    static class DataFolder
    {
        public const string Variable = "SELNOREN_DATA_DIR";

        internal static readonly object Gate = new object();

        public static string Path
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(Variable);
                if (string.IsNullOrWhiteSpace(folder))
                    folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "selnoren-data");
                return folder;
            }
        }

        public static string File(string name) => System.IO.Path.Combine(Path, name);

        public static Dictionary<string, JsonElement> Read(string file)
        {
            if (!System.IO.File.Exists(file))
                return new Dictionary<string, JsonElement>();

            var text = System.IO.File.ReadAllText(file);
            if (string.IsNullOrWhiteSpace(text))
                return new Dictionary<string, JsonElement>();

            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text) ?? new Dictionary<string, JsonElement>();
        }

        public static void Write(string file, Dictionary<string, JsonElement> values)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            var temp = file + ".tmp";
            System.IO.File.WriteAllText(temp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            System.IO.File.Move(temp, file, true);
        }
    }
}
