using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine
{
    public static class DrawingHelper
    {
        private static Texture2D pixel;

        /// <summary>
        /// Fills a rectangle given in screen units: it is scaled by the zoom, not moved by the
        /// camera.
        /// </summary>
        public static void DrawFilledRectangle(SpriteBatch spriteBatch, Rectangle rectangle, Color color, float layer)
        {
            if (pixel == null)
            {
                pixel = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
                pixel.SetData(new[] { Color.White });
            }
            float zoom = BaseGame.Camera.Zoom;
            spriteBatch.Draw(pixel, new Vector2(rectangle.X, rectangle.Y) * zoom, null, color, 0, Vector2.Zero,
                new Vector2(rectangle.Width, rectangle.Height) * zoom, SpriteEffects.None, layer);
        }
    }
}
