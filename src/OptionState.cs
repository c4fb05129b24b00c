using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// Class in which settings can be changed
/// </summary>
public class OptionState : IGameLoopObject
{
    GameObjectList GUI;

    Button soundButton;
    Button fullButton;

    /// <summary>
    /// Constructer for the optionstate
    /// </summary>
    public OptionState()
    {
        // The buttons are only reachable through the list, so Update looks them up by these id
        // strings; renaming an id here breaks the Find calls below.
        GUI = new GameObjectList("GUI", 0);

        GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 150, 500, 60), "Fullscreen: on", "fullButton", 0.02f));
        GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 250, 500, 60), "Sound: on", "soundButton", 0.02f));

        GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 450, 500, 60), "Go back", "backButton", 0.02f));

        GUI.Add(new Crosshair());
        GUI.Add(new SpriteGameObject("Sprites/option", "", 0.95f));
    }

    /// <summary>
    /// Updates and refreshes the current class
    /// </summary>
    /// <param name="gameTime">Used for game specific settings, like FPS</param>
    public void Update(GameTime gameTime)
    {
        // The camera zoom is forced back to 1 every frame, since the playing state may have left
        // it zoomed and the button rectangles assume an unscaled screen.
        BaseGame.Camera.Zoom = 1;

        //Searches for the buttons
        soundButton = GUI.Find("soundButton") as Button;
        // Re-fetched each frame rather than kept from the constructor; a null result here would
        // throw on the ButtonState checks below.
        fullButton = GUI.Find("fullButton") as Button;

        //Switches to the beginstate
        if ((GUI.Find("backButton") as Button).ButtonState == GUIButtonState.Released)
        {
            BaseGame.GameStateManager.SetCurrentGameState("BeginState");
        }

        //Toggles fullscreen
        if (fullButton.ButtonState == GUIButtonState.Released)
        {
            // The label is set from the state before the switch, so choosing windowed mode shows
            // "off" and the screen change itself is left to the named game state.
            if (!BaseGame.IsFullscreen)
            {
                BaseGame.GameStateManager.SetCurrentGameState("SetFullscreen");
                fullButton.Text = "Fullscreen: on";

            }
            else
            {
                BaseGame.GameStateManager.SetCurrentGameState("DesetFullscreen");
                fullButton.Text = "Fullscreen: off";
            }
        }

        //Toggles the sound
        if (soundButton.ButtonState == GUIButtonState.Released)
        {
            // The button text is the only record of the sound state on this screen, so these
            // strings must match the constructor label exactly or the toggle never turns sound
            // off.
            if (soundButton.Text == "Sound: on")
            {
                // Volume 0 mutes the music without stopping it, so turning sound back on resumes
                // at the same point.
                MediaPlayer.Volume = 0;
                soundButton.Text = "Sound: off";
                TestGame.Music = false;
            }
            else
            {
                MediaPlayer.Volume = 1;
                soundButton.Text = "Sound: on";
                TestGame.Music = true;
            }
        }

        // Buttons are updated after their states are read, so a release seen here comes from the
        // previous frame's input.
        GUI.Update(gameTime);
    }

    /// <summary>
    /// Draws the current class
    /// </summary>
    /// <param name="spriteBatch">Used for drawing textures</param>
    /// <param name="gameTime">Used for game specific settings, like FPS</param>
    public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
        // Cleared to black first, because the background sprite at layer 0.95 may not cover the
        // whole screen.
        spriteBatch.GraphicsDevice.Clear(new Color(0,0,0));

        GUI.Draw(spriteBatch, gameTime);
    }

    public void Reset(){}
}
