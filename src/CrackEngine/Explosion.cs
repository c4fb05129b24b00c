using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackEngine
{
    public class Explosion : AnimatedGameObject
    {
        float damage;
        double removeTimer;

        public float Damage
        {
            get { return damage; }
            set { damage = value; }
        }

        //Class for explosions
        public Explosion()
            : base("Sprites/Particles/explosion@2", layer: 0.2f)
        {
            //Add animation
            LoadAnimation("explode", "Sprites/Particles/explosion@2", 0.05, false);

            //Play animation
            SetAnimation("explode");

            // Loads and plays the sound on each construction, so every explosion is heard once.
            BaseGame.SoundManager.LoadSound("explode", "SFX/explosion");
            BaseGame.SoundManager.PlaySound("explode");
            scale = 2.0f;
            // Centers the origin so the explosion is placed by its middle, and scale 2 grows it
            // around that point.
            origin = new Vector2(sprite.CellWidth, sprite.CellHeight) / 2;

            //Shake the screen
            BaseGame.Camera.ShakeScreen(0.3, 5);
        }

        public override void Update(GameTime gameTime)
        {
            //When it finishes the animation, remove ourselves
            if (currentAnim.SheetIndex == 1)
            {
                //Keep the timer
                removeTimer += gameTime.ElapsedGameTime.TotalSeconds;

                //When it has been seen for at least 0.05, remove it
                if (removeTimer > 0.05)
                    this.Destroy();
            }

            // The base update runs after the timer check, so the animation still advances on the
            // frame the object is destroyed.
            base.Update(gameTime);
        }
    }
}
