using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// IGameLoopObject standing for the exit state.
/// </summary>
class ExitState : IGameLoopObject
{
    /// <summary>
    /// Constructs a new ExitState object.
    /// </summary>
    public ExitState()
    {
    }

    /// <summary>
    /// Updates nothing.
    /// </summary>
    /// <param name="gameTime">Not used.</param>
    public void Update(GameTime gameTime)
    {
    }

    /// <summary>
    /// Draws nothing.
    /// </summary>
    /// <param name="spriteBatch">Not used.</param>
    /// <param name="gameTime">Not used.</param>
    public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
    }

    /// <summary>
    /// Resets nothing.
    /// </summary>
    public void Reset()
    {
    }
}
