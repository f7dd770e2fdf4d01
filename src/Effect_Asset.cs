/*
 * ScriptableObject asset that pairs an effect GameObject with an Audio_Asset and a destroy time,
 * so one asset describes a whole effect.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class Effect_Asset : ScriptableObject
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
        public GameObject EffectObj;
        public Audio_Asset EffectAudio;
        /// <summary>
        /// Has no initializer, so it stays 0 unless a value is set on the asset.
        /// </summary>
        public float DestroyTime;
        #endregion



    }
}
