using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Class in which the imageoverlays are made
/// </summary>
public class ImageOverlay : SpriteGameObject
{
    protected bool closeOnSpace;

    /// <summary>
    /// Constructer for the imageoverlay
    /// </summary>
    /// <param name="filePath">Path in which the sprite is located</param>
    /// <param name="id">Unique id of the object. Default "": no unique id</param>
    /// <param name="layer">The depth at which the object is drawn. Default 0: top layer</param>
    public ImageOverlay(string filePath, string id = "", float layer = 0)
        : base(filePath, id, layer)
    {
        visible = true; //Starts @ true...
        movesWithCamera = true;
        closeOnSpace = true;
        scale = 1.25f; //Scale...
        //Sets the position @ the center of the screen...
        position = new Vector2(BaseGame.Screen.X, BaseGame.Screen.Y) / 2 / BaseGame.Camera.Zoom;
        // Moves back by half the scaled sprite size so the image centre, not its corner, sits at
        // the screen centre.
        position -= (new Vector2(sprite.CellWidth, sprite.CellHeight) * scale) / 2;
    }

    /// <summary>
    /// Updates and refreshes the current class
    /// </summary>
    /// <param name="gameTime">Used for game specific settings, like FPS</param>
    public override void Update(GameTime gameTime)
    {
        // Destroy is called before base.Update, so the overlay still finishes this frame's update
        // after removing itself.
        if (BaseGame.InputManager.KeyPressed(Keys.Space) && closeOnSpace) this.Destroy(); //If the player presses spacebar and the overlay may close on space, it closes...
        base.Update(gameTime);
    }
}

/// <summary>
/// Class in which minimaps can be shown
/// </summary>
public class MinimapOverlay : ImageOverlay
{
    TextGameObject text;

    Color[] minimapArray;
    Color[] originalMap;

    Texture2D map;

    Player player;

    Color walkableColor;
    Color portalColor;
    Color playerColor;
    Color wallColor;

    int levelWidth;
    int levelHeight;

    /// <summary>
    /// Constructer for the minimap
    /// </summary>
    public MinimapOverlay()
        // Just behind the top layer, so the player's dot in front of the map is still drawn.
        : base("Sprites/crosshair", "", 0.001f)
    {
        walkableColor = Color.Black;
        portalColor = Color.Blue;
        playerColor = Color.Red;
        wallColor = Color.White;
        closeOnSpace = false;
        alpha = 0.8f;
        visible = false;
        text = new TextGameObject("Fonts/PixelFont", "", "", 0.02f);
    }

    /// <summary>
    /// Creates the minimap that is drawn
    /// </summary>
    /// <param name="level">The level of which a minimap has to be made</param>
    public void CreateMap(TileLevel level)
    {
        GraphicsDevice graphicsDevice = BaseGame.Graphics.GraphicsDevice;
        position = new Vector2(BaseGame.Screen.X, BaseGame.Screen.Y) / 2 / BaseGame.Camera.Zoom;
        
        levelWidth = level.Width;
        levelHeight = level.Height;
        if (map != null)
            map.Dispose();
        map = new Texture2D(graphicsDevice, levelWidth, levelHeight);
        minimapArray = new Color[levelWidth * levelHeight];

        //loopt door de hoogte en breedte van het levelen en bepaald of er wel of niet iets op die coordinaten zit
        for (int x = 0; x < levelWidth; x++)
        {
            // One texture pixel per tile, stored row-major: tile (x, y) lands at index y *
            // levelWidth + x, so in a 40-wide level (3, 2) is index 83.
            for (int y = 0; y < levelHeight; y++)
            {
                bool walkableColumn = true;

                for (int layer = 0; layer < level.LayerAmount; layer++)
                {
                    if (level.Grid[x, y, layer] != null)
                    {
                        if (!level.Grid[x, y, layer].Walkable)
                        {
                            walkableColumn = false;
                            break;
                        }
                    }
                }

                // walkableColor is overwritten per tile, so its value from the constructor is
                // never used for the map.
                if (level.PositionWalkable(new Point(x, y), "Pedestrian"))
                    walkableColor = Color.Gray;
                else
                    walkableColor = Color.Black;


                // The outer border of tiles is always drawn as wall, even where the level has
                // walkable tiles there.
                if (!walkableColumn || x == 0 || y == 0 || x == levelWidth - 1 || y == levelHeight - 1)
                {
                    //Voegt de kleuren van het minimap toe aan de minimapArray
                    minimapArray[(y * levelWidth) + x] = wallColor;
                }
                else
                {
                    //Voegt de kleuren van het minimap toe aan de minimapArray
                    minimapArray[(y * levelWidth) + x] = walkableColor;
                }
            }            
        }

        GameObjectList specialTriggers = PlayingState.LevelManager.CurrentLevel.LevelWorld.Find("specialTriggers") as GameObjectList;

        //Haalt de portals op uit de TriggerList
        foreach(Trigger trigger in specialTriggers.List)
        {
            if (trigger is Portal)
            {
                // Pixel coordinates are divided by 16, the tile size, to find the portal's tile; a
                // portal outside the level would index past the array.
                Point coordinates = new Point(trigger.CollisionRectangle.X / 16, trigger.CollisionRectangle.Y / 16);

                //Voegt de kleuren van het minimap toe aan de minimapArray
                minimapArray[(coordinates.Y * levelWidth) + coordinates.X] = portalColor;
            }                     
        }

        originalMap = new Color[levelWidth * levelHeight];
        // A copy of the map is kept before upload, so later per-frame changes can be reverted to
        // the plain map.
        minimapArray.CopyTo(originalMap, 0);

        // Set the colors of the Texture2D
        map.SetData(minimapArray);

        // Position both overlays
        position -= new Vector2(map.Width, map.Height) / 2;

        text.Text = level.LevelName;
        text.Position = new Vector2(BaseGame.Screen.X / 2, 50);
        text.Origin = text.TextSize / 2;

        sprite = new SpriteSheet(map, 1, 1, 0);
    }

    /// <summary>
    /// Draws the class
    /// </summary>
    /// <param name="spriteBatch">Used for drawing textures</param>
    /// <param name="gameTime">Used for game specific settings, like fps</param>
    public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
        if (visible)
        {
            text.Draw(spriteBatch, gameTime);

            //Haalt de coodinaten van de player op
            Point playerCoordinates = new Point((int)((player.Position.X + player.middle.X) / 16), (int)((player.Position.Y + player.middle.Y) / 16));

            //Maakt en tekend het blokje op de coordinaten waar de speler zich bevind
            DrawingHelper.DrawFilledRectangle(spriteBatch, new Rectangle((int)(playerCoordinates.X * scale + position.X), (int)(playerCoordinates.Y * scale + position.Y), 4, 4), playerColor, Layer - 0.001f);
        }

        base.Draw(spriteBatch, gameTime);
    }

    /// <summary>
    /// Updates the class
    /// </summary>
    /// <param name="gameTime">Used for game specific settings, like FPS</param>
    public override void Update(GameTime gameTime)
    {
        // Zet de instantie van de speler...
        if(player == null)
            player = MyWorld.Find("player") as Player;

        if (BaseGame.InputManager.KeyPressed(Keys.M))
            visible = !visible;

        base.Update(gameTime);
    }

    /// <summary>
    /// Resets the class
    /// </summary>
    public override void Reset()
    {
        // Rebuilding on reset lets the map follow level changes, and it reads the current level
        // from the level manager.
        CreateMap(PlayingState.LevelManager.CurrentLevel);

        base.Reset();
    }
}
