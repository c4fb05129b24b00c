using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

/// <summary>
/// Which way the bullet sprite faces, taken from the angle of its direction.
/// </summary>
public enum MoveDirection : int { Left, Right }

// Een child van de AnimatedGO.
class Bullet : AnimatedGameObject
{
    // Heeft veel variabelen en properties.
    private float bulletSpeed;
    private float bulletSpeedMultiply;
    private float damage;
    private float travelDistance;
    private Vector2 directionVector;
    private bool isExplosive;
    private int levelWidth;
    private int levelHeight;
    /// <summary>
    /// The velocity is first set in Update and not in the constructor, so BulletSpeed can still be
    /// set after construction.
    /// </summary>
    private bool calculatedVelocity;
    private MoveDirection bulletDirection;
    private bool destroyOnHit;
    private float explosiveDamage;

    // Getters en setters voor de properties
    public MoveDirection bulletDir
    {
        get { return bulletDirection; }
        set { bulletDirection = value; }
    }

    // Deze method is wel degelijk interessant.
    public Bullet(Vector2 pos, Vector2 dirVector, string image = "Sprites/Bullets/bullet@2")
        : base(image, "", 0)
    {
        // Stel eerst de standaardwaardes in.
        damage = 1.0f;
        isExplosive = false;
        calculatedVelocity = false;
        DestroyOnHit = true;
        // A travel distance of -1 means there is no range limit.
        travelDistance = -1.0f;
        // Nu de reste :).
        levelHeight = PlayingState.LevelManager.CurrentLevel.TotalHeight;
        levelWidth = PlayingState.LevelManager.CurrentLevel.TotalWidth;
        position = pos;
        directionVector = dirVector;

        // Zet de animatie en afbeelding goed.
        LoadAnimation("shoot", image, 0.025, false, false);
        SetAnimation("shoot");

        // Om draaiingen van de kogel te regelen; arctangens doet dit.
        rotation = (float)System.Math.Atan2(dirVector.Y, dirVector.X);

        // Willen we dat bij de draaing de kogel draait om het midden.
        origin = new Vector2(sprite.CellWidth / 2 - 3, sprite.CellHeight / 2);

        // Hier wordt de masker van het object ingesteld.
                //X, Y, W, H
        maskRect = new Rectangle(5, 3, 10, 5);

        // Angles in the left half-plane, including exactly pi, face left. For example, direction
        // (-1, 0) gives Atan2 = pi.
        bool facesLeft = (rotation < -Math.PI / 2 && rotation > -Math.PI) ||
            (rotation > Math.PI / 2 && rotation < Math.PI) ||
            (Math.Abs(rotation - Math.PI) < 0.0001);

        // Zet de kogel aan de goede kant.
        if (facesLeft)
            bulletDir = MoveDirection.Left;
        else
            bulletDir = MoveDirection.Right;
    }

    public override void Update(GameTime gameTime)
    {
        // Als de snelheid nog niet berekend is, reken hem uit.
        if (!calculatedVelocity)
        {
            calculatedVelocity = true;
            // Speed changes by the multiplier every frame and is capped at 20. A multiplier below
            // 1 makes the bullet slow down until the speed check below destroys it.
            velocity = directionVector * bulletSpeed;
        }

        // Verander zijn snelheid.
        bulletSpeed *= bulletSpeedMultiply;
        // With the multiplier unset it is 0, so speed and velocity drop to 0 and the bullet is
        // destroyed on its first Update.
        bulletSpeed = Math.Min(20, bulletSpeed);
        // While range-limited, each frame subtracts the distance moved, e.g. speed 10 with range
        // 100 lasts about ten frames.
        velocity = directionVector * bulletSpeed;

        // Meten we de laatste reistand?
        if (travelDistance != -1)
            travelDistance -= velocity.Length();


        // The tile is checked 1.5 steps ahead, so the bullet is removed before it enters a wall;
        // walls marked Shootable let it pass.
        Tile tile;

        // Haal de tile op waar de kogel naartoe gaat.
        tile = PlayingState.LevelManager.CurrentLevel.TileOnPixelPosition(position + velocity * 1.5f,
            "World");

        // Raakt de kogel een tile waar niet doorheen geschoten kan worden, destroy hem dan.
        if (tile != null && !tile.Walkable && !tile.Shootable)
        {
            Destroy();
        }

        // Kijk of de kogel zijn afstand heeft afgelegd. Zo ja, laat die kogel destroyen!
        else if (travelDistance < 0 && travelDistance != -1)
            Destroy();

        // En hier kijken we of de kogel buiten het level komt.
        else if (position.X > levelWidth || position.X < 0 || position.Y < 0 || position.Y > levelHeight)
            Destroy();

        // Is de kogel te langzaam geworden, destroy hem dan ook.
        else if (velocity.Length() < 1)
            Destroy();

        // Roep de parent (update) van onze class af.
        base.Update(gameTime);
    }

    // Deze class kan destroyed worden.
    public override void Destroy()
    {
        // Eerst de visible voor hem gewoon uit.
        visible = false;

        // En als de kogel dan een speciale is, zorg dan voor een explosie.
        if (isExplosive)
        {
            // Maak de explosie aan en voeg die toe aan de parent-lijst.
            Explosion explosion = new Explosion();
            // The explosion is added to the bullet's own parent list, which is also the list
            // Hittable scans for explosions.
            explosion.Position = this.position;
            explosion.Damage = this.ExplosiveDamage;
            (Parent as GameObjectList).Add(explosion);
        }
        // Haal de kogel daarna uit de parent-lijst.
        (Parent as GameObjectList).Remove(this);
    }

    
    // Properties voor de getters en setters voor deze class.
    public float BulletSpeed
    {
        get { return bulletSpeed; }
        set { bulletSpeed = value; }
    }

    public float BulletSpeedMultiply
    {
        get { return bulletSpeedMultiply; }
        set { bulletSpeedMultiply = value; }
    }

    public bool DestroyOnHit
    {
        get { return destroyOnHit; }
        set { destroyOnHit = value; }
    }

    // Mocht het geweer wel schade toebrengen door schieten dus :).
    public float Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    public float ExplosiveDamage
    {
        get { return explosiveDamage; }
        set { explosiveDamage = value; }
    }

    // Hoe ver de kogel nog mag reizen voordat hij verdwijnt.
    public float TravelDistance
    {
        get { return travelDistance; }
        set { travelDistance = value; }
    }

    // Bonusbesturing eventueel.
    public bool IsExplosive
    {
        get { return isExplosive; }
        set { isExplosive = value; }
    }

    // En de getter voor de directionVector, weer erg belangrijk.
    public Vector2 DirectionVector
    {
        get { return directionVector; }
    }
}
