using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

// Een child van de ImageOverlay.
public class WorldOverlay : ImageOverlay
{
    // Niet echt iets bijzonders.
    public WorldOverlay()
        : base("Sprites/Overlays/Worldmap", "", 0)
    {
        // The map starts hidden and only N toggles it; space does not close it.
        visible = false;
        closeOnSpace = false;
    }

    // In tegenstelling tot de 'parent'-class kunnen we de worldmap openen met de maptoets (N).
    public override void Update(GameTime gameTime)
    {
        // The toggle runs before base.Update so the parent already sees the new visibility in this
        // same frame.
        if (BaseGame.InputManager.KeyPressed(Keys.N))
            visible = !visible;

        base.Update(gameTime);
    }
}
