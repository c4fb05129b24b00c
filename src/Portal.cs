using Microsoft.Xna.Framework;

// Een child van de Trigger.
public class Portal:Trigger
{
    // Die ook -(idd)- een destinationLevel en een destinationPosition heeft.
    private string destinationLevel;
    /// <summary>
    /// The level and the position within it where this portal sends the player.
    /// </summary>
    private Vector2 destinationPosition;

    // Een conventionele constructor.
    public Portal(Rectangle rect, string destination, Vector2 position) : base(rect, "")
    {
        // The empty string is passed to Trigger as the id.
        DestinationLevel = destination;
        DestinationPosition = position;
    }

    // Propertiegetters en -setters.

    public string DestinationLevel
    {
        get { return destinationLevel; }
        set { destinationLevel = value; }
    }

    public Vector2 DestinationPosition
    {
        get { return destinationPosition; }
        set { destinationPosition = value; }
    }
}
