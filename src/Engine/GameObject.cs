using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Base
{
    /// <summary>
    /// The base of everything in a world: an id, a layer (0 in front, 1 behind), an absolute
    /// position that moves by its velocity on every update, and the object it belongs to.
    /// </summary>
    public class GameObject : IGameLoopObject
    {
        protected string identifier;
        protected float layer;
        protected GameObject parent;
        protected Vector2 position, velocity, startPosition, lastPosition;
        protected bool visible;

        public GameObject(string id = "", float layer = 0)
        {
            identifier = id;
            this.layer = layer;
            visible = true;
        }

        public virtual void Update(GameTime gameTime)
        {
            // Velocity is in pixels per update, not scaled by the frame time.
            lastPosition = position;
            position += velocity;
        }

        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Removes the object from its list. The parent is kept, so a second call does no harm.
        /// </summary>
        public virtual void Destroy()
        {
            GameObjectList list = parent as GameObjectList;
            if (list != null)
                list.Remove(this);
        }

        public string ID
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public float Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public GameObject Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// The topmost list above this object: the world it lives in.
        /// </summary>
        public GameObjectList MyWorld
        {
            get
            {
                GameObjectList world = null;
                for (GameObject obj = parent; obj != null; obj = obj.parent)
                    if (obj is GameObjectList)
                        world = obj as GameObjectList;
                return world;
            }
        }
    }
}
