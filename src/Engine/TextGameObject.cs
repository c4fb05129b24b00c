/*
 * Draws a string in a font loaded through AssetManager.GetFont. Unlike SpriteGameObject it ignores
 * camera position and zoom, so Position is in screen pixels, though velocity still moves it
 * through the base Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Bases
{
    /// <summary>
    /// A line of text, drawn at its position in plain screen pixels.
    /// </summary>
    public class TextGameObject : GameObject
    {
        protected SpriteFont spriteFont;
        protected string text;
        protected Color color;
        protected Vector2 origin;

        public TextGameObject(string assetName, string text = "", string id = "", float layer = 0) : base(id, layer)
        {
            spriteFont = BaseGame.AssetManager.GetFont(assetName);
            this.text = text;
            color = Color.White;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (visible)
                spriteBatch.DrawString(spriteFont, text, position, color, 0, origin, 1, SpriteEffects.None, layer);
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Color TextColor
        {
            get { return color; }
            set { color = value; }
        }

        public Vector2 TextSize
        {
            get { return spriteFont.MeasureString(text); }
        }

        /// <summary>
        /// Set to half of TextSize, it centres the text on Position, but only for the text measured
        /// then; changing Text later does not update it.
        /// </summary>
        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }
    }
}
