using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackGine.Bases
{
    /// <summary>
    /// A sprite with named animations; the current one is the sprite that is drawn.
    /// </summary>
    public class AnimatedGameObject : SpriteGameObject
    {
        protected Dictionary<string, Animation> animations;
        protected Animation currentAnim;

        public AnimatedGameObject(string filePath, string id = "", float layer = 0) : base(filePath, id, layer)
        {
            animations = new Dictionary<string, Animation>();
        }

        /// <summary>
        /// A hit animation is drawn tinted red, to flash the object when it is hurt.
        /// </summary>
        public void LoadAnimation(string id, string assetName, double frameTime, bool looping, bool isHit = false)
        {
            animations[id] = new Animation(assetName, frameTime, looping, isHit);
        }

        /// <summary>
        /// Starts the animation from its first frame, unless it is already playing.
        /// </summary>
        public void SetAnimation(string id)
        {
            Animation animation = animations[id];
            if (animation == currentAnim)
                return;
            animation.Play();
            currentAnim = animation;
            sprite = animation;
        }

        public override void Update(GameTime gameTime)
        {
            if (currentAnim != null)
                currentAnim.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            Color blend = spriteBlend;
            if (currentAnim != null && currentAnim.IsHit)
                spriteBlend = Color.Red;
            base.Draw(spriteBatch, gameTime);
            spriteBlend = blend;
        }
    }

    /// <summary>
    /// A sprite sheet whose cells are shown in turn, frameTime seconds each; a frame time of 0
    /// holds the first cell.
    /// </summary>
    public class Animation : SpriteSheet
    {
        private double frameTime, time;
        private bool isLooping, isHit;

        public Animation(string assetName, double frameTime, bool looping, bool isHit) : base(assetName)
        {
            this.frameTime = frameTime;
            isLooping = looping;
            this.isHit = isHit;
        }

        public void Play()
        {
            sheetIndex = 0;
            time = 0;
        }

        public void Update(GameTime gameTime)
        {
            if (frameTime <= 0)
                return;
            time += gameTime.ElapsedGameTime.TotalSeconds;
            while (time > frameTime)
            {
                time -= frameTime;
                if (isLooping)
                    sheetIndex = (sheetIndex + 1) % NumberSheetElements;
                else if (sheetIndex < NumberSheetElements - 1)
                    sheetIndex++;
            }
        }

        public bool IsHit
        {
            get { return isHit; }
        }
    }
}
