/*
 * ScriptableObject asset that describes one grenade type through its icon sprite, grenade object,
 * explosion Effect_Asset and a nested GrenadeData block of numbers.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class Grenade_Asset : ScriptableObject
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
        [Header("Images")]
        public Sprite Icon_img;

        [Header("Obj")]
        public GameObject Grenade_Obj;

        [Header("Effect")]
        public Effect_Asset Explosion_effect;

       
        [Header("Data")]
        public GrenadeData GrenadeData = new GrenadeData();
        #endregion



    }

    /// <summary>
    /// Serializable lets Unity save these fields and show them nested inside the asset's inspector.
    /// </summary>
    [System.Serializable]
    public class GrenadeData
    {
        public float Damage;
        public float ImpactForce;
        public float ExplosionTime;
    }
}
