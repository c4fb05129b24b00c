using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CrackTest
{
    /// <summary>
    /// A simple crosshair
    /// </summary>
    class Crosshair : SpriteGameObject
    {
        /// <summary>
        /// The maximum distance the crosshair can go from the center
        /// </summary>
        private Vector2 maxDistance;

        /// <summary>
        /// Creates a Crosshair
        /// </summary>
        public Crosshair()
            : base("Sprites/crosshair", "crosshair")
        {
            // Set but not used within this class.
            maxDistance = new Vector2(100, 100);
            movesWithCamera = true;
            // Origin at the cell centre so the sprite centres on the mouse.
            origin = new Vector2(sprite.CellWidth / 2, sprite.CellHeight / 2);
        }

        /// <summary>
        /// Updates the crosshair
        /// </summary>
        /// <param name="gameTime">The game's GameTime object</param>
        public override void Update(GameTime gameTime)
        {
            // Mouse position divided by zoom turns screen pixels into the world scale the camera
            // draws with.
            position = BaseGame.InputManager.MousePosition / BaseGame.Camera.Zoom;
            // Scale is divided by zoom so the crosshair stays at twice its size on screen at any
            // zoom.
            scale = 2 / BaseGame.Camera.Zoom;
            base.Update(gameTime);
        }
    }
}
