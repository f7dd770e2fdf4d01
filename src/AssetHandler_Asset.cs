/*
 * Central asset catalogue for weapons, costumes, character parts and grenades, filled in the
 * Inspector. Weapons and costumes are kept as id-and-asset pairs in AllWeapons and AllCostumes,
 * while each weapon type has one category field. The getters fill a null list or category with a
 * new empty one, so for the known types callers get an object rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class AssetHandler_Asset : ScriptableObject
    {
        [Header("All Weapons")] public List<WeaponAsset> AllWeapons;

        [Header("Weapon Categories")] public WeaponCategory_Asset Pistol_Category;
        public WeaponCategory_Asset Shotgun_Category;
        public WeaponCategory_Asset Smg_Category;
        public WeaponCategory_Asset Lmg_Category;
        public WeaponCategory_Asset Sniper_Category;

        [Header("All Costumes")] public List<CostumeAsset> AllCostumes;

        [Header("Costume Parts")] public List<CostumeHead_Asset> Head_Costumes;
        public List<CostumeBody_Asset> Body_Costumes;
        public List<CostumeLeg_Asset> Leg_Costumes;
        public List<CostumeBackpack_Asset> Backpack_Costumes;

        [Header("Character Parts")] public List<CharacterEyes_Asset> Character_Eyes;
        public List<CharacterMouth_Asset> Character_Mouths;

        [Header("Grenades")] public Grenade_Asset GrenadeAsset;


        /// <summary>
        /// HideInInspector only hides these prefixes in the editor; as public fields they are still
        /// serialized.
        /// </summary>
        [HideInInspector] public string FirstChar_Weapon = "W";
        [HideInInspector] public string FirstChar_Costume = "C";


        /// <summary>
        /// Maps a WeaponType to its category field, first filling a null field with a new instance
        /// so that later calls return that same object. Types outside the five cases, such as
        /// Unkown, fall through and yield null.
        /// </summary>
        public WeaponCategory_Asset Get_WeaponCategory(WeaponType category)
        {
            switch (category)
            {
                case WeaponType.Pistol:
                    if (Pistol_Category == null)
                    {
                        Pistol_Category = new WeaponCategory_Asset();
                    }

                    return Pistol_Category;
                case WeaponType.Shotgun:
                    if (Shotgun_Category == null)
                    {
                        Shotgun_Category = new WeaponCategory_Asset();
                    }

                    return Shotgun_Category;
                case WeaponType.Smg:
                    if (Smg_Category == null)
                    {
                        Smg_Category = new WeaponCategory_Asset();
                    }

                    return Smg_Category;
                case WeaponType.Lmg:
                    if (Lmg_Category == null)
                    {
                        Lmg_Category = new WeaponCategory_Asset();
                    }

                    return Lmg_Category;
                case WeaponType.Sniper:
                    if (Sniper_Category == null)
                    {
                        Sniper_Category = new WeaponCategory_Asset();
                    }

                    return Sniper_Category;
            }

            return null;
        }

        /// <summary>
        /// Creates AllWeapons on first use, so the returned list is never null and edits to it
        /// change the stored field.
        /// </summary>
        public List<WeaponAsset> Get_WeaponList
        {
            get
            {
                if (AllWeapons == null)
                {
                    AllWeapons = new List<WeaponAsset>();
                }

                return AllWeapons;
            }
        }

        /// <summary>
        /// Appends to AllWeapons with no id comparison, so the same AssetId can be added twice.
        /// </summary>
        public void Add_Weapon(WeaponAsset weaponAsset)
        {
            AllWeapons.Add(weaponAsset);
        }

        public List<CostumeAsset> Get_CostumeList
        {
            get
            {
                if (AllCostumes == null)
                {
                    AllCostumes = new List<CostumeAsset>();
                }

                return AllCostumes;
            }
        }

        /// <summary>
        /// Behaves the same as Add_Weapon, but for AllCostumes.
        /// </summary>
        public void Add_Costume(CostumeAsset costumeAsset)
        {
            AllCostumes.Add(costumeAsset);
        }
    }


    /// <summary>
    /// Pairs a string id with its weapon asset inside AllWeapons.
    /// </summary>
    [System.Serializable]
    public class WeaponAsset
    {
        public string AssetId;
        public Weapon_Asset AssetObj;
    }

    [System.Serializable]
    public class CostumeAsset
    {
        public string AssetId;
        public CostumePiece AssetObj;
    }
}
