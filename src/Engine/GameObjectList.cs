/*
 * Keeps child objects in a list and passes update, draw and reset on to each of them in list
 * order. Add makes this list the child's Parent, which is how GameObject.Destroy removes a child
 * and how MyWorld climbs to the outermost list. Update does not call the base, so the list itself
 * never moves by its velocity, and its children are still updated while the list is invisible.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Base
{
    /// <summary>
    /// A game object holding other game objects, updated and drawn in the order they were added.
    /// </summary>
    public class GameObjectList : GameObject
    {
        protected List<GameObject> children;

        public GameObjectList(string id = "", float layer = 0) : base(id, layer)
        {
            children = new List<GameObject>();
        }

        /// <summary>
        /// Nothing checks for an earlier list or a duplicate, so the same object added twice is
        /// updated and drawn twice.
        /// </summary>
        public void Add(GameObject obj)
        {
            obj.Parent = this;
            children.Add(obj);
        }

        public void Remove(GameObject obj)
        {
            children.Remove(obj);
        }

        /// <summary>
        /// Searches direct children only, not nested lists, and returns the first match.
        /// </summary>
        public GameObject Find(string id)
        {
            foreach (GameObject obj in children)
                if (obj.ID == id)
                    return obj;
            return null;
        }

        public void Clear()
        {
            children.Clear();
        }

        public override void Update(GameTime gameTime)
        {
            // A copy is walked, so children may remove themselves or add objects meanwhile.
            foreach (GameObject obj in children.ToArray())
                obj.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (!visible)
                return;
            foreach (GameObject obj in children.ToArray())
                obj.Draw(spriteBatch, gameTime);
        }

        public override void Reset()
        {
            foreach (GameObject obj in children)
                obj.Reset();
        }

        public List<GameObject> List
        {
            get { return children; }
        }
    }
}
