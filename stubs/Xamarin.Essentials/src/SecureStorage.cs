// Stand-in for Xamarin.Essentials (working replacement): SecureStorage kept as plain strings in the JSON file
// "securestorage.json" in the folder named by SELNOREN_DATA_DIR (no keystore on this machine).
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static string File => DataFolder.File("securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            lock (DataFolder.Gate)
            {
                return Task.FromResult(DataFolder.Read(File).TryGetValue(key, out var element) ? element.GetString() : null);
            }
        }

        public static Task SetAsync(string key, string value)
        {
            lock (DataFolder.Gate)
            {
                var values = DataFolder.Read(File);
                // A null value removes the key in this stub, while Xamarin.Essentials'
                // SecureStorage.SetAsync throws ArgumentNullException for a null value.
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = JsonSerializer.SerializeToElement(value);
                DataFolder.Write(File, values);
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (DataFolder.Gate)
            {
                var values = DataFolder.Read(File);
                if (!values.Remove(key))
                    return false;
                DataFolder.Write(File, values);
                return true;
            }
        }

        public static void RemoveAll()
        {
            lock (DataFolder.Gate)
            {
                if (System.IO.File.Exists(File))
                    System.IO.File.Delete(File);
            }
        }
    }
}
