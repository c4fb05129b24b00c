using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

/// <summary>
/// A simple particle use for death animations, shooting particles or any other simple particle game objects
/// </summary>
class SimpleParticle : SpriteGameObject
{
    /// <summary>
    /// The speed of rotating
    /// </summary>
    private float rotationSpeed;
    /// <summary>
    /// How fast it fades
    /// </summary>
    private float fadeSpeed;
    /// <summary>
    /// How fast it decelarates on the y axis
    /// </summary>
    private float ySlowdown;
    /// <summary>
    /// How fast it decelerates on the x axis
    /// </summary>
    private float xSlowdown;
    /// <summary>
    /// How much it falls
    /// </summary>
    private float dropOffset;
    /// <summary>
    /// If it's falling or not
    /// </summary>
    private bool isFalling;
    /// <summary>
    /// The starting velocity
    /// </summary>
    private Vector2 startVelocity;
    /// <summary>
    /// The type of particle
    /// </summary>
    private ParticleType curType;

    /// <summary>
    /// Creates a SimpleParticle
    /// </summary>
    /// <param name="pos">The start position</param>
    /// <param name="path">The file path to the texture</param>
    public SimpleParticle(Vector2 pos, string path)
        : base(path, "", 0.1f)
    {
        curType = ParticleType.Arc;
        position = pos;
        isFalling = true;
        rotationSpeed = 0.05f;
        fadeSpeed = 0.03f;
        // Random starting angle between 0 and 2π so particles do not all face the same way.
        rotation = (float)(BaseGame.Random.NextDouble() * 2 * Math.PI);
        // Upward launch of 0 to 8 pixels per update; the X velocity is left for the caller to set.
        velocity.Y = (float)BaseGame.Random.NextDouble() * -8f;
        ySlowdown = 0.06f + (float)BaseGame.Random.NextDouble() * 0.02f;
        xSlowdown = 0.001f;
        // Lands 2 to 4 pixels below the start height, so particles scatter slightly on the floor.
        dropOffset = (float)BaseGame.Random.NextDouble() * 2 + 2;
        startPosition = position;
    }

    /// <summary>
    /// Updates the particle
    /// </summary>
    /// <param name="gameTime">Can be used to see the time in the game</param>
    public override void Update(GameTime gameTime)
    {
        // The first velocity is captured here rather than in the constructor so a caller can set
        // velocity after construction; a zero velocity is captured again each update.
        if (startVelocity == Vector2.Zero)
            startVelocity = velocity;
        if (this.isFalling)
        {
            Tile overTile = PlayingState.LevelManager.CurrentLevel.TileOnPixelPosition(position + velocity, "World");
            if (curType == ParticleType.Arc)
            {
                // Over no tile or a walkable tile the arc carries on; an unwalkable tile ahead
                // stops it.
                if (overTile == null || (overTile != null && overTile.Walkable))
                {
                    if (position.Y < this.startPosition.Y + dropOffset)
                    {
                        rotation += rotationSpeed;
                        // Gravity adds ySlowdown each update, turning the upward launch into a
                        // fall.
                        velocity.Y += ySlowdown;
                        // Slows the X motion against its original direction; it is not clamped, so
                        // a long flight can reverse it.
                        velocity.X -= Math.Sign(startVelocity.X) * xSlowdown;
                    }
                    else
                    {
                        isFalling = false;
                    }
                }
                else
                {
                    isFalling = false;
                }
            }
            else if (curType == ParticleType.Straight)
            {
                rotation += rotationSpeed;
                // Multiplies rather than subtracts, so an XSlowdown or YSlowdown below 1 is needed
                // for the particle to come to rest.
                velocity.X = velocity.X * xSlowdown;
                velocity.Y = velocity.Y * ySlowdown;
                if (velocity.Length() < 0.5f || (overTile != null && !overTile.Walkable))
                    isFalling = false;
            }
        }
        else
        {
            // After landing the particle stops, stops turning and fades until alpha drops below
            // zero.
            this.alpha -= fadeSpeed;
            velocity = Vector2.Zero;
            rotationSpeed = 0;
            if (alpha < 0)
                this.Destroy();
        }

        base.Update(gameTime);
    }

    /// <summary>
    /// Gets or sets the rotation speed
    /// </summary>
    public float RotationSpeed
    {
        get { return rotationSpeed; }
        set { rotationSpeed = value; }
    }

    /// <summary>
    /// Gets or sets the fade speed
    /// </summary>
    public float FadeSpeed
    {
        get { return fadeSpeed; }
        set { fadeSpeed = value; }
    }

    /// <summary>
    /// Gets or sets the speed for deceleration on x axis
    /// </summary>
    public float XSlowdown
    {
        get { return xSlowdown; }
        set { xSlowdown = value; }
    }

    /// <summary>
    /// Gets or sets the speed for decelaration on y axis
    /// </summary>
    public float YSlowdown
    {
        get { return ySlowdown; }
        set { ySlowdown = value; }
    }

    /// <summary>
    /// Gets or sets the type of particle
    /// </summary>
    public ParticleType ParticleType
    {
        get { return curType; }
        set { curType = value; }
    }
}
