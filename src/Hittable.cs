using System.Collections.Generic;
using Microsoft.Xna.Framework;

// Een SGO dat geraakt kan worden door kogels en explosies.
class Hittable : SpriteGameObject
{
    // De lijst met kogels van de speler.
    private GameObjectList bullets;

    /// <summary>
    /// A target whose sheet index marks its state: 0 means intact, 1 means just hit, 2 means
    /// broken.
    /// </summary>
    public Hittable(string name) : base(name, "", 0.2f)
    {
    }

    public override void Update(GameTime gameTime)
    {
        // Is het object net geraakt, laat dan de volgende afbeelding zien.
        if (sprite.SheetIndex == 1)
            sprite.SheetIndex = 2;

        // Alleen als het object nog niet kapot is kijken we naar de kogels.
        if (sprite.SheetIndex != 2)
        {
            // Haal de kogellijst van de speler op als we die nog niet hebben.
            if (bullets == null)
                bullets = (PlayingState.GameWorld.Find("player") as Player).BulletList;

            // Bullets and explosions share the player's bullet list. A destroyed bullet is removed
            // from it, which shifts later items down by one, so the item after a hit bullet is not
            // checked this frame.
            for (int i = 0; i < bullets.List.Count; i++)
            {
                SpriteGameObject obj = bullets.List[i] as SpriteGameObject;

                // Raakt een kogel het object, dan wordt de kogel vernietigd.
                if (obj is Bullet)
                {
                    Bullet bullet = obj as Bullet;
                    // Only bullets with DestroyOnHit set damage the target.
                    if (CollidesWith(bullet) && bullet.DestroyOnHit)
                    {
                        // Index 1 is shown for one frame and becomes 2 on the next Update, after
                        // which no more hits are checked.
                        Sprite.SheetIndex = 1;
                        bullet.Destroy();
                    }
                }

                // Een explosie raakt het object ook.
                if (obj is Explosion)
                {
                    if (CollidesWith(obj))
                        sprite.SheetIndex = 1;
                }
            }
        }

        base.Update(gameTime);
    }
}
