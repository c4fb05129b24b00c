using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

// De state van het begin.
public class BeginState : IGameLoopObject
{
    // Dit zijn de GameObjects die gemaakt worden.
    // Het bestaat uit buttons die zo meteen op het scherm komen.
    GameObjectList GUI;

    /// <summary>
    /// Music starts when this state is made, which happens once in LoadContent, and it loops.
    /// </summary>
    public BeginState()
    {
            // Deze drie regels uiteraard voor het geluid.
            MediaPlayer.Play(BaseGame.AssetManager.GetSongFromFile("SFX/song"));
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = 1;
            GUI = new GameObjectList("GUI");

            // De startknop.
            GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 150, 500, 60),
                "Start Game", "startButton"));

            // De helpknop
            GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 250, 500, 60),
                "Help", "besturingsButton"));

            // De optionknop.
            GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 350, 500, 60),
                "Options", "optionButton"));

            // De exitknop.
            GUI.Add(new Button(new Rectangle(BaseGame.Screen.X / 2, 450, 500, 60),
                "End Game", "endButton"));
            
            // Tot slot nog de crosshair (de muis dus).
            GUI.Add(new Crosshair());

            // Layer 0.99 puts the title screen behind the buttons at 0.02.
            GUI.Add(new SpriteGameObject("Sprites/titlescreen", "", 0.99f));
    }
        
        // Bij het updaten kijken we bij deze class naar het inputmanagement.
        public void Update(GameTime gameTime)
        {
            // Dit is een beetje lelijk, maar het werkt.
            // Zoom uit wanneer je hier komt.
            BaseGame.Camera.Zoom = 1;

            // Ga naar PlayingState als de gebruiker op de startButton klikt.
            if ((GUI.Find("startButton") as Button).ButtonState == GUIButtonState.Released)
                BaseGame.GameStateManager.SetCurrentGameState("PlayingState");

            // Ga naar de helpState als de gebruiker op de besturingsButton klikt.
            if ((GUI.Find("besturingsButton") as Button).ButtonState == GUIButtonState.Released)
                BaseGame.GameStateManager.SetCurrentGameState("HelpState");

            // Ga naar de optionState als de gebruiker op de optionButton klikt.
            if ((GUI.Find("optionButton") as Button).ButtonState == GUIButtonState.Released)
                BaseGame.GameStateManager.SetCurrentGameState("OptionState");

            // Ga naar de ExitState als de gebruiker op de endButton klikt.
            if ((GUI.Find("endButton") as Button).ButtonState == GUIButtonState.Released)
                BaseGame.GameStateManager.SetCurrentGameState("ExitState");

            // En natuurlijk kan de GUI niet functioneren zonder ook te updaten :').
            GUI.Update(gameTime);
        }

        // Die ook de GUI moet tekenen.
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Hier vullen we het scherm met zwart.
            spriteBatch.GraphicsDevice.Clear(new Color(0, 0, 0));

            // The whole screen is cleared each frame before the GUI is drawn.
            GUI.Draw(spriteBatch, gameTime);
        }

        // De Reset-methode kan weg, maar staat er toch in.
        public void Reset()
        {
        }
}
