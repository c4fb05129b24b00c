using Microsoft.Xna.Framework;

/// <summary>
/// An alert gives shortly give a rectangle
/// </summary>
class Alert : GameObject
{
    /// <summary>
    /// The time the alert gives!
    /// </summary>
    private double time;
    /// <summary>
    /// The rectangle it gives
    /// </summary>
    private Rectangle alertRectangle;

    /// <summary>
    /// Gets the rectangle it gives
    /// </summary>
    public Rectangle AlertRectangle
    {
        get { return alertRectangle; }
        set { alertRectangle = value; }
    }

    /// <summary>
    /// Creates a new Alert
    /// </summary>
    /// <param name="pos">The center position of the rectangle</param>
    public Alert(Vector2 pos) : base()
    {
        // A 100 by 100 square centred on pos, so a pos of (300, 200) gives the corner (250, 150).
        int size = 100;
        alertRectangle = new Rectangle((int)pos.X - size / 2, (int)pos.Y - size / 2, size, size);
    }

    /// <summary>
    /// Update the alert, if it's time to destroy it - destroy it and remove the rectangle
    /// </summary>
    /// <param name="gameTime">GameTime</param>
    public override void Update(GameTime gameTime)
    {
        // Uses elapsed time, so the lifetime is about half a second whatever the frame rate.
        time += gameTime.ElapsedGameTime.TotalSeconds;
        if (time > 0.5)
        {
            // Cleared to empty before Destroy so anything still reading the rectangle this frame
            // sees nothing to overlap.
            AlertRectangle = Rectangle.Empty;
            Destroy();
        }
        base.Update(gameTime);
    }
}
