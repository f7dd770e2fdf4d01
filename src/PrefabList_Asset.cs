using UnityEngine;
namespace TelneMex.BattleMedal
{
    /// <summary>
    /// ScriptableObject asset that keeps references to shared prefabs for sound, the player,
    /// opponent and bot characters, loot and a character card UI element, so they can be set up in
    /// one asset.
    /// </summary>
    public class PrefabList_Asset : ScriptableObject
    {
        #region " << Enum >> "
        #endregion

        #region " << Type Declarations >> "
        #endregion

        #region " << Constants >> "
        #endregion

        #region " << Static Fields >> "
        #endregion

        #region " << Fields >> "
        #endregion

        #region " << Serialized Fields >> "
        /// <summary>
        /// The Header attributes only label groups of fields in the inspector and do not change the
        /// stored data.
        /// </summary>
        [Header("Sound")]
        public GameObject Sound_Prefab;
        [Header("Player | Opponent | Bot")]
        public GameObject Player_Prefab;
        public GameObject Opponent_Prefab;
        public GameObject Bot_Prefab;
        [Header(" Loot Prefabs")]
        public GameObject Coin_Prefab;
        public GameObject SoldierTag_Prefab;
        [Header("Ui Prefabs")]
        public GameObject CharacterCard_UiPrefab;

        #endregion

    }
}
