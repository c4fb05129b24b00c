using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrackTest.Tests
{
    /// <summary>
    /// The real game, made once for all tests as Main makes it, and stepped by hand: each frame
    /// feeds the input a test gives and updates the current state, as BaseGame.Update does.
    /// </summary>
    internal class Play : TestGame
    {
        public static readonly GameTime Time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));
        public static bool Exited;
        private static Play game;
        private static Point mouse;

        public static Play Game
        {
            get
            {
                if (game == null)
                {
                    SaveHelper.DestroySave();
                    Music = true;
                    game = new Play();
                    // The test stays alive: the exit is only noted.
                    game.Exiting += (sender, e) => { Exited = true; e.Cancel = true; };
                    game.RunOneFrame();
                }
                return game;
            }
        }

        /// <summary>
        /// One frame of TestGame's own update, which reads the real (idle) devices after its checks.
        /// </summary>
        public void GameFrame()
        {
            Update(Time);
        }

        public static void Frame(params Keys[] keys)
        {
            Frame(false, keys);
        }

        public static void Frame(bool leftDown, params Keys[] keys)
        {
            var button = leftDown ? ButtonState.Pressed : ButtonState.Released;
            BaseGame.InputManager.Update(new KeyboardState(keys), new MouseState(mouse.X, mouse.Y, 0, button,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            BaseGame.GameStateManager.Update(Time);
        }

        public static void Frames(int count, params Keys[] keys)
        {
            for (int i = 0; i < count; i++)
                Frame(keys);
        }

        public static void Press(Keys key)
        {
            Frame(key);
            Frame();
        }

        /// <summary>
        /// Press and release at a screen point; a button acts on the frame after its release.
        /// </summary>
        public static void Click(int x, int y)
        {
            mouse = new Point(x, y);
            Frame(true);
            Frame();
            Frame();
        }

        /// <summary>
        /// Keeps the crosshair on a (moving) world point until the camera settles, then pulls the
        /// trigger.
        /// </summary>
        public static void Shoot(Func<Vector2> target)
        {
            for (int i = 0; i < 30; i++)
            {
                mouse = ((target() - BaseGame.Camera.Position) * BaseGame.Camera.Zoom).ToPoint();
                Frame();
            }
            Frame(true);
            Frame();
        }

        public static string State
        {
            get { return BaseGame.GameStateManager.currentGameStateName; }
        }

        public static PlayingState Playing
        {
            get { return BaseGame.GameStateManager.FindGameState("PlayingState") as PlayingState; }
        }

        public static Player Player
        {
            get { return PlayingState.GameWorld.Find("player") as Player; }
        }

        public static TileLevel Level
        {
            get { return PlayingState.LevelManager.CurrentLevel; }
        }

        public static DialogueOverlay Dialogue
        {
            get { return PlayingState.GameWorld.Find("dialogue_overlay") as DialogueOverlay; }
        }

        public static string Quest
        {
            get { return (PlayingState.GameWorld.Find("quest") as TextGameObject).Text; }
        }

        public static GameObjectList List(string id)
        {
            return Level.LevelWorld.Find(id) as GameObjectList;
        }

        public static NPC Npc(string id)
        {
            return List("npcs").Find(id) as NPC;
        }

        /// <summary>
        /// A new game at home, as Start Game gives it after F12.
        /// </summary>
        public static void NewGame()
        {
            var unused = Game;
            SaveHelper.DestroySave();
            Playing.Reset();
            BaseGame.GameStateManager.SetCurrentGameState("PlayingState");
            Frame();
        }

        /// <summary>
        /// Puts the player's feet on a tile.
        /// </summary>
        public static void Stand(int x, int y)
        {
            Player.Position = new Vector2(x * 16, y * 16 - 8);
        }

        /// <summary>
        /// Walks onto the trigger with this id (a portal is gone through), as the player would.
        /// </summary>
        public static void Touch(string id)
        {
            var trigger = List("specialTriggers").Find(id) as Trigger;
            Player.Position = new Vector2(trigger.CollisionRectangle.X, trigger.CollisionRectangle.Y - 8);
            Frames(3);
        }

        /// <summary>
        /// Pages through an open dialogue until it is closed.
        /// </summary>
        public static void ReadDialogue()
        {
            for (int i = 0; i < 400 && Dialogue.State != MoveState.Waiting; i++)
                Frame(i % 20 == 0 ? new[] { Keys.Space } : new Keys[0]);
        }
    }
}
