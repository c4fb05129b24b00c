/*
 * BaseGame calls Update once per frame before the game states update, so every query in that frame
 * sees the same pair of snapshots. Before the second Update the previous states are defaults with
 * every key and button up, so a key held at start counts as pressed on the first frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CrackGine
{
    /// <summary>
    /// Keeps this frame's and the last frame's keyboard and mouse, to tell presses and releases.
    /// </summary>
    public class InputManager
    {
        private KeyboardState currentKeyboard, previousKeyboard;
        private MouseState currentMouse, previousMouse;

        public void Update()
        {
            Update(Keyboard.GetState(), Mouse.GetState());
        }

        public void Update(KeyboardState keyboard, MouseState mouse)
        {
            // The current states must become the previous ones before they are overwritten; in the
            // other order both would be equal and no press or release would ever be seen.
            previousKeyboard = currentKeyboard;
            previousMouse = currentMouse;
            currentKeyboard = keyboard;
            currentMouse = mouse;
        }

        /// <summary>
        /// Down now and up the frame before.
        /// </summary>
        public bool KeyPressed(Keys key)
        {
            return currentKeyboard.IsKeyDown(key) && previousKeyboard.IsKeyUp(key);
        }

        public bool KeyDown(Keys key)
        {
            return currentKeyboard.IsKeyDown(key);
        }

        public Vector2 MousePosition
        {
            get { return new Vector2(currentMouse.X, currentMouse.Y); }
        }

        public bool MouseLeftDown()
        {
            return currentMouse.LeftButton == ButtonState.Pressed;
        }

        public bool MouseLeftButtonReleased()
        {
            return currentMouse.LeftButton == ButtonState.Released && previousMouse.LeftButton == ButtonState.Pressed;
        }

        public int MouseScroll()
        {
            return currentMouse.ScrollWheelValue - previousMouse.ScrollWheelValue;
        }
    }
}
