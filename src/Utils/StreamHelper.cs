/*
 * Two helpers for image data. One copies a stream into a byte array, and the other wraps a byte
 * array in a stream and loads it into a BitmapImage.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace Radar.Utils
{
    public class StreamHelper
    {
        public static byte[] StreamToByteArray(Stream input)
        {
            var buffer = new byte[16*1024];
            using (var ms = new MemoryStream())
            {
                int read;
                // Reads from the current position in 16 KB chunks until Read returns 0. A
                // 40,000-byte stream is read in chunks of 16384, 16384 and 7232. The input is
                // neither rewound nor closed.
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        public static BitmapImage ByteArrayToImage(byte[] array)
        {
            using (var ms = new MemoryStream(array, 0, array.Length))
            {
                ms.Write(array, 0, array.Length);
                // Rewinds the stream so SetSource reads the image from the start.
                ms.Position = 0;
                var image = new BitmapImage();
                image.SetSource(ms);
                return image;
            }
        }
    }
}
