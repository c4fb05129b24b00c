/*
 * A roaming city NPC that reacts to the player, cars and alerts, and can panic, fight back, die
 * and slide to a stop. The constructor picks a type (sometimes forcing Fatty), loads that type's
 * sprite sheet, gives it a pistol, a random speed and random headgear. Update lazily finds the
 * player and the "alerts" list, starts a pedestrian path once, then runs a per-frame state machine
 * on curState: damage from cars, melee, bullets and explosions, alert-triggered panic, random
 * wandering, timed shooting and the death slide. Draw layers weapon, headgear and quest mark under
 * the body. CanSee walks a Bresenham line over 16-pixel tiles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

public class NPC : RoamingAI
{
    bool canShoot;
    float npcSpeed;
    float health;
    /// <summary>
    /// Seconds left before shooting can be re-armed; counts down only while canShoot is false.
    /// </summary>
    double shootTimer;
    /// <summary>
    /// Frames the "hit" animation stays before Update restores the walking, idle or dead pose.
    /// </summary>
    int hitTimer;
    /// <summary>
    /// Grows against the aim direction on every bullet fired and decays each Attacking frame.
    /// </summary>
    Vector2 kickbackVelocity;
    Player player;
    NPCState curState;
    NPCType myType;
    Weapon npcWeapon;
    /// <summary>
    /// Makes sure this NPC adds to the player's kill count only once, even if it is hit again after
    /// dying.
    /// </summary>
    bool wasAdded;
    /// <summary>
    /// Cleared at the start of every Update and set by any car, melee, bullet or explosion hit in
    /// that frame.
    /// </summary>
    bool wasHit;
    GameObjectList alerts;
    bool invincible;
    bool hasStartedPath;
    SpriteGameObject questMark, headgear;

    /// <summary>
    /// Standard constructor
    /// </summary>
    /// <param name="reset">Whether the NPC needs to reset and wait somewhere right now, or if it can immediately go on</param>
    public NPC(bool reset = true, NPCType npcType = NPCType.Standard) : 
        base("Sprites/Enemy/enemy@2", "npc", 0.2f) {
        
        myType = npcType;

        // Only NPCs built with reset get the 11.3% roll, and it overrides whatever type was
        // requested.
        if (reset && BaseGame.Random.NextDouble() < 0.113) {
            myType = NPCType.Fatty;
        }

        // Types without their own branch fall back to this default sheet.
        String source = "Sprites/Enemy/Enemy@2";
        if (myType == NPCType.Assassin) {
            source = "Sprites/enemy/assassin@2";
        } else if (myType == NPCType.Standard) {
            source = "Sprites/Enemy/Enemy@2";
        } else if (myType == NPCType.Fatty) {
            source = "Sprites/Enemy/fatenemy@2";
        } else if (myType == NPCType.Musician) {
            source = "Sprites/Enemy/musician@2";
        }
        LoadAnimation("dead", source, 0.1, false);
        LoadAnimation("walking", source, 0.1, true);
        LoadAnimation("hit", source, 0, false, true);
        LoadAnimation("idle", source, 0, false);

        SetAnimation("walking");

        SetWeapon("pistol");

        // Walking speed is drawn uniformly from 0.3 up to 0.8.
        npcSpeed = 0.3f + (float)BaseGame.Random.NextDouble() * 0.5f;

        npcWeapon.Layer = Layer - 0.001f;

        canShoot = true;
        wasAdded = false;
        hasStartedPath = false;
        if (reset) { //Dit staat wel/niet aan als je de NPCs wilt laten beginnen in de start dan wel niet
            Reset();
        } else {
            health = 100;
            SetAnimation("idle");
        }
        // Added after either health branch, so a Fatty starts with 400 health instead of 100.
        if (myType == NPCType.Fatty) health += 300;

        questMark = new SpriteGameObject("Sprites/QuestMark");
        questMark.Visible = false;
        // Centres the mark's origin on one sprite cell.
        questMark.Origin = new Vector2(questMark.Sprite.CellWidth, questMark.Sprite.CellHeight) / 2;
        questMark.Layer = Layer - 0.001f;

        headgear = new SpriteGameObject("Sprites/Enemy/headgear@4", "", Layer + 0.00001f);

        // Next(cells + 1) gives 0 to cells: 0 means no headgear and k selects sheet index k - 1,
        // so with 4 cells a roll of 3 shows index 2. Assassins never show headgear.
        int headgearChoice = BaseGame.Random.Next((headgear.Sprite.TotalWidth / headgear.Sprite.CellWidth) + 1);
        if (headgearChoice == 0 || myType == NPCType.Assassin) {
            headgear.Visible = false;
        } else {
            headgear.Sprite.SheetIndex = headgearChoice - 1;
        }

        

        headgear.Origin = new Vector2(headgear.Sprite.CellWidth, headgear.Sprite.CellHeight) / 2;

        // Starting at 1 lets the timer count down once before Update first resets the animation.
        hitTimer = 1;
    }

    /// <summary>
    /// Resets the NPC
    /// </summary>
    public override void Reset()
    {
        // Sets health to 100 without re-adding the Fatty bonus, and leaves hasStartedPath
        // unchanged.
        health = 100;
        curState = NPCState.Walking;
        SetAnimation("walking");
    }

    /// <summary>
    /// Updates the NPC
    /// </summary>
    /// <param name="gameTime">The current Game Time</param>
    public override void Update(GameTime gameTime)
    {
        // Hidden each frame and shown again only when the quest condition below still holds.
        questMark.Visible = false;

        // Looked up lazily because the player and alert list may not exist yet when the NPC is
        // built.
        if (player == null)
            player = PlayingState.GameWorld.Find("player") as Player;

        if (alerts == null)
            alerts = MyWorld.Find("alerts") as GameObjectList;

        // Taken before this frame changes velocity; the dead slide and panic wall checks look
        // ahead along it.
        Vector2 normalizedVelocity = velocity;
        normalizedVelocity.Normalize();
        wasHit = false;

        // The path is started once, on the first Walking update, using the current level's
        // pedestrian pathfinder.
        if (!hasStartedPath && State == NPCState.Walking) {
            hasStartedPath = true;
            myPathfinder = PlayingState.LevelManager.CurrentLevel.pedestrianPathFinder;
            StartPath(false);
        }

        // ReallyDead NPCs skip all logic and only get the lying-down pose in the else branch.
        if (curState != NPCState.ReallyDead) {
            GameObjectList cars = PlayingState.LevelManager.CurrentLevel.LevelWorld.Find("cars") as GameObjectList;
            // About 5% of frames, a musician emits a note up to 16 px right and 5 px down that
            // drifts upward and fades.
            if (myType == NPCType.Musician && BaseGame.Random.NextDouble() < 0.05) {
                FadingParticle fparticle = new FadingParticle("Sprites/Particles/note");
                fparticle.Layer = Layer - 0.0001f;
                fparticle.Position = Position + new Vector2((float)BaseGame.Random.NextDouble() * 16, (float)BaseGame.Random.NextDouble() * 5);
                fparticle.Velocity = new Vector2(0, -(float)BaseGame.Random.NextDouble());
                fparticle.FadeSpeed = 0.02f;
                PlayingState.GameWorld.Add(fparticle);
            }

            headgear.Position = position + new Vector2(7, 0);
            headgear.Effect = effect;
                

            // NPCs in QuestWaiting show the mark and return early, skipping damage, movement,
            // base.Update and the headgear update at the end; "pf" and "gf" show the mark but
            // carry on.
            if (curState == NPCState.QuestWaiting || identifier == "pf" || identifier == "gf") {

                questMark.Visible = true;

                questMark.Position = new Vector2(position.X + (Sprite.CellWidth / 2), position.Y - 15);

                // Only NPCs in QuestWaiting reach this return; "pf" and "gf" continue into the
                // damage and movement logic.
                if (identifier != "pf" && identifier != "gf") {
                    return;
                }
            }

            // A car moving faster than 1, or one whose parent is the player, deals 1000 damage,
            // more than the 100 or 400 the constructor gives; the death reaction itself runs only
            // in the non-invincible block below.
            foreach (Car car in cars.List) {
                if (CollidesWith(car) && (car.Velocity.Length() > 1 || car.Parent == player)) {
                    wasHit = true;
                    health -= 1000;
                    break;
                }
            }

            // After a hit, hitTimer goes 1, 0, -1, so "hit" lasts two more updates; the dead pose
            // rotates the body 90 degrees, centres its origin and flings the weapon at five times
            // the body's velocity.
            if (hitTimer < 0) {
                if (curState != NPCState.Dead) {
                    if (curState != NPCState.Standing) {
                        SetAnimation("walking");
                    } else {
                        SetAnimation("idle");
                    }
                } else {
                    SetAnimation("idle");

                    this.rotation = MathHelper.PiOver2;
                    npcWeapon.Velocity = velocity * 5;

                    origin = new Vector2(sprite.CellWidth, sprite.CellHeight) / 2;
                }
            } else {
                hitTimer--;
            }

            // Only Walking NPCs follow their path here; other states move by the velocity set in
            // this method.
            if (curState == NPCState.Walking) {
                UpdatePosition();
            }

            if (curState != NPCState.Dead) {
                Vector2 hitPosition = position;

                // HasHit limits each active melee swing to one hit.
                if (player.CurrentGun.IsMelee && player.CurrentGun.IsActive && !player.CurrentGun.HasHit) {
                    if (CollidesWith(player.CurrentGun)) {
                        player.CurrentGun.HasHit = true;
                        wasHit = true;
                        health -= player.CurrentGun.Damage;
                        hitPosition = player.CurrentGun.Position;
                    }
                }

                // Alerts only affect calm, non-invincible NPCs; they panic at speed 2 in a random
                // direction built from two values in [-1, 1) and normalised.
                if ((curState != NPCState.Panic && curState != NPCState.Attacking &&
                    curState != NPCState.AttackOnSight) && !invincible ) {
                    for (int i = 0; i < alerts.List.Count; i++) {
                        Alert alert = alerts.List[i] as Alert;
                        if (collisionRect.Intersects(alert.AlertRectangle)) {
                            curState = NPCState.Panic;
                            npcSpeed = 2;
                            velocity = new Vector2(-1 + 2 * (float)BaseGame.Random.NextDouble(),
                                                             -1 + 2 * (float)BaseGame.Random.NextDouble());
                            velocity.Normalize();
                            velocity *= npcSpeed;
                        }
                    }
                }


                if (!invincible) {
                    for (int i = 0; i < player.BulletList.List.Count; i++) {
                        GameObject tmpObj = player.BulletList.List[i];
                        if (tmpObj is Bullet) {
                            Bullet bullet = player.BulletList.List[i] as Bullet;
                            // Only bullets with DestroyOnHit do damage here; the NPC takes the
                            // bullet's direction as its velocity, and an AttackOnSight NPC starts
                            // Attacking.
                            if (CollidesWith(bullet) && bullet.DestroyOnHit) {
                                if (curState == NPCState.AttackOnSight) curState = NPCState.Attacking;
                                wasHit = true;
                                hitPosition = bullet.Position;
                                health -= bullet.Damage;
                                velocity = bullet.DirectionVector;
                                bullet.Destroy();
                            }
                        } else if (tmpObj is Explosion) {
                            Explosion explo = tmpObj as Explosion;
                            // Explosions are not destroyed on contact, so they deal damage on
                            // every frame they overlap the NPC.
                            if (CollidesWith(explo)) {
                                wasHit = true;
                                hitPosition = explo.Position;
                                health -= explo.Damage;
                            }
                        }
                    }
                    if (wasHit) {
                        // Pauses the whole update thread for 20 ms on every frame with a hit.
                        System.Threading.Thread.Sleep(20);
                        SetAnimation("hit");
                        hitTimer = 1;

                        // Raises an alert at this NPC so calm neighbours inside it panic on later
                        // frames.
                        alerts.Add(new Alert(position));

                        // The bound is drawn again on every check, so 2 to 5 blood particles are
                        // spawned.
                        for (int i = 0; i < BaseGame.Random.Next(4) + 2; i++) {
                            SimpleParticle spart = new SimpleParticle(hitPosition, "Sprites/Particles/blood");
                            spart.Velocity = velocity;
                            spart.FadeSpeed = 0;
                            spart.XSlowdown = 0.94f;
                            spart.YSlowdown = 0.94f;
                            spart.Layer = base.Layer + 0.01f;
                            spart.ParticleType = ParticleType.Straight;

                            MyWorld.Add(spart);
                        }

                        // Reaching zero or less only switches to Dead; the pose and slide are
                        // handled further down.
                        if (health <= 0) {
                            curState = NPCState.Dead;
                            if (!wasAdded) {
                                wasAdded = true;
                                player.EnemiesKilled++;
                            }

                        } else {
                            // A surviving calm NPC has a 20% chance to stop and fight at speed
                            // 0.5; otherwise it panics at speed 2 and doubles its current
                            // velocity.
                            if (curState != NPCState.Attacking && curState != NPCState.AttackOnSight) {
                                if (BaseGame.Random.NextDouble() < 0.2) {
                                    velocity = Vector2.Zero;
                                    curState = NPCState.Attacking;
                                    npcSpeed = 0.5f;
                                } else {
                                    curState = NPCState.Panic;
                                    npcSpeed = 2;
                                    velocity *= 2;
                                }
                            }
                        }
                    }
                }

                
                // Faces left while moving left; a zero or positive X faces right.
                if (velocity.X < 0) {
                    effect = SpriteEffects.FlipHorizontally;
                } else {
                    effect = SpriteEffects.None;
                }
            }

            // A body slides with 7% decay per frame until the tile 40 px ahead along the old
            // direction is an unwalkable tile, then becomes ReallyDead; a null tile does not stop
            // it.
            if (curState == NPCState.Dead) {
                Tile tile = PlayingState.LevelManager.CurrentLevel.TileOnPixelPosition(position + normalizedVelocity * 40, "World");
                if (tile != null && !tile.Walkable) {
                    velocity = Vector2.Zero;
                    curState = NPCState.ReallyDead;
                }
                
                velocity *= 0.93f;
            }

            // Waits idle until CanSeePlayer succeeds.
            if (curState == NPCState.AttackOnSight) {
                SetAnimation("idle");
                if (CanSeePlayer()) State = NPCState.Attacking;
            }

            // About 2% of frames pick a new random direction at npcSpeed; the velocity reverses
            // when the tile 20 px ahead is missing or not walkable.
            if (curState == NPCState.Panic || curState == NPCState.Attacking) {
                if (BaseGame.Random.NextDouble() < 0.02) {
                    velocity = new Vector2(-1 + 2 * (float)BaseGame.Random.NextDouble(),
                                                     -1 + 2 * (float)BaseGame.Random.NextDouble());
                    velocity.Normalize();
                    velocity *= npcSpeed;
                }
                Tile tile = PlayingState.LevelManager.CurrentLevel.TileOnPixelPosition(position + normalizedVelocity * 20, "World");
                if (tile == null || !tile.Walkable)
                    velocity *= -1;
            }

            if (curState == NPCState.Attacking) {
                // Re-arming needs the timer below zero and then a 3% roll per frame, except for
                // assassins and "gf", which re-arm as soon as the timer runs out.
                if (shootTimer < 0 && (BaseGame.Random.NextDouble() < 0.03 || myType == NPCType.Assassin || identifier == "gf"))
                    canShoot = true;

                if(!canShoot)
                    shootTimer -= gameTime.ElapsedGameTime.TotalSeconds;

                npcWeapon.Update(gameTime);

                // Aims at the player's position, while line of sight is traced to the player's
                // middle.
                Vector2 direction = (player.Position - position);
                direction.Normalize();
                npcWeapon.Rotation = (float)Math.Atan2(direction.Y, direction.X);

                bool canSeePlayer = CanSeePlayer();
                float playerDistance = (position - player.Position).Length();
                // Fires only with line of sight and the player within 190 px.
                if (canShoot && canSeePlayer && playerDistance < 190) {
                    for (int i = 0; i < npcWeapon.BulletsPerShot; i++) {
                        kickbackVelocity += direction * -npcWeapon.PlayerKickback;

                        if (npcWeapon.DropsShells) {
                            SimpleParticle spart = new SimpleParticle(npcWeapon.Position, "Sprites/Particles/bulletcase");
                            spart.Velocity = new Vector2(-direction.X, -1.5f);
                            spart.ParticleType = ParticleType.Arc;

                            this.MyWorld.Add(spart);
                        }

                        // Each pellet jitters both axes by up to plus or minus Accuracy, and the
                        // jitter builds up across pellets because direction is reused.
                        direction.X += -npcWeapon.Accuracy + 2 * (float)BaseGame.Random.NextDouble() * npcWeapon.Accuracy;
                        direction.Y += -npcWeapon.Accuracy + 2 * (float)BaseGame.Random.NextDouble() * npcWeapon.Accuracy;
                        direction.Normalize();

                        Bullet bullet = new Bullet(npcWeapon.Position, direction, npcWeapon.BulletImage);
                        // NPC bullets deal 5% of the weapon's damage and 1% of its explosive
                        // damage.
                        bullet.Damage = npcWeapon.Damage * 0.05f;
                        bullet.IsExplosive = npcWeapon.ExplosiveBullets;
                        bullet.BulletSpeed = npcWeapon.BulletSpeed;
                        // Grenade launcher rounds keep their speed multiplier; other bullets are
                        // slowed by NPCBulletSlowdown and keep a constant speed.
                        if (npcWeapon.Name != "grenadelauncher") {
                            bullet.BulletSpeed *= npcWeapon.NPCBulletSlowdown;
                            bullet.BulletSpeedMultiply = 1;
                        } else {
                            bullet.BulletSpeedMultiply = npcWeapon.BulletSpeedMultiply;
                        }
                        bullet.DestroyOnHit = npcWeapon.DestroyBulletOnHit;
                        bullet.ExplosiveDamage = npcWeapon.ExplosiveDamage * 0.01f;
                        // Range varies by plus or minus the variation: 200 with 0.1 gives 180 to
                        // 220.
                        bullet.TravelDistance = npcWeapon.TravelDistance * (1 - npcWeapon.TravelDistanceVariation + 2 * (float)BaseGame.Random.NextDouble() * npcWeapon.TravelDistanceVariation);

                        (MyWorld.Find("enemy_bullets") as GameObjectList).Add(bullet);
                    }
                    // One ammo per trigger pull, however many bullets the weapon fires per shot.
                    npcWeapon.Ammo--;
                    npcWeapon.Origin += npcWeapon.Kickback;

                    canShoot = false;
                    shootTimer = npcWeapon.TimeBetweenShots;
                }

                // Snaps to zero below 0.1 and otherwise decays 9% per Attacking frame.
                if (kickbackVelocity.Length() < 0.1f) kickbackVelocity = Vector2.Zero;

                kickbackVelocity *= 0.91f;
            }
        } else {
            // ReallyDead NPCs only hold the lying-down, centred pose.
            SetAnimation("idle");

            this.rotation = MathHelper.PiOver2;

            origin = new Vector2(sprite.CellWidth, sprite.CellHeight) / 2;
        }

        base.Update(gameTime);

        // Repositioned after base.Update so the headgear sits 7 px right of where the body ended
        // this frame.
        headgear.Position = position + new Vector2(7, 0);
        headgear.Effect = effect;
    }

    /// <summary>
    /// Draws the NPC
    /// </summary>
    /// <param name="spriteBatch">The SpriteBatch to draw on</param>
    /// <param name="gameTime">The current Game Time</param>
    public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
    {
        // The weapon is hidden while an NPC waits in AttackOnSight.
        if (curState != NPCState.AttackOnSight) npcWeapon.Draw(spriteBatch, gameTime);
        headgear.Draw(spriteBatch, gameTime);
        questMark.Draw(spriteBatch, gameTime);

        base.Draw(spriteBatch, gameTime);
    }

    private static void Swap<T>(ref T lhs, ref T rhs)
    {
        T temp;
        temp = lhs;
        lhs = rhs;
        rhs = temp;
    }

    /// <summary>
    /// Checks if the NPC can see a certain N1xN1 position on the map using Bresenham's guide
    /// </summary>
    /// <param name="point1">The point starting the lineOfSight</param>
    /// <param name="point2">The point ending the lineOfSight</param>
    /// <returns>Returns true if it can see, false if it can't</returns>
    public bool CanSee(Point point1, Point point2)
    {
        // Bresenham's line algorithm
        bool isSteep = Math.Abs(point2.Y - point1.Y) > Math.Abs(point2.X - point1.X);
        // Swapping axes makes the loop step along the longer axis.
        if (isSteep)
        {
            Swap(ref point1.X, ref point1.Y);
            Swap(ref point2.X, ref point2.Y);
        }
        // Makes the loop always run left to right.
        if (point1.X > point2.X)
        {
            Swap(ref point1.X, ref point2.X);
            Swap(ref point1.Y, ref point2.Y);
        }
        int dX = point2.X - point1.X, dY = Math.Abs(point2.Y - point1.Y);
        // Example (0,0) to (4,2): dX 4, dY 2, error 2; x=0 checks (0,0), x=1 checks (1,0) then y
        // becomes 1, x=2 checks (2,1), x=3 checks (3,1).
        int error = dX / 2;
        int ystep = (point1.Y < point2.Y) ? 1 : -1;
        int y = point1.Y;
        // The start cell is checked but the end cell is not, so a player standing in a wall tile
        // can still be seen.
        for (int x = point1.X; x < point2.X; x++)
        {
            if (isSteep)
            {
                // Undoes the axis swap so the walkability check gets real tile coordinates.
                if (!PlayingState.LevelManager.CurrentLevel.PositionWalkable(new Point(y, x), "World")) return false;
            }
            else
            {
                if (!PlayingState.LevelManager.CurrentLevel.PositionWalkable(new Point(x, y), "World")) return false;
            }
            error -= dY;
            if (error < 0)
            {
                y += ystep;
                error += dX;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks if the NPC can see the player using Bresenham's line algorithm
    /// </summary>
    /// <returns>Returns true if it can see, false if it can't</returns>
    public bool CanSeePlayer()
    {
        // Uses the NPC's position and the player's position plus middle, divided by 16 into tile
        // coordinates.
        return CanSee(new Point((int)(position.X / 16f),
                                     (int)(position.Y / 16f)), new Point((int)((player.Position.X + player.middle.X) / 16f),
                                     (int)((player.Position.Y + player.middle.Y) / 16f)));
    }

    /// <summary>
    /// Sets a new weapon
    /// </summary>
    /// <param name="weapon">The weapon identifier</param>
    public void SetWeapon(string weapon)
    {
        // Reads the weapon list through LoadWeapons on every call, then parents the weapon to this
        // NPC just below its layer.
        npcWeapon = AllWeapons.LoadWeapons()[weapon];
        npcWeapon.Parent = this;
        npcWeapon.Position = Position;
        npcWeapon.Layer = Layer - 0.001f;
    }
    /// <summary>
    /// Setting State does not change animation, speed or velocity; Update applies those on its own.
    /// </summary>
    public NPCState State
    {
        get { return curState; }
        set { curState = value; }
    }

    public bool Invincible
    {
        get { return invincible; }
        set { invincible = value; }
    }

    public float Health {
        get { return health; }
        set { health = value; }
    }
}
