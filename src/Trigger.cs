using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// A trigger gives a collision rectangle
/// </summary>
public class Trigger : GameObject
{
    /// <summary>
    /// The rectangle the triggers gives
    /// </summary>
    private Rectangle collisionRect;
    /// <summary>
    /// If the trigger is locked or not
    /// </summary>
    private bool locked;
    /// <summary>
    /// If it was triggered
    /// </summary>
    private bool wasTriggered;
    /// <summary>
    /// If it can be triggered more than once
    /// </summary>
    private bool canBeRetriggered;

    /// <summary>
    /// Gets or sets if it is locked or not
    /// </summary>
    public bool Locked
    {
        // Locked, WasTriggered and CanBeRetriggered are plain flags; this class does not check
        // them against each other.
        get { return locked; }
        set { locked = value; }
    }

    /// <summary>
    /// Gets or sets if it was triggered yet
    /// </summary>
    public bool WasTriggered
    {
        get { return wasTriggered; }
        set { wasTriggered = value; }
    }

    /// <summary>
    /// Gets or sets if it can be triggered more than once
    /// </summary>
    public bool CanBeRetriggered
    {
        get { return canBeRetriggered; }
        set { canBeRetriggered = value; }
    }
    /// <summary>
    /// Creates a Trigger
    /// </summary>
    /// <param name="rect">The rectangle the trigger gives</param>
    /// <param name="id">The ID of the trigger</param>
    public Trigger(Rectangle rect, string id = "")
        : base(id)
    {
        // The rectangle is fixed at construction; there is no setter.
        collisionRect = rect;
    }

    /// <summary>
    /// Gets the collision rectangle the trigger has
    /// </summary>
    public Rectangle CollisionRectangle
    {
        get { return collisionRect; }
    }
}
