/*
 * Cuts a texture into a grid and gives the cell for the current index. The texture is fetched once
 * through AssetManager, and the grid is read from its asset name. Animation steps that index, and
 * SpriteGameObject draws Sprite clipped to SourceRectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Bases
{
    /// <summary>
    /// A texture cut into equal cells. An asset named name@C has C columns, name@CxR also R rows;
    /// SheetIndex picks the cell that is drawn.
    /// </summary>
    public class SpriteSheet
    {
        protected Texture2D sprite;
        protected int sheetIndex;
        protected int sheetColumns;
        protected int sheetRows;

        public SpriteSheet(string assetName, int sheetIndex = 0)
        {
            sprite = BaseGame.AssetManager.GetSprite(assetName);
            sheetColumns = 1;
            sheetRows = 1;
            // Only the text after the last @ is read: "walk@4x2" gives 4 columns and 2 rows, and
            // "walk@6" gives 6 columns and 1 row. Text that is not a number makes int.Parse throw.
            // The @ part stays in the file name that is loaded.
            int at = assetName.LastIndexOf('@');
            if (at >= 0)
            {
                string[] size = assetName.Substring(at + 1).Split('x');
                sheetColumns = int.Parse(size[0]);
                if (size.Length > 1)
                    sheetRows = int.Parse(size[1]);
            }
            this.sheetIndex = sheetIndex;
        }

        public SpriteSheet(Texture2D texture, int columns, int rows, int sheetIndex)
        {
            sprite = texture;
            sheetColumns = columns;
            sheetRows = rows;
            this.sheetIndex = sheetIndex;
        }

        public Texture2D Sprite
        {
            get { return sprite; }
        }

        /// <summary>
        /// The cell of the current sheet index, counted row by row.
        /// </summary>
        public Rectangle SourceRectangle
        {
            get
            {
                // Any index wraps. On a 128 by 64 texture with 4 by 2 cells of 32 by 32, index 13
                // becomes 5, which is column 1, row 1, giving (32, 32, 32, 32).
                int index = sheetIndex % NumberSheetElements;
                return new Rectangle(index % sheetColumns * CellWidth, index / sheetColumns * CellHeight, CellWidth, CellHeight);
            }
        }

        public int SheetIndex
        {
            get { return sheetIndex; }
            set { sheetIndex = value; }
        }

        public int NumberSheetElements
        {
            get { return sheetColumns * sheetRows; }
        }

        public int CellWidth
        {
            get { return sprite.Width / sheetColumns; }
        }

        public int CellHeight
        {
            get { return sprite.Height / sheetRows; }
        }

        public int TotalWidth
        {
            get { return sprite.Width; }
        }
    }
}
