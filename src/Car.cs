/*
 * Moves a tinted car sprite along a looping list of path points, takes damage from the player's
 * bullets and explosions, and blows up into a new explosion when its health drops below zero. The
 * constructor places the car at a random spot on a random path segment. Each update steers the
 * velocity, checks for hits against the player's bullet list, picks a facing animation from the
 * frame's position change, and calls the base update. On its first update, the car also destroys
 * itself if it overlaps any sibling object.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CrackGine;

class Car : RoamingAI
{
    #region fields

    bool driving;
    bool flip;
    bool checkedCollision;
    float health;
    Player player;

    #endregion

    /// <summary>
    /// The path must hold at least two points, because the car is placed between path[curPos] and
    /// path[curPos + 1].
    /// </summary>
    public Car(List<Vector2> pth)
        : base("Sprites/Car/carhorizontal", "", 0.1f)
    {
        // Colorchange is 0 to 79, so every channel gets the same value between 176 and 255: a grey
        // tint that only darkens the sprite.
        int Colorchange = BaseGame.Random.Next(80);
        spriteBlend = new Color(255-Colorchange, 255-Colorchange, 255-Colorchange);
        driving = true;
        flip = false;
        checkedCollision = false;

        speed = 1.5f;

        health = 50;

        #region loadanimations

        LoadAnimation("down", "Sprites/Car/cardown", 0.5, true, false);
        LoadAnimation("up", "Sprites/Car/carup", 0.5, true, false);
        LoadAnimation("horizontal", "Sprites/Car/carhorizontal", 0.5, true, false);
        // The three "_hit" entries reuse the normal sheets with the last flag set to true, and are
        // chosen by suffix when the car was hit this frame.
        LoadAnimation("down_hit", "Sprites/Car/cardown", 0.5, true, true);
        LoadAnimation("up_hit", "Sprites/Car/carup", 0.5, true, true);
        LoadAnimation("horizontal_hit", "Sprites/Car/carhorizontal", 0.5, true, true);

        #endregion

        #region setposition

        path = pth;
        scale = 1.2f;
        // Next(Count - 1) gives a segment index from 0 to Count - 2, so curPos + 1 is always a
        // valid point.
        curPos = BaseGame.Random.Next(path.Count - 1);
        position = path[curPos] + (path[curPos + 1] - path[curPos]) * (float)BaseGame.Random.NextDouble();
        velocity = path[curPos + 1] - path[curPos];
        velocity.Normalize();
        velocity *= speed;

        #endregion
    }

    public override void Update(GameTime gameTime)
    {
        #region get reference for player
        // The player is looked up once by its "player" id and kept, and the bullet loop below
        // depends on it.
        if (player == null)
            player = PlayingState.GameWorld.Find("player") as Player;

        #endregion

        #region move
        driving = true;

        if (driving)
        {
            velocity.Normalize();
            velocity *= speed;
            UpdatePosition();
        }
        #endregion

        #region collision

        bool HasBumped = false;
        for (int i = 0; i < player.BulletList.List.Count; i++ )
        {
            GameObject a = player.BulletList.List[i];
            if (a is Bullet)
            {
                Bullet bullet = (Bullet)a;
                if (CollidesWith(bullet) && bullet.DestroyOnHit)
                {
                    HasBumped = true;
                    health -= bullet.Damage;
                    bullet.Destroy();
                    // Stepping back re-checks index i after the bullet is destroyed.
                    i--;
                }
            }
            else if (a is Explosion)
            {
                Explosion bullet = (Explosion)a;
                // Explosions are not destroyed on contact, so they take damage from the car on
                // every frame the two overlap.
                if (CollidesWith(bullet))
                {
                    HasBumped = true;
                    health -= bullet.Damage;
                }
            }
        }
        // Health starts at 50, and a car left at exactly 0 does not explode.
        if (health < 0)
        {
            Explosion explosion = new Explosion();
            explosion.Position = position;
            explosion.Damage = 75;
            MyWorld.Add(explosion);
            this.Destroy();
        }
        #endregion

        #region getdirection

        string playanim = "horizontal";

        // When the car did not move, both differences are 0 and the vertical branch changes
        // nothing, so "horizontal" stays the animation.
        if (Math.Abs(position.Y - lastPosition.Y) < Math.Abs(position.X-lastPosition.X))
        {
            playanim = "horizontal";
            if (position.X > lastPosition.X)
                flip = false;
            else if (position.X < lastPosition.X)
                flip = true;
        }
        else
        {
            if (position.Y > lastPosition.Y)
                playanim = "down";
            else if (position.Y < lastPosition.Y)
                playanim = "up";
        }

        // Moving right sets flip to false, and that draws the sprite mirrored.
        if (!flip)
            effect = SpriteEffects.FlipHorizontally;
        else
            effect = SpriteEffects.None;

        #endregion

        #region update animation

        if (HasBumped)
        {
            System.Threading.Thread.Sleep(20);
            playanim += "_hit";
        }

        SetAnimation(playanim);

        origin = new Vector2(sprite.CellWidth, sprite.CellHeight) / 2;

        // The mask is offset by half the origin, which is a quarter of the cell size, and is sized
        // to the current animation's cell.
        maskRect = new Rectangle((int)-origin.X / 2,
            (int)-origin.Y / 2, currentAnim.CellWidth,currentAnim.CellHeight);

        #endregion

        #region checkdestroylate
        // This runs once: a car that overlaps another object in its parent list on its first
        // update removes itself.
        if (!checkedCollision)
        {
            checkedCollision = true;
            List<GameObject> tempList = (Parent as GameObjectList).List;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i] != this && CollidesWith(tempList[i] as SpriteGameObject))
                    this.Destroy();
            }
        }

        #endregion

        base.Update(gameTime);
    }

    /// <summary>
    /// Only steers the car. Once it is within 5 units of the next point, it advances the segment
    /// and aims the velocity from the current position toward the new target.
    /// </summary>
    public override void UpdatePosition()
    {
        if ((path[curPos + 1] - position).Length() < 5)
        {
            curPos++;
            // The modulo wraps the loop: with 4 points, curPos goes 2 → 3 → 3 % 3 = 0, so the car
            // then heads for path[1].
            curPos = curPos % (path.Count - 1);

            velocity = path[curPos + 1] - position;
            velocity.Normalize();
            velocity *= speed;
        }
    }
}
