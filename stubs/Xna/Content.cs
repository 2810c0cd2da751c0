// Stand-in for the XNA Game Studio 3.1 framework, not the real one: the content manager, which
// reads the game's own files under Content/ (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Loads Texture2D from name.png, SpriteFont from name.spritefont and Effect from name.fx,
    /// under RootDirectory in the program's folder; the same name gives the same object.
    /// </summary>
    public class ContentManager
    {
        private Dictionary<string, object> _Loaded = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        public ContentManager(IServiceProvider serviceProvider)
        {
            RootDirectory = "";
        }

        public T Load<T>(string assetName)
        {
            object asset;
            if (_Loaded.TryGetValue(assetName, out asset))
                return (T)asset;

            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName.Replace('\\', '/'));
            try
            {
                if (typeof(T) == typeof(Texture2D))
                    asset = LoadTexture(assetName, path + ".png");
                else if (typeof(T) == typeof(SpriteFont))
                    asset = LoadFont(path + ".spritefont");
                else if (typeof(T) == typeof(Effect))
                    asset = new Effect(assetName, File.ReadAllText(path + ".fx"));
                else
                    throw new NotSupportedException("no reader for " + typeof(T).Name);
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". " + e.Message, e);
            }
            _Loaded.Add(assetName, asset);
            return (T)asset;
        }

        /// <summary>
        /// The size stands in the PNG's header chunk: width and height, big-endian, from byte 16.
        /// </summary>
        static Texture2D LoadTexture(string name, string file)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                if (stream.Read(header, 0, 24) != 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                    throw new InvalidDataException(file + " is not a PNG file");
            }
            return new Texture2D(name, ReadBigEndian(header, 16), ReadBigEndian(header, 20));
        }

        static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        /// <summary>
        /// Reads the font description: its characters from the character regions, its size and
        /// spacing.
        /// </summary>
        static SpriteFont LoadFont(string file)
        {
            XElement asset = XDocument.Load(file, LoadOptions.PreserveWhitespace).Root.Element("Asset");
            List<char> characters = new List<char>();
            foreach (XElement region in asset.Element("CharacterRegions").Elements("CharacterRegion"))
            {
                char start = region.Element("Start").Value[0];
                char end = region.Element("End").Value[0];
                for (char c = start; c <= end; c++)
                    characters.Add(c);
            }
            return new SpriteFont(characters,
                    float.Parse(asset.Element("Size").Value, CultureInfo.InvariantCulture),
                    float.Parse(asset.Element("Spacing").Value, CultureInfo.InvariantCulture));
        }
    }
}
