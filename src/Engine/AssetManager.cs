using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace CrackGine
{
    /// <summary>
    /// Loads the files under Content/ by name without their extension: sprites (.png), sounds
    /// (.wav), songs (.ogg), text files (by their full name) and the built fonts. Each file is
    /// read once and kept. Names are matched without regard to letter case.
    /// </summary>
    public class AssetManager
    {
        private ContentManager contentManager;
        private Dictionary<string, object> assets;

        public AssetManager(ContentManager content)
        {
            contentManager = content;
            assets = new Dictionary<string, object>();
        }

        public Texture2D GetSprite(string assetName)
        {
            return Get(assetName + ".png", path => Texture2D.FromFile(BaseGame.Graphics.GraphicsDevice, path));
        }

        public SoundEffect GetSound(string assetName)
        {
            return Get(assetName + ".wav", SoundEffect.FromFile);
        }

        public Song GetSongFromFile(string assetName)
        {
            return Get(assetName + ".ogg", path => Song.FromUri(assetName, new Uri(path, UriKind.Relative)));
        }

        public string[] GetStringArrayFromFile(string fileName)
        {
            return Get(fileName, File.ReadAllLines);
        }

        public SpriteFont GetFont(string assetName)
        {
            return contentManager.Load<SpriteFont>(assetName);
        }

        private T Get<T>(string fileName, Func<string, T> load)
        {
            object asset;
            if (!assets.TryGetValue(fileName, out asset))
            {
                // Names that differ only in letter case share the file found for them.
                string path = Path.GetFullPath(FindFile(Path.Combine(contentManager.RootDirectory, fileName)));
                if (!assets.TryGetValue(path, out asset))
                {
                    asset = load(path);
                    assets.Add(path, asset);
                }
                assets.Add(fileName, asset);
            }
            return (T)asset;
        }

        /// <summary>
        /// The path itself when it exists, else the path whose folders and file name match it
        /// when letter case is ignored.
        /// </summary>
        private static string FindFile(string path)
        {
            if (File.Exists(path))
                return path;
            string found = ".";
            foreach (string part in path.Split('/'))
            {
                string next = Path.Combine(found, part);
                if (!File.Exists(next) && !Directory.Exists(next))
                    next = Directory.EnumerateFileSystemEntries(found)
                        .FirstOrDefault(entry => string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) ?? next;
                found = next;
            }
            return found;
        }
    }
}
