/*
 * Asset that bundles WeaponData with sprites and a WeaponAudio set of three audio assets. Awake
 * does nothing.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class Weapon_Asset : ScriptableObject
    {
        [Header("Status ?")]
        public bool isActive;

        [Header("Data")]
        public WeaponData WeaponData;

        [Header ("Images")]
        public Sprite Main_img;
        public Sprite ShopLarge_img;
        public Sprite ShopSmall_img;

        [Header("Audio")]
        public WeaponAudio WeaponAudio;


        public void Setup (string Id)
        {
            // Creates WeaponData when it is missing, so Setup works on a fresh asset before
            // writing the Id that WeaponData inherits from Item.
            if (WeaponData == null)
                WeaponData = new WeaponData();

            WeaponData.Id = Id;

        }

        public void Awake ()
        {
                
        }
    }

    [System.Serializable]
    public class WeaponAudio 
    {
        public Audio_Asset Bullet_audio ;
        public Audio_Asset Reload_audio ;
        public Audio_Asset Shell_audio ; 
    }
}
