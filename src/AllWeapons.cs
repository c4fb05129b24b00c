/*
 * Builds the game's fixed weapon catalogue. Each weapon is a Weapon created from a sprite path,
 * given its stats by property assignment and stored in a SortedList under its Name. LoadWeapons
 * has no shared state: every call constructs twelve new Weapon objects and a new list, so callers
 * never share instances between calls. Any property a weapon leaves unset keeps whatever value the
 * Weapon constructor gives it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public class AllWeapons
{
    /// <summary>
    /// Returns every weapon keyed by name. The keys are the literal Name strings assigned below, so
    /// any lookup by name must use exactly those strings, such as "grenadelauncher" or "smg".
    /// </summary>
    public static SortedList<string, Weapon> LoadWeapons()
    {
        // A SortedList keeps its keys in sorted order, so enumerating the result yields the
        // weapons alphabetically (bazooka, flamethrower, grenadelauncher, knife, ...) rather than
        // in the order they are added here.
        SortedList<string, Weapon> output = new SortedList<string, Weapon>();

        // Sprite must already be loaded once the constructor returns, because the Origin
        // assignment a few lines down reads Sprite.CellHeight.
        Weapon pistol = new Weapon("Sprites/Guns/Pistol");
        pistol.Accuracy = 0.1f;
        pistol.BulletsPerShot = 1;
        pistol.Damage = 100;
        pistol.Ammo = 0;
        // The origin sits at half the sprite's cell height, which centres the gun vertically on
        // its pivot; for a cell height of 8 the origin would be (-1, 4).
        pistol.Origin = new Vector2(-1, pistol.Sprite.CellHeight / 2);
        pistol.ShakeIntensity = 4f;
        pistol.ShakeTime = 0.1;
        pistol.TimeBetweenShots = 0.3;
        // Name must be assigned before the Add call, because the list key is read from it.
        pistol.Name = "pistol";
        pistol.Kickback = new Vector2(8, 0);
        pistol.PlayerKickback = 0.25f;
        // SortedList.Add throws an ArgumentException on a duplicate key, so two weapons sharing a
        // Name would abort the whole load.
        output.Add(pistol.Name, pistol);

        Weapon machinegun = new Weapon("Sprites/Guns/Machinegun");
        machinegun.Accuracy = 0.18f;
        machinegun.Ammo = 0;
        machinegun.Damage = 40;
        machinegun.BulletsPerShot = 1;
        machinegun.Origin = new Vector2(3, machinegun.Sprite.CellHeight / 2);
        machinegun.ShakeIntensity = 4f;
        machinegun.ShakeTime = 0.2;
        machinegun.TimeBetweenShots = 0.1;
        machinegun.Name = "machinegun";
        machinegun.Kickback = new Vector2(2, 0);
        machinegun.PlayerKickback = 0.1f;
        output.Add(machinegun.Name, machinegun);

        Weapon smg = new Weapon("Sprites/Guns/smg");
        smg.Accuracy = 0.35f;
        smg.Ammo = 0;
        smg.Damage = 50;
        smg.BulletsPerShot = 1;
        smg.Origin = new Vector2(1, smg.Sprite.CellHeight / 2);
        smg.ShakeIntensity = 3f;
        smg.ShakeTime = 0.3;
        smg.Name = "smg";
        smg.Kickback = new Vector2(1, 0);
        smg.TimeBetweenShots = 0.07;
        smg.PlayerKickback = 0.05f;
        output.Add(smg.Name, smg);

        Weapon laserrifle = new Weapon("Sprites/Guns/laserrifle");
        laserrifle.Accuracy = 0.05f;
        laserrifle.Ammo = 0;
        laserrifle.Damage = 200;
        laserrifle.BulletsPerShot = 1;
        laserrifle.Origin = new Vector2(3, laserrifle.Sprite.CellHeight / 2);
        laserrifle.ShakeIntensity = 5;
        laserrifle.ShakeTime = 0.1;
        laserrifle.Name = "laserrifle";
        // Only some weapons assign AmmoName; the pistol, machinegun and sniper keep the
        // constructor's value.
        laserrifle.AmmoName = "cells";
        laserrifle.Kickback = new Vector2(1, 0);
        laserrifle.BulletImage = "Sprites/Bullets/laserbullet@2";
        laserrifle.TimeBetweenShots = 0.4;
        // This second Kickback assignment replaces the one a few lines above, so the laser rifle
        // ends up with (3, 0).
        laserrifle.Kickback = new Vector2(3, 0);
        laserrifle.PlayerKickback = 0.04f;
        laserrifle.Sound = "SFX/Guns/laser";

        laserrifle.DropsShells = false;
        // TravelDistance is set only for the laser rifle, the sniper and the flamethrower; every
        // other weapon keeps the default.
        laserrifle.TravelDistance = 1000;
        output.Add(laserrifle.Name, laserrifle);

        Weapon sniper = new Weapon("Sprites/Guns/sniper");
        sniper.Accuracy = 0;
        sniper.Ammo = 0;
        sniper.Damage = 200;
        sniper.BulletsPerShot = 1;
        sniper.Origin = new Vector2(3, sniper.Sprite.CellHeight / 2);
        sniper.ShakeIntensity = 7;
        sniper.ShakeTime = 0.2;
        sniper.Name = "sniper";
        sniper.Kickback = new Vector2(4, 0);
        sniper.TimeBetweenShots = 1.5;
        sniper.PlayerKickback = 1;
        sniper.TravelDistance = 1000;
        output.Add(sniper.Name, sniper);

        Weapon bazooka = new Weapon("Sprites/Guns/bazooka");
        bazooka.Accuracy = 0.1f;
        bazooka.Ammo = 0;
        bazooka.Damage = 5;
        bazooka.BulletsPerShot = 1;
        // Unlike most weapons, the bazooka's origin is fixed at (4, 3) rather than derived from
        // its sprite height. The super bazooka does the same with (6, 3).
        bazooka.Origin = new Vector2(4, 3);
        bazooka.ShakeIntensity = 7;
        bazooka.ShakeTime = 0.2;
        bazooka.Name = "bazooka";
        bazooka.AmmoName = "rockets";
        bazooka.Kickback = new Vector2(4, 0);
        bazooka.TimeBetweenShots = 1.5;
        bazooka.PlayerKickback = 1;
        // The bazooka, super bazooka and grenade launcher are the only weapons with
        // ExplosiveBullets set; each pairs it with an ExplosiveDamage value and a low direct
        // Damage of 5.
        bazooka.ExplosiveBullets = true;
        bazooka.ExplosiveDamage = 40;
        bazooka.DropsShells = false;
        bazooka.BulletSpeed = 5;
        bazooka.BulletImage = "Sprites/Bullets/rocket@2";
        bazooka.PositionOffset = new Vector2(0, -4);
        bazooka.TravelDistanceVariation = 0.2f;
        output.Add(bazooka.Name, bazooka);

        Weapon superbazooka = new Weapon("Sprites/Guns/superbazooka");
        superbazooka.Accuracy = 0.4f;
        superbazooka.Ammo = 0;
        superbazooka.Damage = 5;
        // Five rockets per shot combined with an Accuracy of 0.4, against the bazooka's single
        // rocket at 0.1.
        superbazooka.BulletsPerShot = 5;
        superbazooka.Origin = new Vector2(6, 3);
        superbazooka.ShakeIntensity = 7;
        superbazooka.ShakeTime = 0.2;
        superbazooka.Name = "superbazooka";
        superbazooka.AmmoName = "rockets";
        superbazooka.Kickback = new Vector2(4, 0);
        superbazooka.TimeBetweenShots = 1.5;
        superbazooka.PlayerKickback = 0.25f;
        superbazooka.ExplosiveBullets = true;
        superbazooka.ExplosiveDamage = 20;
        superbazooka.DropsShells = false;
        superbazooka.BulletSpeed = 5;
        superbazooka.BulletImage = "Sprites/Bullets/rocket@2";
        superbazooka.PositionOffset = new Vector2(0, -3);
        superbazooka.TravelDistanceVariation = 0.2f;
        output.Add(superbazooka.Name, superbazooka);

        Weapon vuvuzela = new Weapon("Sprites/Guns/vuvuzela");
        vuvuzela.Accuracy = 5;
        vuvuzela.Ammo = 0;
        vuvuzela.Damage = 1;
        // The vuvuzela fires 30 projectiles of 1 damage each, and its Accuracy of 5 is far above
        // every other weapon's value.
        vuvuzela.BulletsPerShot = 30;
        vuvuzela.Origin = new Vector2(0, vuvuzela.Sprite.CellHeight / 2);
        vuvuzela.ShakeIntensity = 10;
        vuvuzela.ShakeTime = 1;
        vuvuzela.Name = "vuvuzela";
        vuvuzela.AmmoName = "blows";
        vuvuzela.Kickback = new Vector2(5, 0);
        vuvuzela.DropsShells = false;
        vuvuzela.BulletSpeed = 4;
        vuvuzela.TimeBetweenShots = 1;
        vuvuzela.PlayerKickback = 0;
        vuvuzela.BulletImage = "Sprites/Bullets/sound";
        vuvuzela.Sound = "SFX/Guns/vuvuzela";
        vuvuzela.PositionOffset = new Vector2(0, -5);
        output.Add(vuvuzela.Name, vuvuzela);

        Weapon grenadelauncher = new Weapon("Sprites/Guns/grenadelauncher");
        grenadelauncher.Accuracy = 0.1f;
        grenadelauncher.Ammo = 0;
        grenadelauncher.Damage = 5;
        grenadelauncher.BulletsPerShot = 1;
        grenadelauncher.Origin = new Vector2(3, grenadelauncher.Sprite.CellHeight / 2);
        grenadelauncher.ShakeIntensity = 7;
        grenadelauncher.ShakeTime = 0.2;
        grenadelauncher.AmmoName = "grenades";
        grenadelauncher.Name = "grenadelauncher";
        grenadelauncher.Kickback = new Vector2(4, 0);
        grenadelauncher.TimeBetweenShots = 1.5;
        grenadelauncher.PlayerKickback = 1;
        grenadelauncher.ExplosiveBullets = true;
        grenadelauncher.ExplosiveDamage = 50;
        grenadelauncher.DropsShells = false;
        grenadelauncher.BulletSpeed = 8;
        grenadelauncher.BulletSpeedMultiply = 0.94f;
        // The grenade launcher is the only weapon that sets DestroyBulletOnHit to false.
        grenadelauncher.DestroyBulletOnHit = false;
        grenadelauncher.BulletImage = "Sprites/Bullets/grenade@2";
        output.Add(grenadelauncher.Name, grenadelauncher);

        Weapon shotgun = new Weapon("Sprites/Guns/shotgun");
        shotgun.Accuracy = 0.3f;
        shotgun.BulletsPerShot = 6;
        shotgun.Damage = 50;
        shotgun.Origin = new Vector2(3, shotgun.Sprite.CellHeight / 2);
        shotgun.ShakeIntensity = 5;
        shotgun.ShakeTime = 0.3;
        shotgun.TimeBetweenShots = 0.5;
        shotgun.Name = "shotgun";
        shotgun.AmmoName = "shots";
        shotgun.PlayerKickback = 0.1f;
        shotgun.Ammo = 0;
        shotgun.Kickback = new Vector2(1, 0);
        shotgun.DropsShells = true;
        output.Add(shotgun.Name, shotgun);

        // The knife sets fewer properties than the others: Accuracy, BulletsPerShot and the shake
        // values keep the constructor's values, and it gains IsMelee and KickbackTime.
        Weapon knife = new Weapon("Sprites/Guns/Knife");
        knife.Name = "knife";
        knife.Origin = new Vector2(-1, knife.Sprite.CellHeight / 2);
        knife.IsMelee = true;
        // The knife's kickback has a negative x of -16, while every other weapon uses a positive
        // x.
        knife.Kickback = new Vector2(-16, 0);
        knife.KickbackTime = 0.2;
        knife.Sound = "SFX/Guns/knife";
        knife.TimeBetweenShots = 0.25;
        // The knife's Ammo is 1, while every other weapon starts at 0.
        knife.Ammo = 1;
        knife.Damage = 50;
        output.Add(knife.Name, knife);

        Weapon flamethrower = new Weapon("Sprites/Guns/flamethrower");
        flamethrower.Accuracy = 0.4f;
        flamethrower.BulletImage = "Sprites/Particles/flamethrower";
        flamethrower.BulletsPerShot = 5;
        flamethrower.Damage = 30;
        flamethrower.Ammo = 0;
        flamethrower.Origin = new Vector2(2, flamethrower.Sprite.CellHeight / 2);
        flamethrower.ShakeIntensity = 3;
        flamethrower.ShakeTime = 0.1;
        flamethrower.TimeBetweenShots = 0.1;
        flamethrower.Name = "flamethrower";
        flamethrower.AmmoName = "L fuel left";
        flamethrower.PlayerKickback = 0;
        flamethrower.Kickback = new Vector2(1, 0);
        // This repeats the Accuracy assignment above, so the flamethrower keeps 0.5 rather than
        // 0.4.
        flamethrower.Accuracy = 0.5f;
        flamethrower.TravelDistance = 64;
        flamethrower.TravelDistanceVariation = 0.4f;
        flamethrower.DropsShells = false;
        flamethrower.Sound = "SFX/Guns/fire";
        output.Add(flamethrower.Name, flamethrower);


        // The list always holds twelve entries, one for each Name added above.
        return output;
    }
}
