using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace CrackGine
{
    /// <summary>
    /// Sound effects by name.
    /// </summary>
    public class SoundManager
    {
        private Dictionary<string, SoundEffect> sounds;

        public SoundManager()
        {
            sounds = new Dictionary<string, SoundEffect>();
        }

        public void LoadSound(string name, string assetName)
        {
            sounds[name] = BaseGame.AssetManager.GetSound(assetName);
        }

        /// <summary>
        /// A name that was not loaded yet plays nothing.
        /// </summary>
        public void PlaySound(string name)
        {
            SoundEffect sound;
            if (sounds.TryGetValue(name, out sound))
                sound.Play();
        }

        public bool SoundExists(string name)
        {
            return sounds.ContainsKey(name);
        }
    }
}
