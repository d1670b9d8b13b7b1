/*
 * Writes a byte array into the shared Downloads folder and returns whether it worked. On Android
 * 10 (SDK 29) and later it creates a MediaStore Downloads entry and streams the bytes into it.
 * Earlier versions write a file straight into the public Downloads directory and then register it
 * with DownloadManager. Any exception on either path makes the method return false.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Selnoren.Core.Services.Interfaces.API;
using System.IO;
using Xamarin.Essentials;

namespace Selnoren.Droid.Shared.Services
{
    public class DeviceService : IDeviceService
    {
        public bool SaveFile(byte[] bytes, string fileName, string mimeType)
        {
            try
            {
                // SdkInt is cast to int so it can be compared with 29, the first level where
                // MediaStore.Downloads and RelativePath exist.
                if ((int)Build.VERSION.SdkInt >= 29)
                {
                    var context = Platform.CurrentActivity.ContentResolver;

                    var values = new ContentValues();
                    values.Put(MediaStore.IMediaColumns.DisplayName, fileName);
                    values.Put(MediaStore.IMediaColumns.MimeType, mimeType);
                    values.Put(MediaStore.IMediaColumns.RelativePath, Environment.DirectoryDownloads);

                    // Insert returns the content URI of the new row, and the write below targets
                    // that URI rather than a file path.
                    var uri = context.Insert(MediaStore.Downloads.ExternalContentUri, values);

                    using (var stream = context.OpenOutputStream(uri))
                    {
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Flush();
                        stream.Close();
                    }
                }
                else
                {
                    var newFile = new Java.IO.File(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryDownloads), fileName);
                    // Passing false for append overwrites any existing file with the same name.
                    var os = new Java.IO.FileOutputStream(newFile, false);
                    os.Write(bytes);
                    os.Close();

                    DownloadManager dm = (DownloadManager)Platform.CurrentActivity.GetSystemService(Context.DownloadService);
                    // Lists the file as a completed download, marked scannable by the media
                    // scanner, with its length read back from disk and a notification shown.
                    dm.AddCompletedDownload(fileName, fileName, true, mimeType, newFile.AbsolutePath, new FileInfo(newFile.AbsolutePath).Length, true);
                }

                return true;
            }
            catch (System.Exception)
            {
            }

            return false;
        }
    }
}
