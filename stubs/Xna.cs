// Stand-ins for the phone's audio device (Microsoft.Xna.Framework on Windows Phone 8).
// TitleContainer opens the app's content files beside the program; SoundEffect reads a WAV stream,
// and Play prints a line and hands it on to SoundEffect.Played, where the host reads what was played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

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

        /// <summary>
        /// Reads a WAV stream; anything else is refused as the phone refuses it.
        /// </summary>
        public static SoundEffect FromStream(Stream stream)
        {
            var header = new BinaryReader(stream).ReadBytes(12);
            if (header.Length < 12 || Encoding.ASCII.GetString(header, 0, 4) != "RIFF" || Encoding.ASCII.GetString(header, 8, 4) != "WAVE")
                throw new ArgumentException("Not a RIFF WAVE stream");
            return new SoundEffect();
        }

        public bool Play()
        {
            lock (Played)
            {
                Played.Add(this);
                Console.WriteLine("[sound]");
            }
            return true;
        }
    }
}
