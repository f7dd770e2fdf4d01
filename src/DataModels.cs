/*
 * Weapon definitions and runtime state. WeaponData extends Item with a type, a WeaponStatistic
 * block and spawn positions. WeaponInfo counts bullets and clips. CharacterWeapons keeps a data
 * and info pair for a primary and a secondary weapon, next to a flag named isPrimaryWeapon.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [Serializable]
    public class WeaponData : Item
    {
        public WeaponType WeaponType;

        public WeaponStatistic WeaponStatistic = new WeaponStatistic();

        public ObjPositions Positions  = new ObjPositions();
    }

    [Serializable]
    public class ObjPositions
    {
        /// <summary>
        /// These three PosData fields have no initializer, unlike the nested objects elsewhere, so
        /// they start null when ObjPositions is built with new.
        /// </summary>
        public PosData ArmL_SpawnPos ;
        public PosData Bullet_SpawnPos;
        public PosData Shell_SpawnPos;
    }

    public class WeaponInfo
    {
        public int BulletsLeft { get; set; }
        public int ClipsLeft { get; set; }
    }

    public  class CharacterWeapons
    {
        public bool isPrimaryWeapon { get; set; }
        public WeaponData primaryWeaponData = new WeaponData();
        public WeaponInfo primaryWeaponInfo = new WeaponInfo();
        public WeaponData secondaryWeaponData = new WeaponData();
        public WeaponInfo secondaryWeaponInfo = new WeaponInfo();
    }

    /// <summary>
    /// Uses public fields under [Serializable], which Unity's serializer can store, while
    /// WeaponInfo uses properties and has no such attribute.
    /// </summary>
    [Serializable]
    public class WeaponStatistic 
    {
        public float     Damage;
        public float     Speed;
        public float     RateOfFire;
        public float     Recoil;
        public float     Accuracy;
        public float     Weight;
        public float     ReloadTime;
        /// <summary>
        /// Down to zero. bullet distance.
        /// </summary>
        public float     BulletDistance;
        public float     BulletImpactForce;
        public float     KnockbackForce;
        public float     ScreenShakePower;
        public float     ShellAddForce;
        public float     ShellTorque;
        public int       BulletsPerClip;
        public int       NumberOfClips;
    }


}
