using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine
{
    /// <summary>
    /// The game loop: it feeds the input and hands the update and draw on to the current game
    /// state. Its managers, the camera and the random generator are shared through statics.
    /// </summary>
    public class BaseGame : Game
    {
        protected static Point screen;
        protected static Camera camera;
        protected static GraphicsDeviceManager graphics;
        protected SpriteBatch spriteBatch;

        public BaseGame()
        {
            // Levels and songs are read from "Content/..." relative to the working directory.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            camera = new Camera();
            Random = new Random();
            InputManager = new InputManager();
            GameStateManager = new GameStateManager();
            AssetManager = new AssetManager(Content);
            SoundManager = new SoundManager();
        }

        /// <summary>
        /// Applies the screen size the game has set to the window.
        /// </summary>
        protected override void LoadContent()
        {
            graphics.PreferredBackBufferWidth = screen.X;
            graphics.PreferredBackBufferHeight = screen.Y;
            graphics.ApplyChanges();
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void Update(GameTime gameTime)
        {
            InputManager.Update();
            camera.Update(gameTime);
            GameStateManager.Update(gameTime);
        }

        /// <summary>
        /// Everything is drawn in one batch, sorted by layer: 0 in front, 1 behind.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp);
            GameStateManager.Draw(spriteBatch, gameTime);
            spriteBatch.End();
        }

        public void SetFullScreen(bool fullscreen)
        {
            if (graphics.IsFullScreen == fullscreen)
                return;
            graphics.IsFullScreen = fullscreen;
            graphics.ApplyChanges();
        }

        public static AssetManager AssetManager { get; private set; }

        public static SoundManager SoundManager { get; private set; }

        public static InputManager InputManager { get; private set; }

        public static GameStateManager GameStateManager { get; private set; }

        public static Random Random { get; private set; }

        public static Camera Camera
        {
            get { return camera; }
        }

        public static Point Screen
        {
            get { return screen; }
        }

        public static GraphicsDeviceManager Graphics
        {
            get { return graphics; }
        }

        public static bool IsFullscreen
        {
            get { return graphics.IsFullScreen; }
        }
    }
}
