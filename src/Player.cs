/*
 * Drives the player each frame: it reads movement keys, fires the current weapon toward the
 * crosshair, and reacts to level triggers, cars, pickups and enemy bullets. It then moves the
 * camera and keeps the player inside the level. Update finds shared objects by name in the world
 * and the current level, and caches the dialogue overlay and crosshair once found. Weapons come
 * from one list sorted by name; ChangeGun and SwitchToGun choose from it, and SetGunAttributes
 * attaches the chosen gun to the player. SavePlayer records health, position and level path, and
 * LoadPlayer restores from that save when health drops below one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CrackGine.Base;
using CrackGine.Bases;

/// <summary>
/// Keys move the player and the mouse fires only while state is Walking; pickups, enemy hits,
/// recoil and the camera are handled in every state.
/// </summary>
public class Player : AnimatedGameObject
{
    private float playerSpeed;
    private GameObjectList bulletList;
    private GameObjectList enemyBulletList;
    public Vector2 middle;
    /// <summary>
    /// Recoil built up by shots. It is added to velocity every frame, shrinks by 0.91 per frame,
    /// and snaps to zero once its length is under 0.1.
    /// </summary>
    private Vector2 playerKickbackVelocity;
    private Crosshair cross;
    /// <summary>
    /// Cleared by a shot and set again once shootTimer, counted down in seconds from the gun's
    /// TimeBetweenShots, goes below zero.
    /// </summary>
    private bool canShoot;
    /// <summary>
    /// True when the player stood on a trigger that fired, was already used, or is a locked portal
    /// on the last frame. It keeps one trigger from firing again every frame while it is stood on.
    /// </summary>
    private bool collidedLastFrame;
    private double shootTimer;
    /// <summary>
    /// Seconds spent knocked down by a car; past 2 the player stands up.
    /// </summary>
    private double runOverTimer;
    /// <summary>
    /// Frames left of the hit animation and screen shake, set to 4 by each hit.
    /// </summary>
    private int hitTimer;
    private float health;
    /// <summary>
    /// Keyed by weapon name, so cycling by index follows the sorted order of the names.
    /// </summary>
    SortedList<string, Weapon> weaponList;
    private Weapon curGun;
    private DialogueOverlay dialOverlay;
    private PlayerState state;

    public Player(Vector2 pos) : base("Sprites/Player/player@2", "player", 0.2f)
    {
        position            = pos;
        health              = 50;
        canShoot            = true;
        bulletList          = new GameObjectList("", 0f);
        weaponList          = AllWeapons.LoadWeapons();
        collidedLastFrame   = false;
        // weaponList must be loaded before this call, because SwitchToGun looks the knife up in
        // it.
        SwitchToGun("knife");
        state               = PlayerState.Walking;

        BaseGame.SoundManager.LoadSound("hit", "SFX/hurt");

        playerSpeed             =  2f;
        playerKickbackVelocity  = Vector2.Zero;
        LoadAnimation("idle", "Sprites/Player/player@2", 0.0, true, false );
        LoadAnimation("walking", "Sprites/Player/player@2", 0.05, true, false );
        LoadAnimation("hit", "Sprites/Player/player@2", 0.0, true, true );
        
        // The centre of this mask is the point probed for unwalkable tiles near the end of Update.
        maskRect                = new Rectangle( 2, 13, 10, 3 );
        // Centre of one sprite cell relative to position; a 16 by 16 cell gives (8,8).
        middle                  = new Vector2(sprite.CellWidth, sprite.CellHeight)/2f;
    }

    public int EnemiesKilled { get; set; }

    public override void Update(GameTime gameTime)
    {
        if (dialOverlay == null) dialOverlay = this.MyWorld.Find("dialogue_overlay") as DialogueOverlay;
        // Looked up every frame rather than cached, since a portal can load another level.
        enemyBulletList = PlayingState.LevelManager.CurrentLevel.LevelWorld.Find("enemy_bullets") as GameObjectList;

        if (cross == null) {
            cross           = this.MyWorld.Find("crosshair") as Crosshair;
            cross.Parent    = this;
            BaseGame.Camera.ShakeScreen( 0.001, 0 );
        }

        if (state == PlayerState.Walking)
        {
            // Velocity is rebuilt from the keys each frame, so the player stops on the first frame
            // with no key held, and keys are ignored while a dialogue runs.
            velocity            = Vector2.Zero;

            if (dialOverlay.State == MoveState.Waiting)
            {
                // Later checks win on one axis, so W and S held together give Y = 1. Diagonals are
                // not normalised, so a diagonal move is about 2.83 per frame against 2 straight.
                if (BaseGame.InputManager.KeyDown(Keys.W) || BaseGame.InputManager.KeyDown(Keys.Up)) velocity.Y     = -1;
                if (BaseGame.InputManager.KeyDown(Keys.S) || BaseGame.InputManager.KeyDown(Keys.Down)) velocity.Y   = 1;
                if (BaseGame.InputManager.KeyDown(Keys.A) || BaseGame.InputManager.KeyDown(Keys.Left)) velocity.X    = -1;
                if (BaseGame.InputManager.KeyDown(Keys.D) || BaseGame.InputManager.KeyDown(Keys.Right)) velocity.X     = 1;
            }

            velocity               *= playerSpeed;

            if (curGun.GunFlipped)
                effect          = SpriteEffects.FlipVertically;
            else 
                effect          = SpriteEffects.None;

            if (velocity == Vector2.Zero)
                SetAnimation("idle");
            else
                SetAnimation("walking");

            bool triggered              = false;
            var fullRectList            = PlayingState.LevelManager.CurrentLevel.LevelWorld.Find( "specialTriggers" ) as GameObjectList;
            foreach (Trigger t in fullRectList.List) {
                if ( collisionRect.Intersects( t.CollisionRectangle ))
                {
                    // A trigger fires if it has never fired or may fire again, and only when no
                    // trigger held the player last frame, so stepping onto it fires it once.
                    if (((!t.WasTriggered) || t.CanBeRetriggered) && !collidedLastFrame)
                    {
                        if (!t.Locked) {
                            triggered               = true;
                            t.WasTriggered          = true;
                            if (t is Portal)
                            {
                                var p               = t as Portal;
                                // DestinationPosition is in tiles, so (3,5) puts the player at
                                // (48,80); saving after the move records the new level and
                                // position.
                                PlayingState.LevelManager.LoadLevel( p.DestinationLevel );
                                this.position       = p.DestinationPosition * 16;
                                SavePlayer();
                                // A portal or dialogue ends the trigger scan; an image trigger
                                // lets the scan go on to the rest.
                                break;
                            }
                            if (t is DialogueTrigger)
                            {
                                var p               = t as DialogueTrigger;
                                dialOverlay.SetDialogue(p.DialogueFile);
                                break;
                            }
                            if (t is ImageTrigger && !t.Locked)
                            {
                                var p               = t as ImageTrigger;
                                this.MyWorld.Add( new ImageOverlay( p.ImageFile, "", 0f ) );
                            }
                        }
                    }
                    // A trigger that fired and may fire again keeps the guard up while it is stood on.
                    else if (t.WasTriggered && t.CanBeRetriggered)
                        triggered               = true;

                    // A locked portal counts as triggered, so the locked-area dialogue shows once
                    // on entry rather than every frame.
                    if( t.Locked && t is Portal) {
                        triggered               = true;
                        if (!collidedLastFrame) dialOverlay.SetDialogue("Dialogues/arealocked.txt");
                    }
                }
            }
 

            if (triggered)  collidedLastFrame = true;
            else            collidedLastFrame = false;

            // A shot needs the left button held, no dialogue running, the cooldown over, and
            // either ammo or a melee weapon.
            if ((BaseGame.InputManager.MouseLeftDown() && dialOverlay.State == MoveState.Waiting && canShoot) && (curGun.Ammo > 0 || curGun.IsMelee)) {
                if (!curGun.IsMelee) {
                    for( int i = 0; i < curGun.BulletsPerShot; i++ ) {
                        // Adding the camera position turns the crosshair into a world point, and
                        // the aim runs from the player's centre to it.
                        Vector2 velocity        = (cross.Position + BaseGame.Camera.Position) - (position+middle);
                        velocity.Normalize();
                        // Recoil adds up per bullet, so a five-bullet shot pushes five times as
                        // hard as one bullet.
                        playerKickbackVelocity  += velocity * -curGun.PlayerKickback;

                        //Shell
                        if (curGun.DropsShells) {
                            SimpleParticle shell    = new SimpleParticle( curGun.Position, "Sprites/Particles/bulletcase" );
                            // The shell flies back against the horizontal aim and up by 1.5.
                            shell.Velocity          = new Vector2( -velocity.X, -1.5f );
                            shell.ParticleType      = ParticleType.Arc;
                            shell.Layer             = this.layer+0.00001f;
                            this.MyWorld.Add(shell);
                        }
                       
                        //Bullet
                        velocity.X              += -curGun.Accuracy + 2.0f*(float)BaseGame.Random.NextDouble()*curGun.Accuracy;
                        velocity.Y              += -curGun.Accuracy + 2.0f*(float)BaseGame.Random.NextDouble()*curGun.Accuracy;
                        velocity.Normalize();

                        BaseGame.Camera.ShakeScreen( curGun.ShakeTime, curGun.ShakeIntensity );
                        
                        Bullet b                            = new Bullet(curGun.Position, velocity, curGun.BulletImage);
                        b.Damage                            = curGun.Damage;
                        b.BulletSpeed                       = curGun.BulletSpeed;
                        b.BulletSpeedMultiply               = curGun.BulletSpeedMultiply;
                        b.IsExplosive                       = curGun.ExplosiveBullets;
                        b.DestroyOnHit                      = curGun.DestroyBulletOnHit;
                        b.ExplosiveDamage                   = curGun.ExplosiveDamage;
                        // The range varies by up to TravelDistanceVariation as a fraction either
                        // way: 200 with 0.1 gives 180 to 220.
                        b.TravelDistance                    = curGun.TravelDistance*(1 - curGun.TravelDistanceVariation + 2*(float)BaseGame.Random.NextDouble() * curGun.TravelDistanceVariation );
                        bulletList.Add(b);
                    }
                    // One round per trigger pull, however many bullets the shot spawned.
                    curGun.Ammo                 -= 1;
                }
                // Pushes the gun sprite back by its kickback; shells and melee swings use it too.
                curGun.Origin           += curGun.Kickback;
                BaseGame.SoundManager.PlaySound(curGun.Name);
                canShoot                = false;
                shootTimer              = curGun.TimeBetweenShots;
            }


            // Do collisions with cars
            var carList     = PlayingState.LevelManager.CurrentLevel.LevelWorld.Find( "cars" ) as GameObjectList;
            if (carList != null) {
                foreach( var item in carList.List ) {
                    var car     = item as Car;
                    // Only a car moving faster than 0.1 knocks the player down. Once RunOver is
                    // set this block stops running, so each knockdown costs 5 health once.
                    if (CollidesWith(car) && car.Velocity.Length() > 0.1f) {
                        this.SetAnimation("idle");
                        this.rotation               = MathHelper.PiOver2;
                        // Rotating a quarter turn about the cell centre lays the sprite down in
                        // place; the stand-up code later sets origin back to zero.
                        this.origin                 = new Vector2(sprite.CellWidth, sprite.CellHeight)/2f;
                        this.state                  = PlayerState.RunOver;
                        this.velocity               = car.Velocity*0.3f;
                        this.health                 -= 5;
                    }
                }
            }
            
        }
        else {
            if (state == PlayerState.RunOver) {
                // The slide loses 9% of its speed per frame.
                velocity                 *= 0.91f;
                runOverTimer             += gameTime.ElapsedGameTime.TotalSeconds;

                if (runOverTimer > 2) {
                    state                = PlayerState.Walking;
                    rotation             = 0;
                    origin               = Vector2.Zero;
                    runOverTimer         = 0;
                }
            }
        }

        //Pickups
        var itemList            = PlayingState.LevelManager.CurrentLevel.LevelWorld.Find( "collectibles" ) as GameObjectList;
        // After a pickup is removed the loop breaks at once, so it never goes on over the changed
        // list, and at most one item is taken per frame.
        foreach (SpriteGameObject item in itemList.List) {
            if (CollidesWith(item)) {
                if (item is AmmoBox) {
                    var ammoBox             = item as AmmoBox;
                    // The box's GunType must be a key in weaponList, or the indexer throws.
                    var gun                 = weaponList[ammoBox.GunType];
                    SwitchToGun(ammoBox.GunType);
                    gun.Ammo                += ammoBox.AmmoAmount;
                    itemList.List.Remove(ammoBox);
                    break;
                }
                if (item is HealthPack) {
                    var healthPack          = item as HealthPack;
                    health                  += healthPack.HealAmount;
                    itemList.List.Remove(healthPack);
                    break;
                }
            }
        }


        // Do bullet collisions
        for (int i = 0; i < enemyBulletList.List.Count; i++) {
            if (enemyBulletList.List[i] is Bullet) {
                var bullet                      = enemyBulletList.List[i] as Bullet;
                var rect                        = new Rectangle((int)position.X, (int)position.Y, sprite.CellWidth, sprite.CellHeight);
                // A bullet hits only if its whole rectangle lies inside the player's full sprite
                // cell and it is marked DestroyOnHit; the hit pushes the player along the bullet's
                // direction.
                if ( rect.Contains(bullet.CollisionRect) && bullet.DestroyOnHit ) {
                    hitTimer                    = 4;
                    health                      -= bullet.Damage;
                    velocity                    = bullet.DirectionVector;
                    BaseGame.SoundManager.PlaySound("hit");
                    bullet.Destroy();
                }
            }
            else if (enemyBulletList.List[i] is Explosion) {
                var expl                        = enemyBulletList.List[i] as Explosion;
                // Explosions are not removed here, so one that overlaps the player deals its
                // damage on every frame of overlap.
                if (CollidesWith( expl )) {
                    BaseGame.SoundManager.PlaySound("hit");
                    hitTimer                    = 4;
                    health                      -= expl.Damage;
                }
            }
        }
        
        // Below 1 health the last save is reloaded.
        if (health < 1) {
            LoadPlayer();
        }

        if (hitTimer > 0) {
            BaseGame.Camera.ShakeScreen( 0.02, 4 );
            SetAnimation("hit");
            hitTimer--;
        }

        // Recoil joins velocity after the hit push, so both pass through the tile check below.
        if (playerKickbackVelocity.Length() < 0.1f)      playerKickbackVelocity = Vector2.Zero;
        velocity                                        += playerKickbackVelocity;
        playerKickbackVelocity                          *= 0.91f;

        // Probes the World-layer tile two frames ahead at the mask centre. With velocity (2,0) and
        // mask centre (7,14), it checks position + (11,14). An unwalkable tile there cancels all
        // of this frame's movement.
        var tile    = PlayingState.LevelManager.CurrentLevel.TileOnPixelPosition(position + velocity*2 + new Vector2(maskRect.Center.X,maskRect.Center.Y), "World");
        if (tile != null    &&  !tile.Walkable) {
            velocity     = Vector2.Zero;
        }

        if (!canShoot) {
            shootTimer      -= gameTime.ElapsedGameTime.TotalSeconds;
            if (shootTimer < 0) {
                canShoot    = true;
            }
        }

        int scroll      = BaseGame.InputManager.MouseScroll();
        // Only the sign of the scroll is used, so one scroll reading moves one weapon slot however
        // far the wheel turned.
        if (scroll != 0) ChangeGun( System.Math.Sign( scroll ) );
        if (BaseGame.InputManager.KeyPressed(Keys.Q)) ChangeGun(-1);
        if (BaseGame.InputManager.KeyPressed(Keys.E)) ChangeGun(1);

        // Runs every frame, so an emptied gun is swapped at once for an earlier one that still has
        // ammo.
        if (curGun.Ammo <= 0) ChangeGun(-1);

        // Move camera
        var newCamPos               = (position+middle)*0.8f + (cross.Position + BaseGame.Camera.Position)*0.2f;
        // Each axis is clamped so the view never shows past the level edge.
        int camX                    = (int)MathHelper.Clamp( newCamPos.X - BaseGame.Camera.CameraView.Width/BaseGame.Camera.Zoom/2, 0, PlayingState.LevelManager.CurrentLevel.TotalWidth - BaseGame.Screen.X / BaseGame.Camera.Zoom ); 
        int camY                    = (int)MathHelper.Clamp( newCamPos.Y - BaseGame.Camera.CameraView.Height/BaseGame.Camera.Zoom/2, 0, PlayingState.LevelManager.CurrentLevel.TotalHeight - BaseGame.Screen.Y / BaseGame.Camera.Zoom  );
        // The camera moves a fifth of the remaining gap per frame: from 100 toward 200 it goes to
        // 120, then 136.
        BaseGame.Camera.X           += (camX - BaseGame.Camera.X)/5;
        BaseGame.Camera.Y           += (camY - BaseGame.Camera.Y)/5;
        
        // Keeps the player inside the level, 16 pixels short of the right and bottom edges.
        position.X                  = MathHelper.Clamp(position.X, 0, PlayingState.LevelManager.CurrentLevel.TotalWidth-16);
        position.Y                  = MathHelper.Clamp(position.Y, 0, PlayingState.LevelManager.CurrentLevel.TotalHeight-16);
      
        bulletList.Update(gameTime);
        base.Update(gameTime);
        curGun.Update(gameTime);
    }

    public override void Draw( SpriteBatch spriteBatch, GameTime gameTime )
    {
        bulletList.Draw( spriteBatch, gameTime );
        base.Draw(spriteBatch, gameTime);
        // The gun is hidden while the player is knocked down.
        if (state == PlayerState.Walking) curGun.Draw(spriteBatch, gameTime);
    }

    public void SavePlayer()
    {
        PlayerSave save     = new PlayerSave();
        save.Health         = this.Health;
        save.Position       = this.Position;
        save.Level          = PlayingState.LevelManager.curLevelPath;
        SaveHelper.Save(save);
    }

    public void LoadPlayer()
    {
        PlayerSave data     = SaveHelper.Load<PlayerSave>();
        // Health restarts at 50 whatever the save holds; position is set before the saved level
        // reloads.
        Health              = 50;
        Position            = data.Position;
        PlayingState.LevelManager.ReloadLevel( data.Level );
    }

    /// <summary>
    /// Remainder that is never negative for positive y: mod(-1, 4) is (-1 % 4 + 4) % 4 = 3, where
    /// -1 % 4 alone gives -1.
    /// </summary>
    private int mod(int x, int y)
    {
        return (x % y + y) % y;
    }

    /// <summary>
    /// Steps through the sorted weapons in the direction of change, wrapping at both ends and
    /// skipping any whose ammo is exactly 0. With four weapons and the current one at index 0,
    /// change -1 tries index 3 first.
    /// </summary>
    public void ChangeGun(int change)
    {
        int index       = weaponList.IndexOfKey(curGun.Name) + change;
        index           = mod(index, weaponList.Count);
        while (weaponList.ElementAt(index).Value.Ammo == 0) {
            index           += change;
            index           = mod(index, weaponList.Count);
        }
        SwitchToGun(index);
    }

    public void SwitchToGun(string id)
    {
        // An unknown id keeps the current gun but still reapplies its parent and layer.
        if (weaponList.ContainsKey(id)) curGun     = weaponList[id];
        SetGunAttributes();
    }

    public void SwitchToGun(int index)
    {
        curGun = weaponList.ElementAt(index).Value;
        SetGunAttributes();
    }

    public void SetGunAttributes()
    {
        curGun.Parent   = this;
        // Puts the gun's layer 0.001 below the player's.
        curGun.Layer    = this.Layer - 0.001f;
    }

    public override void Reset()
    {
        health              = 50;
        base.Reset();
    }

    public PlayerState State
    {
        get { return state; }
    }

    public Weapon CurrentGun
    {
        get { return curGun; }
    }

    public GameObjectList BulletList
    {
        get { return bulletList; }
    }
    
    public float Health
    {
        get { return health; }
        set { health        = value; }
    }
}
