using CrackTest;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

/// <summary>
/// Gives an overlay with dialogue
/// </summary>
class DialogueOverlay : GameObject
{
    /// <summary>
    /// The current dialogue text
    /// </summary>
    private TextGameObject text;
    /// <summary>
    /// The dialogue
    /// </summary>
    private string[] dialogue;

    /// <summary>
    /// The upper rectangle
    /// </summary>
    private Rectangle rectAbove;
    /// <summary>
    /// The lower rectangle
    /// </summary>
    private Rectangle rectBelow;
    /// <summary>
    /// The height of the black bars
    /// </summary>
    private int barHeight;

    /// <summary>
    /// How fast the bars go up or down
    /// </summary>
    private int fallSpeed;
    /// <summary>
    /// The original speed of the bars
    /// </summary>
    private int originalFallSpeed;
    /// <summary>
    /// What line of dialogue the game is at
    /// </summary>
    private int dialogueIndex;
    /// <summary>
    /// How fast it zooms in
    /// </summary>
    private float zoomSpeed;
    /// <summary>
    /// How fast the crosshair fades
    /// </summary>
    private float crosshairFadeSpeed;

    /// <summary>
    /// The MoveState
    /// </summary>
    private MoveState curMoveState;

    /// <summary>
    /// The crosshair
    /// </summary>
    private Crosshair cross;

    /// <summary>
    /// Creates a DialogueOverlay
    /// </summary>
    public DialogueOverlay()
        : base("dialogue_overlay", 0.0001f)
    {
        // Multiplied into the camera zoom each update, so 20 entering updates zoom in by about 22
        // percent.
        zoomSpeed = 1.01f;
        crosshairFadeSpeed = 1;
        dialogue = BaseGame.AssetManager.GetStringArrayFromFile("Dialogues/default.txt");
        dialogueIndex = 0;
        text = new TextGameObject("Fonts/PixelFont", dialogue[dialogueIndex], "", 0.02f);
        text.Layer = Layer - 0.000001f;
        fallSpeed = 6;
        originalFallSpeed = fallSpeed;
        // Each bar is a quarter of the screen height in world units, which depends on the zoom at
        // construction.
        barHeight = (int)((BaseGame.Screen.Y / 4) / BaseGame.Camera.Zoom);
        // Reset needs text, barHeight and the dialogue to be set first.
        Reset();
        curMoveState = MoveState.Waiting;
    }

    /// <summary>
    /// Updates the dialogue
    /// </summary>
    /// <param name="gameTime">GameTime</param>
    public override void Update(GameTime gameTime)
    {
        // The crosshair is looked up lazily because it may not be in the world yet when the
        // overlay is built.
        if (cross == null)
            cross = MyWorld.Find("crosshair") as Crosshair;

        if (curMoveState != MoveState.Waiting)
        {
            // Bars move towards each other while fallSpeed is positive and apart when it is
            // negative.
            rectAbove.Y += fallSpeed;
            rectBelow.Y -= fallSpeed;
        }
        if (curMoveState == MoveState.Entering)
        {
            // Entering stops once the top bar reaches the screen edge; every update before that
            // zooms in and fades the crosshair.
            if (rectAbove.Y >= 0)
                curMoveState = MoveState.Standing;
            else
            {
                BaseGame.Camera.Zoom *= zoomSpeed;
                cross.Alpha -= crosshairFadeSpeed;
            }
        }
        else if (curMoveState == MoveState.Leaving)
        {
            cross.Alpha += crosshairFadeSpeed;
            BaseGame.Camera.Zoom /= zoomSpeed;
            // Reset restores the start zoom, so the zoom ends at its start value even after the
            // divided steps.
            if (rectAbove.Y <= -barHeight)
                Reset();
        }
        else if (curMoveState == MoveState.Standing)
        {
            rectAbove.Y = 0;
            // Pins the lower bar to the bottom edge in world units at the current zoom; the extra
            // 1 covers rounding gaps.
            rectBelow.Y = (int)((BaseGame.Screen.Y - (barHeight * BaseGame.Camera.Zoom)) / BaseGame.Camera.Zoom) + 1;
            fallSpeed = 0;
            if (BaseGame.InputManager.KeyPressed(Keys.Space))
            {
                // Space moves to the next line, or on the last line closes the overlay and rewinds
                // the index.
                if (dialogueIndex + 1 < dialogue.Length)
                {
                    dialogueIndex++;
                    curMoveState = MoveState.TextLeaving;
                    text.Velocity = new Vector2(-6, 0);
                }
                else
                {
                    dialogueIndex = 0;
                    curMoveState = MoveState.Leaving;
                    fallSpeed = -originalFallSpeed;
                }
            }
        }
        else if (curMoveState == MoveState.TextLeaving)
        {
            text.Velocity = new Vector2(-70, 0);
            // The new line is swapped in only once the old text is fully left of the screen.
            if (text.Position.X < -text.TextSize.X)
            {
                curMoveState = MoveState.TextEntering;
                text.Text = dialogue[dialogueIndex].ToUpper();
                text.Position = new Vector2(BaseGame.Screen.X, text.Position.Y);
                text.Origin = Vector2.Zero;
            }
        }
        else if (curMoveState == MoveState.TextEntering)
        {
            // Incoming text stops at 200 screen pixels from the lower bar's left edge.
            if (text.Position.X < rectBelow.X * BaseGame.Camera.Zoom + 200)
            {
                text.Velocity = Vector2.Zero;
                curMoveState = MoveState.Standing;
            }
        }

        // In these states the text follows the lower bar; while sliding it moves by its own
        // velocity.
        if (curMoveState == MoveState.Standing || curMoveState == MoveState.Leaving || curMoveState == MoveState.Waiting)
            text.Position = new Vector2(rectBelow.X * BaseGame.Camera.Zoom + 100, rectBelow.Y * BaseGame.Camera.Zoom + barHeight - 50);
        else
            text.Position += text.Velocity;

        base.Update(gameTime);
    }

    /// <summary>
    /// Draws the bars and text
    /// </summary>
    /// <param name="spriteBatch">The spritebatch to draw the rectangles and text on</param>
    /// <param name="gameTime">GameTime</param>
    public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
        DrawingHelper.DrawFilledRectangle(spriteBatch, rectAbove, Color.Black, Layer);
        DrawingHelper.DrawFilledRectangle(spriteBatch, rectBelow, Color.Black, Layer);
        text.Draw(spriteBatch, gameTime);
    }

    /// <summary>
    /// Resets the overlay
    /// </summary>
    public override void Reset()
    {
        if (cross != null)
            cross.Alpha = 1;
        dialogueIndex = 0;
        // Lines are shown in upper case.
        text.Text = dialogue[dialogueIndex].ToUpper();
        BaseGame.Camera.Zoom = TestGame.StartZoom;
        curMoveState = MoveState.Waiting;
        fallSpeed = originalFallSpeed;
        rectAbove = new Rectangle(0, -barHeight, BaseGame.Screen.X, barHeight);
        // The lower bar begins just below the screen bottom in world units, ready to rise in.
        rectBelow = new Rectangle(0, (int)(BaseGame.Screen.Y / BaseGame.Camera.Zoom), BaseGame.Screen.X, barHeight);
    }

    /// <summary>
    /// Sets the dialogue
    /// </summary>
    /// <param name="filePath">The dialogue file</param>
    public void SetDialogue(string filePath)
    {
        // Ignored while a dialogue is showing, so a trigger cannot restart a running one.
        if (curMoveState == MoveState.Waiting)
        {
            dialogue = BaseGame.AssetManager.GetStringArrayFromFile(filePath);
            text.Text = dialogue[dialogueIndex].ToUpper();
            Reset();
            curMoveState = MoveState.Entering;
        }
    }

    public MoveState State
    {
        get { return curMoveState; }
    }
}
