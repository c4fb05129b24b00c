using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

class DesetFullscreenState: IGameLoopObject
    {
        public DesetFullscreenState()
        {
        }
        
        /// <summary>
        /// Only moves on to OptionState; TestGame.Update turns fullscreen off while this state is
        /// current, which is the one frame before this runs.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // We hebben simpelweg deze twee methodes gemaakt om
            // de fullscreen op deze manier uit te schakelen.
            BaseGame.GameStateManager.SetCurrentGameState("OptionState");
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
        }

        public void Reset()
        {
        }
    }
