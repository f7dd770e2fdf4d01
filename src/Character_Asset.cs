/*
 * Designer-edited definition of a playable character: identity and stats, starting weapon ids,
 * costume ids and progress, plus its sprites, its ability asset and which weapon types it may use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class Character_Asset : ScriptableObject
    {
        [Header("Data")] public CharacterData CharacterData;

        [Header("Images")] public Sprite Icon_img;
        public Sprite Main_img;
        public Sprite SelectCharacter_img;

        [Header("Ability")] public Ability_Asset Ability;

        /// <summary>
        /// New assets start with Pistol and Unkown listed.
        /// </summary>
        [Header("Usable Weapons")] public List<WeaponType> UsableWeapons = new List<WeaponType>() {WeaponType.Pistol, WeaponType.Unkown};
    }

    [System.Serializable]
    public class CharacterData
    {
        [Header("Info")] public CharacterInfo CharacterInfo;

        /// <summary>
        /// These ids are resolved through AssetManager.Get_Weapon by CharacterCard_UiPrefab to show
        /// the two weapons.
        /// </summary>
        [Header("Weapon")] public string PrimaryWeaponId;
        public string SecondaryWeaponId;

        [Header("Costume")] public CostumeData CostumeData;

        [Header("Exp/Progress")] public int CharacterLevel;
        public float CharacterExp;
    }

    [System.Serializable]
    public class CharacterInfo
    {
        public Character Character;
        public string CharacterName;
        public string CharacterDesc;
        [Space(10)] public float Health;
        public float Speed;
    }
}
