using Microsoft.Xna.Framework;

namespace CrackGine
{
    /// <summary>
    /// The view on the world: Position is its top left corner in world units, and the world is
    /// drawn Zoom times enlarged.
    /// </summary>
    public class Camera
    {
        private Vector2 position, shake;
        private float zoom;
        private double shakeTime;
        private float shakeIntensity;

        public Camera()
        {
            zoom = 1;
        }

        /// <summary>
        /// While a shake lasts, the drawn view jumps up to its intensity from the position.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            shake = Vector2.Zero;
            if (shakeTime <= 0)
                return;
            shakeTime -= gameTime.ElapsedGameTime.TotalSeconds;
            shake = new Vector2((float)BaseGame.Random.NextDouble() * 2 - 1, (float)BaseGame.Random.NextDouble() * 2 - 1) * shakeIntensity;
        }

        public void ShakeScreen(double seconds, float intensity)
        {
            shakeTime = seconds;
            shakeIntensity = intensity;
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 ShakenPosition
        {
            get { return position + shake; }
        }

        public int X
        {
            get { return (int)position.X; }
            set { position.X = value; }
        }

        public int Y
        {
            get { return (int)position.Y; }
            set { position.Y = value; }
        }

        public float Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        /// <summary>
        /// The screen rectangle the camera fills.
        /// </summary>
        public Rectangle CameraView
        {
            get { return new Rectangle(X, Y, BaseGame.Screen.X, BaseGame.Screen.Y); }
        }
    }
}
