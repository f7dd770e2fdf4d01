/*
 * Holds inspector-assigned asset references (item, prefab and sound lists, four cursor assets, and
 * character and rank lists) and provides lookups that turn a character enum or a string id into an
 * asset. Each lookup walks its list in order and returns the first match, or null when nothing
 * matches, so callers must check for null.
 */
using UnityEngine;

using System.Collections.Generic;

using ManagerActorFramework;


namespace TelneMex.BattleMedal
{
    public class AssetManager : Manager<AssetManager>
    {
        #region ASSET LIST

        [Header("#Item List#")]
        public AssetHandler_Asset ItemList;

        [Header("#Prefab List#")]
        public PrefabList_Asset PrefabList;

        [Header("#Sound List#")]
        public SoundList_Asset SoundList;

        #endregion

        #region CURSORS

        [Header("Cursors")]
        public Cursor_Asset Cursor_normal;
        public Cursor_Asset Cursor_clickable;
        public Cursor_Asset Cursor_nonclickable;
        public Cursor_Asset Cursor_crosshair;

        #endregion

        #region CHARACTERS

        [Header("Characters")]
        public List<Character_Asset> Characters = new List<Character_Asset>();

        #endregion

        #region RANKS

        [Header("Ranks")]
        public List<Rank_Asset> Ranks = new List<Rank_Asset>();

        #endregion

        #region GET

        /// <summary>
        /// Compares the enum nested at CharacterData.CharacterInfo.Character. If two entries share
        /// a character, the earlier one in Characters wins. Returns null for an empty list or no
        /// match.
        /// </summary>
        public Character_Asset Get_Character(Character character)
        {
            foreach (var item in Characters)
            {
                if (item.CharacterData.CharacterInfo.Character == character) return item;
            }
            return null;
        }

        //WEAPONS

        public Weapon_Asset Get_Weapon(string Id)
        {
            // Weapon entries are wrappers: the match is on the entry's AssetId and the wrapped
            // AssetObj is returned, not the entry itself. The == on strings is ordinal and
            // case-sensitive, so "Rifle" and "rifle" are different ids.
            foreach (var item in ItemList.AllWeapons)
            {
                if (item.AssetId == Id) return item.AssetObj;
            }
            return null;
        }

        //COSTUMES

        public CostumeHead_Asset Get_CostumeHead(string Id)
        {
            // The match is on the item's Data.Id and the list item itself is returned. Body, leg,
            // backpack, eyes and mouth lookups below follow the same pattern over their own lists.
            foreach (var item in ItemList.Head_Costumes)
            {
                if (item.Data.Id == Id) return item;
            }
            return null;
        }
        /// <summary>
        /// This searches only Body_Costumes, so an id that exists only in another costume list
        /// returns null here.
        /// </summary>
        public CostumeBody_Asset Get_CostumeBody(string Id)
        {
            foreach (var item in ItemList.Body_Costumes)
            {
                if (item.Data.Id == Id) return item;
            }
            return null;
        }
        public CostumeLeg_Asset Get_CostumeLeg(string Id)
        {
            foreach (var item in ItemList.Leg_Costumes)
            {
                if (item.Data.Id == Id) return item;
            }
            return null;
        }
        public CostumeBackpack_Asset Get_CostumeBackpack(string Id)
        {
            foreach (var item in ItemList.Backpack_Costumes)
            {
                if (item.Data.Id == Id) return item;
            }
            return null;
        }
        
        //FACE
        public CharacterEyes_Asset Get_CharacterEyes(string Id)
        {
            foreach (var item in ItemList.Character_Eyes)
            {
                if (item.Data.Id == Id) return item;
            }
            return null;
        }
        public CharacterMouth_Asset Get_CharacterMouth(string Id)
        {
            foreach (var item in ItemList.Character_Mouths)
            {
                if (item.Data.Id == Id) return item;
            }
            return null;
        }
        
        #endregion
    }
}
