using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Bases
{
    /// <summary>
    /// A game object drawn from a sprite sheet. A world object is drawn at (position - camera) x
    /// zoom; one that moves with the camera is drawn at position x zoom.
    /// </summary>
    public class SpriteGameObject : GameObject
    {
        protected SpriteSheet sprite;
        protected Vector2 origin;
        protected float scale, rotation, alpha;
        protected SpriteEffects effect;
        protected Color spriteBlend;
        protected bool movesWithCamera;
        protected Rectangle maskRect;
        private Rectangle? fixedCollisionRect;

        public SpriteGameObject(string filePath, string id = "", float layer = 0) : base(id, layer)
        {
            sprite = new SpriteSheet(filePath);
            scale = 1;
            alpha = 1;
            spriteBlend = Color.White;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (!visible)
                return;
            Camera camera = BaseGame.Camera;
            Vector2 screenPosition = movesWithCamera ? position : position - camera.ShakenPosition;
            spriteBatch.Draw(sprite.Sprite, screenPosition * camera.Zoom, sprite.SourceRectangle, spriteBlend * alpha,
                rotation, origin, scale * camera.Zoom, effect, layer);
        }

        /// <summary>
        /// The world rectangle of the mask placed at the position, or of the whole cell when there
        /// is no mask.
        /// </summary>
        protected Rectangle collisionRect
        {
            get
            {
                if (maskRect.IsEmpty)
                    return new Rectangle((int)position.X, (int)position.Y, sprite.CellWidth, sprite.CellHeight);
                return new Rectangle((int)position.X + maskRect.X, (int)position.Y + maskRect.Y, maskRect.Width, maskRect.Height);
            }
        }

        /// <summary>
        /// The collision rectangle; once set, the set one is used instead.
        /// </summary>
        public Rectangle CollisionRect
        {
            get { return fixedCollisionRect ?? collisionRect; }
            set { fixedCollisionRect = value; }
        }

        public bool CollidesWith(SpriteGameObject other)
        {
            return other != null && CollisionRect.Intersects(other.CollisionRect);
        }

        public SpriteSheet Sprite
        {
            get { return sprite; }
        }

        public Vector2 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        public SpriteEffects Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        public bool MovesWithCamera
        {
            get { return movesWithCamera; }
            set { movesWithCamera = value; }
        }
    }
}
