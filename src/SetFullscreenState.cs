using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// State that switches back to the option state
/// </summary>
internal class SetFullscreenState : IGameLoopObject
{
    /// <summary>
    /// Creates a SetFullscreenState
    /// </summary>
    public SetFullscreenState()
    {
    }

    /// <summary>
    /// Switches to the option state
    /// </summary>
    /// <param name="gameTime">GameTime</param>
    public void Update(GameTime gameTime)
    {
        // Switches straight back to OptionState on the first update, so entering this state lasts
        // a single frame.
        BaseGame.GameStateManager.SetCurrentGameState("OptionState");
    }

    /// <summary>
    /// Draws nothing
    /// </summary>
    /// <param name="spriteBatch">SpriteBatch</param>
    /// <param name="gameTime">GameTime</param>
    public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
    }

    /// <summary>
    /// Resets nothing
    /// </summary>
    public void Reset()
    {
    }
}
