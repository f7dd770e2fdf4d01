/*
 * ScriptableObject types for costume and face parts. CostumePiece holds the slot, the item data
 * and the characters allowed to wear the piece, and each subclass adds the sprites for its slot.
 * CostumeData stores one id per slot for a character's outfit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [System.Serializable]
    public class CostumePiece : ScriptableObject
    {
        [Header("Part?")] public CostumePart Part;

        [Header("Data")] public Item Data;

        /// <summary>
        /// New pieces start with Character.Unkown as the only entry until edited.
        /// </summary>
        [Header("Which Characters?")] public List<Character> Wearable = new List<Character>() {Character.Unkown};

        /// <summary>
        /// Stamps the given id onto Data. When Data is null it first assigns a new WeaponData,
        /// which the field accepts as an Item.
        /// </summary>
        public void Setup(string Id)
        {
            if (this.Data == null)
            {
                Data = new WeaponData();
            }

            this.Data.Id = Id;
        }
    }

    [System.Serializable]
    public class CostumeHead_Asset : CostumePiece
    {
        [Header("Images")] public Sprite Head;
    }

    [System.Serializable]
    public class CostumeBody_Asset : CostumePiece
    {
        [Header("Images")] public Sprite Body;
        public Sprite ArmR;
        public Sprite ArmL;
        public Sprite Second_ArmL;
    }

    [System.Serializable]
    public class CostumeLeg_Asset : CostumePiece
    {
        [Header("Images")] public Sprite LegR;
        public Sprite LegL;
    }

    [System.Serializable]
    public class CostumeBackpack_Asset : CostumePiece
    {
        [Header("Images")] public Sprite Backpack;
    }

    [System.Serializable]
    public class CharacterEyes_Asset : CostumePiece
    {
        [Header("Images")] public Sprite Eyes_Normal;
        public Sprite Eyes_Dead;
    }

    public class CharacterMouth_Asset : CostumePiece
    {
        [Header("Images")] public Sprite Mouth01;
        public Sprite Mouth02;
        public Sprite Mouth03;
        public Sprite Mouth04;
        public Sprite Mouth05;
    }

    [System.Serializable]
    public class CostumeData
    {
        public string HeadId;
        public string BodyId;
        public string LegId;
        public string BackpackId;
        public string EyesId;
        public string MouthId;
    }
}
