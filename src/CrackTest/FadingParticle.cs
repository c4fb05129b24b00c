using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CrackTest
{
    /// <summary>
    /// A simple particle that fades away
    /// </summary>
    class FadingParticle : SpriteGameObject
    {
        /// <summary>
        /// How fast to fade
        /// </summary>
        private float fadeSpeed;

        /// <summary>
        /// How fast to fade
        /// </summary>
        public float FadeSpeed
        {
            get { return fadeSpeed; }
            set { fadeSpeed = value; }
        }

        /// <summary>
        /// Makes a new FadingParticle
        /// </summary>
        /// <param name="filePath">The path to the texture</param>
        /// <param name="id">The ID of the object</param>
        /// <param name="layer">The layer of the object</param>
        public FadingParticle(string filePath, string id = "", float layer = 0.1f)
            :base (filePath, id, layer)
        {
            // At 0.01 per update a fully opaque particle lasts about 100 updates.
            FadeSpeed = 0.01f;
        }

        /// <summary>
        /// Updates the particle
        /// </summary>
        /// <param name="gameTime">The game's GameTime object</param>
        public override void Update(GameTime gameTime)
        {
            // Fades by a fixed amount per update, not per elapsed time, so the fade length follows
            // the frame rate.
            alpha -= FadeSpeed;
            // Removed only once alpha goes below zero, so the particle still gets one update after
            // removal through the base call.
            if (alpha < 0)
                MyWorld.Remove(this);
            base.Update(gameTime);
        }
    }
}
