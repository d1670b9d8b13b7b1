// Stand-in for the Android device (the host's part): saving a file. 006's DeviceService writes it to the public
// Downloads folder; here it is written to "downloads" in the data folder (SELNOREN_DATA_DIR, default
// selnoren-data in the temp folder) and its path is printed.
using System;
using System.IO;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Host.Services
{
    public class DeviceService : IDeviceService
    {
        public static string DownloadsFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("SELNOREN_DATA_DIR");
                if (string.IsNullOrWhiteSpace(folder))
                    folder = Path.Combine(Path.GetTempPath(), "selnoren-data");
                return Path.Combine(folder, "downloads");
            }
        }

        public bool SaveFile(byte[] bytes, string fileName, string mimeType)
        {
            try
            {
                Directory.CreateDirectory(DownloadsFolder);
                var path = Path.Combine(DownloadsFolder, fileName);
                File.WriteAllBytes(path, bytes);
                HostDevice.WriteLine($"[file] {path} ({mimeType}, {bytes.Length} bytes)");
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
    }
}
