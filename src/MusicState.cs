/*
 * Runs a rhythm minigame with four lanes of circles read from a text file, which scroll past a bar
 * that moves with the camera. Reset builds the bar, the score texts and the background, and
 * LoadLevel, called after it, fills the lanes and adds them to the world. Each update advances the
 * camera by speed, and HandleInput scores key presses 1 to 4 against circles that overlap the bar.
 * When the camera has passed every circle, a three-second timer returns to PlayingState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

class MusicState : IGameLoopObject
{
    #region fields
    SpriteGameObject musicBackground;
    GameObjectList gameWorld;
    GameObjectList Circles;
    SpriteGameObject balkje;
    int width;
    int speed;
    int xpos;
    int xoffset;
    int yoffset;
    int points;
    TextGameObject ptext;
    int combo;
    TextGameObject ctext;
    bool done;
    float timer = 3;
    #endregion
    public MusicState()
    {
        gameWorld = new GameObjectList("", 0.0f);
        Circles = new GameObjectList("circles", 2f);
        for (int i = 1; i < 5; i++)
        {
            BaseGame.SoundManager.LoadSound("Guitar" + i, "SFX/Minigame/Guitar" + i);
        }
        Reset();
    }
    /// <summary>
    /// Loads the level
    /// </summary>
    /// <param name="path">the path where the leveltxt is located</param>
    public void LoadLevel(string path)
    {

        // The file holds four lane lines, in which any character other than '.' is a note,
        // followed by a fifth line with the scroll speed in pixels per update.
        StreamReader reader = new StreamReader(path);
        string line = "";
        for (int i = 0; i < 4; i++)
        {
            line = reader.ReadLine();
            // width is set from each line before that line's circles are built, and the last
            // line's length also sets the camera's scroll limit.
            width = line.Length;
            LoadCircles(i, line);
        }
        //adding circles to gameworld
        gameWorld.Add(Circles);
        speed = int.Parse(reader.ReadLine());
        reader.Close();
    }

    /// <summary>
    /// Loads circles
    /// </summary>
    /// <param name="color">the color: each hoitzintal line</param>
    /// <param name="line">a line represented as input</param>
    public void LoadCircles(int color, string line)
    {

        int i = 0;
        while (i < width)
        {
            char ch = line[i];
            if (ch != '.')
            {
                // Each circle's id is its lane number as a string, which HandleInput uses to find
                // the note for a pressed key.
                SpriteGameObject circle = new SpriteGameObject("Sprites/Minigame/Circle_" + color, color.ToString(), 0f);
                // For example, lane 2 at column 3 gives (100 + 3 * 100, 2 * 90 + 50) = (400, 230).
                circle.Position = new Vector2(100 + i * xoffset, color * yoffset + 50);
                Circles.Add(circle);
            }
            i++;

        }
    }
    public void HandleInput()
    {

        SpriteGameObject balk = gameWorld.Find("balkje") as SpriteGameObject;
        // The bar is drawn in screen space, so Camera.X is added to compare it with circles in
        // world space.
        balk.CollisionRect = new Rectangle((int)balk.Position.X + BaseGame.Camera.X, (int)balk.Position.Y, balk.Sprite.CellWidth, balk.Sprite.CellHeight);
        GameObjectList list = new GameObjectList("", 0f);
       
        foreach(SpriteGameObject cirkel in Circles.List)
        {
            // A circle that was not hit, with its right edge within the 10 pixels just left of the
            // bar, has been missed, and this resets the combo.
            if (cirkel.Position.X + cirkel.Sprite.CellWidth < balk.Position.X + BaseGame.Camera.X && cirkel.Position.X + cirkel.Sprite.CellWidth > balk.Position.X + BaseGame.Camera.X - 10
                && cirkel.Alpha != .5f)
            {
               combo=0;
            }
            if (balk.CollidesWith(cirkel) && cirkel.Alpha != .5f)
            {

                // An alpha of .5 marks a circle that was already hit, so it cannot score twice.
                list.Add(cirkel);
                 
            }
        }
      
        for (int i = 0; i < 4;i++ )
        {
            SpriteGameObject cirkel = list.Find("" + i) as SpriteGameObject;
            // Keys D1 to D4 map to lanes 0 to 3.
            Keys key = Keys.D1 + i;
            if (BaseGame.InputManager.KeyPressed(key))
            {
                if (cirkel == null)
                {
                    // Pressing a key when no circle of that lane is under the bar costs 10 points.
                    points -= 10;
                    combo = 0;
                }
                else
                {
                    BaseGame.SoundManager.PlaySound("Guitar" + (i + 1));//To play hte color that you pressed as beat
                    CountPoints(combo);
                    combo++;
                    cirkel.Alpha = .5f;

                }
                
            }
           
        }
        ptext.Text = "Score: " + points;
        ctext.Text = "Combo: " + combo;

    }
    /// <summary>
    /// counts the points equal to the formula
    /// </summary>
    /// <param name="combo">the combo</param>
    public void CountPoints(int combo)
    {
        // The total is 5 + 2c + c·c(c−1)/2. For example, combo 3 gives 5 + 6 + (0 + 3 + 6) = 20,
        // and combo 0 gives 5.
        points += 5 + 2 * combo;
        for (int i = 0; i < combo; i++)
        {
            points += i * (combo);
        }

    }
    public void Update(GameTime gameTime)
    {
        // Fades the music down by 0.01 each update, and never below zero.
        MediaPlayer.Volume -= 0.01f;
        MediaPlayer.Volume = Math.Max(MediaPlayer.Volume, 0.0f);
        BaseGame.Camera.Zoom = 1.0f;
        if (!done)
        {

            xpos += speed;
            // The camera centres on xpos and is clamped between 0 and (width + 2) * xoffset.
            BaseGame.Camera.X = (int)MathHelper.Clamp(xpos - BaseGame.Camera.CameraView.Width / BaseGame.Camera.Zoom / 2f, 0, width * xoffset + 2 * xoffset);
            HandleInput();
            gameWorld.Update(gameTime);
            
            bool notesLeft = false;
            // The game is over once the camera's left edge has passed the right edge of every
            // circle.
            foreach (SpriteGameObject circle in (gameWorld.Find("circles") as GameObjectList).List)
            {
                if (BaseGame.Camera.X < circle.Position.X + circle.Sprite.CellWidth)
                    notesLeft = true;
            }
          
            if (!notesLeft)
                done = true;
           
        }
        else
        {
           
            timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if(timer<=0)
            {
                BaseGame.GameStateManager.SetCurrentGameState("PlayingState");
            }
        }
        // Clamping here keeps the score from going negative after penalties.
        points = Math.Max(0,points);
        
        
    }
    public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
        spriteBatch.GraphicsDevice.Clear(new Color(0,0,0));
        musicBackground.Draw(spriteBatch, gameTime);
        gameWorld.Draw(spriteBatch, gameTime);
    }
    public void Reset()
    {
        // Clearing the world also removes the circle list, so LoadLevel must run after every Reset
        // to show the notes again.
        gameWorld.Clear();
        Circles.Clear();
        
        #region Objects
        musicBackground = new SpriteGameObject("Sprites/Minigame/Music_background_3", "musicBackground", 1f);
        musicBackground.MovesWithCamera=true;

        balkje = new SpriteGameObject("Sprites/Minigame/Music_bar", "balkje", 0.1f);
        balkje.Position = new Vector2(50f, 25f);
        balkje.MovesWithCamera = true;
        gameWorld.Add(balkje);

        //level variables
        xoffset = 100;
        // xoffset and yoffset set the note spacing used by LoadCircles, so they must be set before
        // LoadLevel runs.
        yoffset = 90;

        combo = 0;

        points = 0;
        xpos = 0;
        timer = 3;
        done = false;
        ptext = new TextGameObject("Fonts/PixelFont", "Score: 0", "", 0.02f);
        ptext.Position = new Vector2(BaseGame.Screen.X / 2, BaseGame.Screen.Y - 50);
        ptext.TextColor = Color.White;
        ptext.Origin = ptext.TextSize / 2;
        gameWorld.Add(ptext);

        ctext = new TextGameObject("Fonts/PixelFont", "Combo: 0", "", 0.02f);
        ctext.Position = new Vector2(BaseGame.Screen.X / 2, BaseGame.Screen.Y -30);
        ctext.TextColor = Color.White;
        ctext.Origin = ctext.TextSize / 2;
        gameWorld.Add(ctext);



        

        BaseGame.Camera.Position = Vector2.Zero;
        #endregion
    }
    /// <summary>
    /// a wrapper for the points
    /// </summary>
    public int Points
    {
        get { return points; }
    }
}
