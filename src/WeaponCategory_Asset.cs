/*
 * ScriptableObject for one weapon category. It groups a WeaponType with its weapon assets, shared
 * bullet, muzzle and shell prefabs, five bullet-destroy effects and three audio assets. Header and
 * Space attributes only lay out the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class WeaponCategory_Asset : ScriptableObject
    {
        [Header ("Info")]
        public WeaponType Category;
        public string CategoryName ;
        public string CategoryDesc;

        [Header("Weapons in this category")]
        public List<Weapon_Asset> Weapons;

        [Header ("Bullet | Destroy Effects")]
        public GameObject Bullet_Obj;
        [Space(10)]
        public Effect_Asset BulletDestroy_HitDamage ;
        public Effect_Asset BulletDestroy_GetDamage ;
        public Effect_Asset BulletDestroy_HitPlatform ;
        public Effect_Asset BulletDestroy_HitWall ;
        public Effect_Asset BulletDestroy_HitGround ;

        [Header ("Muzzle")]
        public GameObject Muzzle_Obj ;

        [Header ("Shell")]
        public GameObject Shell_Obj;

       [Header ("Audio")]
       public Audio_Asset Shoot_Audio ;
       public Audio_Asset Reload_Audio ;
       public Audio_Asset Shell_Audio ;
    }
}
