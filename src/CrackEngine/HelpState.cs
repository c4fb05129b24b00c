/*
 * Shows a fixed help screen with the game's controls, a back button, a crosshair and a background
 * sprite, all kept in one GUI list. Each Update sets the camera zoom to 1, checks whether the back
 * button was released and, if so, switches to the state named "BeginState", then updates the list.
 * Draw clears the screen to black and draws the list. Reset does nothing, so the same objects are
 * shown on every visit.
 */
using CrackEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackEngine
{
    public class HelpState : IGameLoopObject
    {
        private TextGameObject walking;
        private TextGameObject shooting;
        private TextGameObject switching;
        private TextGameObject dialogue;
        private TextGameObject aim;
        private GameObjectList GUI;

        public HelpState()
        {
            GUI = new GameObjectList("gameWorld");

            walking = new TextGameObject("Fonts/PixelFont", "Walking:        W,A,S,D.");
            walking.Position = new Vector2(BaseGame.Screen.X / 2, 150);

            shooting = new TextGameObject("Fonts/PixelFont", "Shooting:     Left mouse click.");
            shooting.Position = new Vector2(BaseGame.Screen.X / 2, 200);

            switching = new TextGameObject("Fonts/PixelFont", "Switch weapons:     Scroll with your mouse or use Q or E.");
            switching.Position = new Vector2(BaseGame.Screen.X / 2, 250);

            dialogue = new TextGameObject("Fonts/PixelFont", "Continue dialogue:     Space bar.");
            dialogue.Position = new Vector2(BaseGame.Screen.X / 2, 300);

            aim = new TextGameObject("Fonts/PixelFont", "Aiming:     Use your mouse to aim.");
            aim.Position = new Vector2(BaseGame.Screen.X / 2, 350);
            
            // The id "backButton" is how Update finds this button again, so the two strings must
            // stay the same.
            GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 450, 300, 60), "Go back", "backButton"));
            GUI.Add(walking);
            GUI.Add(shooting);
            GUI.Add(switching);
            GUI.Add(dialogue); 
            GUI.Add(aim); 
            GUI.Add(new Crosshair());
            GUI.Add(new SpriteGameObject("Sprites/help", "", 0.95f));
        }

        public void Update(GameTime gameTime)
        {
            // Set on every frame, so the help text is shown unzoomed whatever zoom the shared
            // camera had before.
            BaseGame.Camera.Zoom = 1f;

            // The check runs before GUI.Update below, so it reads the button state left by the
            // previous frame's update.
            if ((GUI.Find("backButton") as Button).ButtonState == GUIButtonState.Released)
                BaseGame.GameStateManager.SetCurrentGameState("BeginState");


            GUI.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.GraphicsDevice.Clear(new Color(0, 0, 0));

            GUI.Draw(spriteBatch, gameTime);
        }

        public void Reset()
        {
        }
    }
}
