using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Base
{
    /// <summary>
    /// Anything the game loop drives: game states, levels and game objects.
    /// </summary>
    public interface IGameLoopObject
    {
        void Update(GameTime gameTime);

        void Draw(SpriteBatch spriteBatch, GameTime gameTime);

        void Reset();
    }
}
