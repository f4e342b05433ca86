/*
 * Plays sound effects, loading each file from the app package on its first use and caching it by
 * path for later plays. When sounds are turned off in AppSettings, nothing is loaded or played.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Radar.Properties;

namespace Radar
{
    public class Sounds
    {
        public const string Notification = "Sounds/state_changed1.wav";

        private readonly Dictionary<string, SoundEffect> path2sound = new Dictionary<string, SoundEffect>();

        public void Play(string path)
        {
            
            if (!AppSettings.Current.EnableSounds) return;
            if (!path2sound.ContainsKey(path))
            {
                using (var stream = TitleContainer.OpenStream(path))
                {
                    var sound = SoundEffect.FromStream(stream);
                    path2sound.Add(path, sound);
                }
                // Pumps the XNA framework dispatcher after a new effect is loaded, as XNA audio
                // needs.
                FrameworkDispatcher.Update();
            }
            path2sound[path].Play();
        }
    }
}
