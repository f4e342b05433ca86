/*
 * Checks that Sounds.Play does nothing while EnableSounds is off. It also checks that one loaded
 * SoundEffect is reused and that its WAV file is not left open.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Radar.Properties;
using Xunit;

namespace Radar.Tests
{
    public class SoundsTests
    {
        [Fact]
        public void SoundPlayedOnlyWhileSoundsAreOn()
        {
            var sounds = new Sounds();
            SoundEffect.Played.Clear();

            AppSettings.Current.EnableSounds = false;
            sounds.Play(Sounds.Notification);
            Assert.Empty(SoundEffect.Played);

            AppSettings.Current.EnableSounds = true;
            sounds.Play(Sounds.Notification);
            sounds.Play(Sounds.Notification);
            Assert.Equal(2, SoundEffect.Played.Count);
            // Both plays are one instance, so the sound is loaded once and kept.
            Assert.Same(SoundEffect.Played[0], SoundEffect.Played[1]);

            // The loaded sound's file is closed again
            File.Open(Path.Combine(AppContext.BaseDirectory, Sounds.Notification), FileMode.Open, FileAccess.Read, FileShare.None).Dispose();
        }
    }
}
