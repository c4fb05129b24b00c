/*
 * BaseGame drives this manager each frame. It passes Update, Draw and Reset on to whichever state
 * SetCurrentGameState chose last, and before any state is chosen these calls do nothing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine
{
    /// <summary>
    /// The game states by name; only the current one is updated and drawn. Switching resets
    /// nothing, so a state keeps what it had when it comes back.
    /// </summary>
    public class GameStateManager : IGameLoopObject
    {
        private Dictionary<string, IGameLoopObject> gameStates;
        private IGameLoopObject currentGameState;
        private string currentName;

        public GameStateManager()
        {
            gameStates = new Dictionary<string, IGameLoopObject>();
        }

        public void AddGameState(string name, IGameLoopObject state)
        {
            // A second state under the same name replaces the first, but a current state stays
            // current until SetCurrentGameState is called again.
            gameStates[name] = state;
        }

        public IGameLoopObject FindGameState(string name)
        {
            return gameStates[name];
        }

        public void SetCurrentGameState(string name)
        {
            // An unknown name throws from the dictionary before anything is changed, so the
            // current state and its name stay as they were.
            currentGameState = gameStates[name];
            currentName = name;
        }

        public string currentGameStateName
        {
            get { return currentName; }
        }

        public void Update(GameTime gameTime)
        {
            if (currentGameState != null)
                currentGameState.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (currentGameState != null)
                currentGameState.Draw(spriteBatch, gameTime);
        }

        public void Reset()
        {
            if (currentGameState != null)
                currentGameState.Reset();
        }
    }
}
