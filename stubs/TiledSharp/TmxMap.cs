// Stand-in for the TiledSharp library (not served by the package registry): reads the parts of a
// Tiled .tmx map that the game uses, with inline tilesets and CSV-encoded tile layers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace TiledSharp
{
    public interface ITmxElement
    {
        string Name { get; }
    }

    /// <summary>
    /// Elements in file order, also found by name.
    /// </summary>
    public class TmxList<T> : KeyedCollection<string, T> where T : ITmxElement
    {
        protected override string GetKeyForItem(T item)
        {
            return item.Name;
        }
    }

    public class PropertyDict : Dictionary<string, string>
    {
        public PropertyDict(XElement parent)
        {
            XElement properties = parent.Element("properties");
            if (properties != null)
                foreach (XElement property in properties.Elements("property"))
                    Add((string)property.Attribute("name"), (string)property.Attribute("value") ?? property.Value);
        }
    }

    public class TmxMap
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int TileWidth { get; private set; }
        public int TileHeight { get; private set; }
        public PropertyDict Properties { get; private set; }
        public TmxList<TmxTileset> Tilesets { get; private set; }
        public TmxList<TmxLayer> Layers { get; private set; }
        public TmxList<TmxObjectGroup> ObjectGroups { get; private set; }

        public TmxMap(string filename)
        {
            XElement map = XDocument.Load(filename).Element("map");
            Width = (int)map.Attribute("width");
            Height = (int)map.Attribute("height");
            TileWidth = (int)map.Attribute("tilewidth");
            TileHeight = (int)map.Attribute("tileheight");
            Properties = new PropertyDict(map);
            Tilesets = new TmxList<TmxTileset>();
            foreach (XElement tileset in map.Elements("tileset"))
                Tilesets.Add(new TmxTileset(tileset));
            Layers = new TmxList<TmxLayer>();
            foreach (XElement layer in map.Elements("layer"))
                Layers.Add(new TmxLayer(layer, Width));
            ObjectGroups = new TmxList<TmxObjectGroup>();
            foreach (XElement group in map.Elements("objectgroup"))
                ObjectGroups.Add(new TmxObjectGroup(group));
        }

        internal static int Number(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? 0 : (int)double.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }
    }

    public class TmxTileset : ITmxElement
    {
        public string Name { get; private set; }
        public int FirstGid { get; private set; }
        public int TileWidth { get; private set; }
        public int TileHeight { get; private set; }
        public TmxImage Image { get; private set; }

        /// <summary>
        /// The tiles that carry data of their own.
        /// </summary>
        public Collection<XElement> Tiles { get; private set; }

        public TmxTileset(XElement tileset)
        {
            Name = (string)tileset.Attribute("name");
            FirstGid = (int)tileset.Attribute("firstgid");
            TileWidth = (int)tileset.Attribute("tilewidth");
            TileHeight = (int)tileset.Attribute("tileheight");
            Image = new TmxImage((string)tileset.Element("image").Attribute("source"));
            Tiles = new Collection<XElement>(tileset.Elements("tile").ToList());
        }
    }

    public class TmxImage
    {
        public string Source { get; private set; }

        public TmxImage(string source)
        {
            Source = source;
        }
    }

    public class TmxLayer : ITmxElement
    {
        public string Name { get; private set; }
        public bool Visible { get; private set; }
        public Collection<TmxLayerTile> Tiles { get; private set; }

        /// <summary>
        /// Every cell of the layer, row by row; a gid of 0 is an empty cell.
        /// </summary>
        public TmxLayer(XElement layer, int width)
        {
            Name = (string)layer.Attribute("name");
            Visible = (string)layer.Attribute("visible") != "0";
            Tiles = new Collection<TmxLayerTile>();
            string[] cells = layer.Element("data").Value.Split(new[] { ',', '\n', '\r', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < cells.Length; i++)
                Tiles.Add(new TmxLayerTile(uint.Parse(cells[i]), i % width, i / width));
        }
    }

    public class TmxLayerTile
    {
        public int Gid { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }

        /// <summary>
        /// Only Gid, X and Y are kept in this stub, while TiledSharp's TmxLayerTile also exposes
        /// the flip bits as HorizontalFlip, VerticalFlip and DiagonalFlip.
        /// </summary>
        public TmxLayerTile(uint id, int x, int y)
        {
            // The top three bits are Tiled's flip flags.
            Gid = (int)(id & 0x1FFFFFFF);
            X = x;
            Y = y;
        }
    }

    public class TmxObjectGroup : ITmxElement
    {
        public string Name { get; private set; }
        public Collection<TmxObject> Objects { get; private set; }

        public TmxObjectGroup(XElement group)
        {
            Name = (string)group.Attribute("name");
            Objects = new Collection<TmxObject>();
            foreach (XElement obj in group.Elements("object"))
                Objects.Add(new TmxObject(obj));
        }

        public class TmxObject
        {
            public string Type { get; private set; }
            public int X { get; private set; }
            public int Y { get; private set; }
            public int Width { get; private set; }
            public int Height { get; private set; }
            public PropertyDict Properties { get; private set; }

            /// <summary>
            /// The tile a tile object shows, or null.
            /// </summary>
            public TmxLayerTile Tile { get; private set; }

            /// <summary>
            /// A polyline's or polygon's points, relative to the object.
            /// </summary>
            public List<Tuple<int, int>> Points { get; private set; }

            public TmxObject(XElement obj)
            {
                Type = (string)obj.Attribute("type") ?? (string)obj.Attribute("class") ?? "";
                // Fractional values are cut toward zero here, so 12.7 becomes 12, whereas
                // TiledSharp keeps an object's position and size as doubles.
                X = TmxMap.Number(obj, "x");
                Y = TmxMap.Number(obj, "y");
                Width = TmxMap.Number(obj, "width");
                Height = TmxMap.Number(obj, "height");
                Properties = new PropertyDict(obj);
                if (obj.Attribute("gid") != null)
                    Tile = new TmxLayerTile(uint.Parse((string)obj.Attribute("gid")), X, Y);
                XElement line = obj.Element("polyline") ?? obj.Element("polygon");
                if (line != null)
                    Points = ((string)line.Attribute("points")).Split(' ')
                        .Select(point => point.Split(','))
                        .Select(xy => Tuple.Create((int)double.Parse(xy[0], CultureInfo.InvariantCulture), (int)double.Parse(xy[1], CultureInfo.InvariantCulture)))
                        .ToList();
            }
        }
    }
}
