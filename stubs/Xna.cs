// Stand-ins for the phone's audio device (Microsoft.Xna.Framework on Windows Phone 8).
// TitleContainer opens the app's content files beside the program; SoundEffect reads a WAV file,
// and Play hands it on to SoundEffect.Played, where the host reads what was played.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework
{
    public static class TitleContainer
    {
        public static Stream OpenStream(string name)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, name));
        }
    }

    public static class FrameworkDispatcher
    {
        public static void Update()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        public static readonly List<SoundEffect> Played = new List<SoundEffect>();

        private SoundEffect(TimeSpan duration)
        {
            Duration = duration;
        }

        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Reads a PCM WAV stream; anything else is refused as the phone refuses it.
        /// </summary>
        public static SoundEffect FromStream(Stream stream)
        {
            var reader = new BinaryReader(stream);
            if (new string(reader.ReadChars(4)) != "RIFF")
                throw new ArgumentException("Not a RIFF WAVE stream");
            reader.ReadInt32();
            if (new string(reader.ReadChars(4)) != "WAVE")
                throw new ArgumentException("Not a RIFF WAVE stream");
            int byteRate = 0;
            while (stream.Position < stream.Length)
            {
                var chunk = new string(reader.ReadChars(4));
                var size = reader.ReadInt32();
                if (chunk == "fmt ")
                {
                    var format = reader.ReadBytes(size);
                    byteRate = BitConverter.ToInt32(format, 8);
                }
                else if (chunk == "data")
                {
                    if (byteRate == 0)
                        throw new ArgumentException("WAVE stream without a format");
                    return new SoundEffect(TimeSpan.FromSeconds((double)size / byteRate));
                }
                else
                {
                    reader.ReadBytes(size);
                }
            }
            throw new ArgumentException("WAVE stream without data");
        }

        public bool Play()
        {
            lock (Played)
            {
                Played.Add(this);
            }
            return true;
        }
    }
}
