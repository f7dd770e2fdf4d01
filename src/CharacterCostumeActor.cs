/*
 * Dresses a character's sprite renderers from its costume. ChangeCostume looks the character up in
 * AssetManager and keeps its CostumeData. ShowCostume then fetches the head, body, leg, backpack,
 * eyes and mouth assets for each stored id and copies their sprites onto the matching renderers.
 */
using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterCostumeActor : Actor<CharacterManager>
    {

        #region Variables

        //Renderer
        [Header("# Costumes #")]
        public SpriteRenderer Head;
        public SpriteRenderer Body;
        public SpriteRenderer ArmR;
        public SpriteRenderer ArmL;
        public SpriteRenderer Second_ArmL;
        public SpriteRenderer LegR;
        public SpriteRenderer LegL;
        public SpriteRenderer Backpack;
        
        [Header("# Eyes #")]
        public SpriteRenderer Eyes_Normal;
        public SpriteRenderer Eyes_Dead;
        [Header("# Mouth #")]
        public SpriteRenderer Mouth01;
        public SpriteRenderer Mouth02;
        public SpriteRenderer Mouth03;
        public SpriteRenderer Mouth04;
        public SpriteRenderer Mouth05;

        /// <summary>
        /// Starts as an empty CostumeData and is replaced on every ChangeCostume.
        /// </summary>
        private CostumeData _costumeData= new CostumeData();

        #endregion

        public CharacterCostumeActor()
        {

        }
        
        public void ChangeCostume(Character character)
        {
            _costumeData = Singleton<AssetManager>.Instance.Get_Character(character).CharacterData.CostumeData;
            ShowCostume();
        }

        /// <summary>
        /// Each sprite comes from a fresh lookup by id, so the body asset is fetched four times and
        /// the mouth asset five. Every renderer field must be assigned, or its line throws.
        /// </summary>
        private void ShowCostume()
        {
            Head.sprite = Singleton<AssetManager>.Instance.Get_CostumeHead(_costumeData.HeadId).Head;
            Body.sprite  = Singleton<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).Body;
            ArmR.sprite = Singleton<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).ArmR;
            ArmL.sprite = Singleton<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).ArmL;
            Second_ArmL.sprite = Singleton<AssetManager>.Instance.Get_CostumeBody(_costumeData.BodyId).Second_ArmL;
            LegR.sprite = Singleton<AssetManager>.Instance.Get_CostumeLeg(_costumeData.LegId).LegR;
            LegL.sprite = Singleton<AssetManager>.Instance.Get_CostumeLeg(_costumeData.LegId).LegL;
            Backpack.sprite = Singleton<AssetManager>.Instance.Get_CostumeBackpack(_costumeData.BackpackId).Backpack;

            // This method changes sprites only; it does not change which eye or mouth renderer is
            // enabled.
            Eyes_Normal.sprite = Singleton<AssetManager>.Instance.Get_CharacterEyes(_costumeData.EyesId).Eyes_Normal;
            Eyes_Dead.sprite = Singleton<AssetManager>.Instance.Get_CharacterEyes(_costumeData.EyesId).Eyes_Dead;
            
            Mouth01.sprite = Singleton<AssetManager>.Instance.Get_CharacterMouth(_costumeData.MouthId).Mouth01;
            Mouth02.sprite = Singleton<AssetManager>.Instance.Get_CharacterMouth(_costumeData.MouthId).Mouth02;
            Mouth03.sprite = Singleton<AssetManager>.Instance.Get_CharacterMouth(_costumeData.MouthId).Mouth03;
            Mouth04.sprite = Singleton<AssetManager>.Instance.Get_CharacterMouth(_costumeData.MouthId).Mouth04;
            Mouth05.sprite = Singleton<AssetManager>.Instance.Get_CharacterMouth(_costumeData.MouthId).Mouth05;
        }
    }

}
