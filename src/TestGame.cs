using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

    // This is the main type for your game
    public class TestGame : BaseGame
    {
        // Hier de start zoom in.
        private static float startZoom;
        // Is de muziek aan?
        private static bool music;

        // Deze methode is natuurlijk verplicht om te runnen.
        static void Main(string[] args)
        {
            // DestroySave() doet zijn naam eer aan.
            SaveHelper.DestroySave();

            // We zetten hier de muziek wel aan.
            Music = true;

            // En dan kan het echte verhaal nog beginnen.
            new TestGame().Run();
        }

        // Deze methode laadt de content in.
        protected override void LoadContent()
        {
            // Het game window moet altijd worden resized.
            screen = new Point(960, 540);

            // The screen size is set before base.LoadContent, so it is in place when the base sets
            // up the window.
            base.LoadContent();

            // De start zoom kan zo worden aangepast.
            startZoom = 2f;
            // This zoom is for play; BeginState sets it to 1, and Update puts this value back
            // whenever the zoom is exactly 1.
            Camera.Zoom = startZoom;

            // The game starts in fullscreen.
            base.SetFullScreen(true);

            // We voegen hier alle GUI toe.
            // De eerste is de beginstate, in onze visie het beginscherm.
            GameStateManager.AddGameState("BeginState", new BeginState());

            // Playingstate is natuurlijk de bekende state.
            GameStateManager.AddGameState("PlayingState", new PlayingState());
                        
            // Je kan met de beginstate ook naar de muziek of naar de help enzovoorts.
            GameStateManager.AddGameState("MusicState", new MusicState());
            // The names given here are the keys that other states use to switch, so they must
            // match those strings exactly.
            GameStateManager.AddGameState("HelpState", new HelpState());
            GameStateManager.AddGameState("OptionState", new OptionState());
            GameStateManager.AddGameState("ExitState", new ExitState());
            GameStateManager.AddGameState("SetFullscreen", new SetFullscreenState());
            // The two fullscreen states only act as markers; TestGame.Update changes the screen
            // mode while one of them is current.
            GameStateManager.AddGameState("DesetFullscreen", new DesetFullscreenState());

            // Default state is natuurlijk de BeginState.
            GameStateManager.SetCurrentGameState("BeginState");
        }

        // Update deze gehele game, bij wijze van spreken dus.
        protected override void Update(GameTime gameTime)
        {
            // Ook maar even de zoom uitrekenen.
            if (Camera.Zoom == 1)
                camera.Zoom = startZoom;

            // Volgens deze zin kun je de methode Exit oproepen als je Escape hebt ingedrukt.
            if (InputManager.KeyPressed(Keys.Escape) || 
                (GameStateManager.currentGameStateName == "ExitState"))
                Exit();

            // This runs before base.Update, which runs the state's own update that moves straight
            // on to OptionState.
            if (GameStateManager.currentGameStateName == "DesetFullscreen")
                SetFullScreen(false);

            else if (GameStateManager.currentGameStateName == "SetFullscreen")
                SetFullScreen(true);

            // Update de GameState, deze methode zit in de parent.
            base.Update(gameTime);
        }

        // Getters en setters.
        public static float StartZoom
        {
            // Read-only; it is set in LoadContent.
            get { return startZoom; }
        }

        public static bool Music
        {
            get { return music; }
            set
            {
                music = value;
            }
        }
    }
