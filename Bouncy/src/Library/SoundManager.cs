using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Bouncy.Library
{
    /// <summary>
    /// Sound effects by name, read from the WAV files "&lt;content root&gt;/&lt;name&gt;.wav".
    /// </summary>
    public static class SoundManager
    {
        static Microsoft.Xna.Framework.Game game;
        static readonly Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();

        public static void Initialize(Microsoft.Xna.Framework.Game game)
        {
            SoundManager.game = game;
        }

        /// <summary>
        /// Loads the sounds; nothing plays music, so the music names are not loaded.
        /// </summary>
        public static void LoadAudio(List<string> soundNames, List<string> music)
        {
            foreach (string name in soundNames)
            {
                using (Stream stream = TitleContainer.OpenStream(Path.Combine(game.Content.RootDirectory, name + ".wav")))
                    sounds[name] = SoundEffect.FromStream(stream);
            }
        }

        public static void PlaySound(string name)
        {
            sounds[name].Play();
        }
    }
}
