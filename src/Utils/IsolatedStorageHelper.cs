/*
 * Saves, loads and deletes target photos as files in the root of the app's isolated storage,
 * addressed by file name only. SaveImage reads the whole chosen photo into memory and writes it
 * out. It returns the name, which LoadImage and DeleteImage later take.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media;
using Microsoft.Phone.Tasks;
using Radar.Utils;

namespace Galvavo.Utils
{
    /// <summary>
    /// Фотографии целей в изолированном хранилище.
    /// </summary>
    public static class IsolatedStorageHelper
    {
        public static string SaveImage(PhotoResult photo, bool uniqueName)
        {
            // The "N" format gives 32 hex digits with no hyphens. With uniqueName false, a photo
            // whose original name is already stored replaces that file, since CreateFile
            // overwrites it.
            var fileName = uniqueName
                               ? String.Format("{0}.jpg", Guid.NewGuid().ToString("N"))
                               : Path.GetFileName(photo.OriginalFileName);
            var bytes = StreamHelper.StreamToByteArray(photo.ChosenPhoto);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(fileName))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return fileName;
        }

        /// <summary>
        /// A missing file throws here because of FileMode.Open, while DeleteImage simply does
        /// nothing for one.
        /// </summary>
        public static ImageSource LoadImage(string fileName)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(fileName, FileMode.Open, FileAccess.Read))
            {
                // The file is read completely into a byte array before the store and stream are
                // disposed.
                return StreamHelper.ByteArrayToImage(StreamHelper.StreamToByteArray(stream));
            }
        }

        public static void DeleteImage(string fileName)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(fileName))
                    store.DeleteFile(fileName);
            }
        }
    }
}
