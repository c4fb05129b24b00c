/*
 * Weapon is a sprite that carries the firing settings other code reads (damage, ammo, bullet speed
 * and range, kickback, shake, explosives) and, on every Update, aims, flips and places itself
 * relative to its parent. The constructor fills in defaults, and the properties are plain
 * pass-through accessors. Update runs in a fixed order: load the sound, record the resting Origin
 * once, aim at the crosshair for a "player" parent, pick the flip from the angle, ease Origin back
 * toward rest, then either clamp the displacement (ranged) or set the swing state (melee), and
 * finally snap onto the holder.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrackTest
{
    public class Weapon : SpriteGameObject
    {
        /// <summary>
        /// Resting origin, recorded on the first Update. Any later shift of Origin is treated as
        /// kickback and pulled back toward this value.
        /// </summary>
        private Vector2 startOrigin;
        /// <summary>
        /// Makes the capture happen only once. Until the first Update runs, startOrigin is
        /// Vector2.Zero.
        /// </summary>
        private bool startOriginSet;

        string name;
        string sound;
        string bulletImage;
        int ammo;

        float accuracy;
        float damage;
        int bulletsPerShot;
        double timeBetweenShots;
        Vector2 positionOffset;
        bool explosiveBullets;
        float explosiveDamage;
        float bulletSpeed, npcBulletSlowdown;
        float bulletSpeedMultiply;
        string ammoName;
        float travelDistance, travelDistanceVariation;
        Vector2 kickback;
        double kickbackTime;
        float playerKickback;
        double shakeTime;
        float shakeIntensity;
        bool isMelee;
        bool isActive, hasHit;
        bool dropsShells;

        bool destroyBulletOnHit;

        bool gunFlipped;

        public Weapon(string filePath, string id = "", float layer = 0) : base(filePath, id, layer)
        {
            Name = "default";
            Sound = "SFX/Guns/Pistol";
            BulletImage = "Sprites/Bullets/bullet@2";
            AmmoName = "bullets";
            Ammo = 0;
            Accuracy = 0;
            TimeBetweenShots = 1;

            Damage = 1;
            BulletsPerShot = 1;
            TravelDistance = 240;
            TravelDistanceVariation = 0;
            BulletSpeed = 10;
            BulletSpeedMultiply = 1.05f;
            DestroyBulletOnHit = true;
            NPCBulletSlowdown = 0.2f;

            PositionOffset = Vector2.Zero;
            KickbackTime = 0.1;
            Kickback = new Vector2(8, 0);
            PlayerKickback = 0.25f;
            ShakeIntensity = 1;
            ShakeTime = 0.05;

            ExplosiveBullets = false;
            ExplosiveDamage = 50;

            BulletSpeed = 10;

            GunFlipped = false;

            IsMelee = false;
            DropsShells = true;
        }

        public override void Update(GameTime gameTime)
        {
            // The sound is keyed by Name, not by the Sound path. Two weapons with the same Name
            // therefore share whichever clip was loaded first.
            if (!BaseGame.SoundManager.SoundExists(Name))
                BaseGame.SoundManager.LoadSound(Name, Sound);

            if (!startOriginSet)
            {
                startOrigin = Origin;
                startOriginSet = true;
            }

            if (Parent != null)
            {
                if (Parent.ID == "player")
                {
                    // This path needs a "crosshair" object in the world. The camera position is
                    // added to the crosshair's position before the weapon's position is
                    // subtracted.
                    Crosshair crosshair = MyWorld.Find("crosshair") as Crosshair;
                    Vector2 difference = crosshair.Position + BaseGame.Camera.Position - Position;

                    // Atan2 returns an angle in (-π, π], where 0 points along +X.
                    Rotation = (float)Math.Atan2(difference.Y, difference.X);
                }
            }

            // Flipped means the weapon points into the left half. For example, 2.0 lies between
            // π/2 and π, so it flips. Exactly π, which Atan2 gives for a straight-left aim, is
            // caught by the tolerance check. Exactly ±π/2 and -π do not flip.
            GunFlipped = ((Rotation < -Math.PI / 2 && Rotation > -Math.PI)
                || (Rotation > Math.PI / 2 && Rotation < Math.PI))
                || Math.Abs(Rotation - Math.PI) < 0.0001;

            if (GunFlipped)
                Effect = SpriteEffects.FlipVertically;
            else
                Effect = SpriteEffects.None;

            // Each frame closes the fraction KickbackTime of the remaining gap, so the property
            // acts as a per-frame rate. With the default 0.1, a gap of 8 becomes 7.2, then 6.48. A
            // value of 1 snaps straight back.
            if (Origin != startOrigin)
                Origin += (startOrigin - Origin) * (float)KickbackTime;

            if (!IsMelee)
            {
                // For ranged weapons, a displacement longer than 5 is replaced by exactly (5, 0),
                // whatever its direction. The default kickback of (8, 0) is therefore cut to 5.
                if ((startOrigin - Origin).Length() > 5)
                    Origin = startOrigin + new Vector2(5, 0);
            }
            else
            {
                // A melee weapon counts as active while its origin is more than 1 away from rest.
                // With a gap of 8 and the default rate, that lasts about 20 frames, since 8·0.9^20
                // ≈ 0.97.
                if ((startOrigin - Origin).Length() > 1)
                    IsActive = true;
                else
                {
                    IsActive = false;
                    // Clearing HasHit here lets the next swing register a hit again.
                    HasHit = false;
                }
            }


            // A weapon held by an AnimatedGameObject is centred on the holder's sprite cell, plus
            // PositionOffset; one with no such holder stays where it is.
            AnimatedGameObject holder = Parent as AnimatedGameObject;
            if (holder != null)
            {
                Position = holder.Position + new Vector2(holder.Sprite.CellWidth / 2, holder.Sprite.CellHeight/2) + PositionOffset;
            }

            base.Update(gameTime);
        }


        /// <summary>
        /// Name is also the key under which Update loads the sound.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Asset path that Update loads under Name, and only if Name has no sound yet.
        /// </summary>
        public string Sound
        {
            get { return sound; }
            set { sound = value; }
        }

        public string BulletImage
        {
            get { return bulletImage; }
            set { bulletImage = value; }
        }

        public int Ammo
        {
            get { return ammo; }
            set { ammo = value; }
        }

        public float Accuracy
        {
            get { return accuracy; }
            set { accuracy = value; }
        }

        public float Damage
        {
            get { return damage; }
            set { damage = value; }
        }

        public int BulletsPerShot
        {
            get { return bulletsPerShot; }
            set { bulletsPerShot = value; }
        }

        public double TimeBetweenShots
        {
            get { return timeBetweenShots; }
            set { timeBetweenShots = value; }
        }

        public Vector2 PositionOffset
        {
            get { return positionOffset; }
            set { positionOffset = value; }
        }

        public bool ExplosiveBullets
        {
            get { return explosiveBullets; }
            set { explosiveBullets = value; }
        }

        public float ExplosiveDamage
        {
            get { return explosiveDamage; }
            set { explosiveDamage = value; }
        }

        public float BulletSpeed
        {
            get { return bulletSpeed; }
            set { bulletSpeed = value; }
        }

        public float NPCBulletSlowdown
        {
            get { return npcBulletSlowdown; }
            set { npcBulletSlowdown = value; }
        }

        public float BulletSpeedMultiply
        {
            get { return bulletSpeedMultiply; }
            set { bulletSpeedMultiply = value; }
        }

        public string AmmoName
        {
            get { return ammoName; }
            set { ammoName = value; }
        }

        public float TravelDistance
        {
            get { return travelDistance; }
            set { travelDistance = value; }
        }

        public float TravelDistanceVariation
        {
            get { return travelDistanceVariation; }
            set { travelDistanceVariation = value; }
        }

        public Vector2 Kickback
        {
            get { return kickback; }
            set { kickback = value; }
        }

        /// <summary>
        /// Update uses this as the fraction of the origin gap closed each frame, not as a duration.
        /// </summary>
        public double KickbackTime
        {
            get { return kickbackTime; }
            set { kickbackTime = value; }
        }

        public float PlayerKickback
        {
            get { return playerKickback; }
            set { playerKickback = value; }
        }

        public double ShakeTime
        {
            get { return shakeTime; }
            set { shakeTime = value; }
        }

        public float ShakeIntensity
        {
            get { return shakeIntensity; }
            set { shakeIntensity = value; }
        }

        /// <summary>
        /// Chooses the branch in Update: clamp the displacement when false, track the swing when
        /// true.
        /// </summary>
        public bool IsMelee
        {
            get { return isMelee; }
            set { isMelee = value; }
        }

        /// <summary>
        /// Recomputed only for melee weapons, once per Update.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool HasHit
        {
            get { return hasHit; }
            set { hasHit = value; }
        }

        public bool DropsShells
        {
            get { return dropsShells; }
            set { dropsShells = value; }
        }

        public bool DestroyBulletOnHit
        {
            get { return destroyBulletOnHit; }
            set { destroyBulletOnHit = value; }
        }

        /// <summary>
        /// Recomputed from Rotation on every Update, so a value set from outside lasts only until
        /// the next frame.
        /// </summary>
        public bool GunFlipped
        {
            get { return gunFlipped; }
            set { gunFlipped = value; }
        }
    }

}
