/*
 * ScriptableObject asset that stores a cursor texture, its cursor mode and a hotspot, so cursor
 * settings live in an asset instead of code.
 */
using UnityEngine;
namespace TelneMex.BattleMedal
{
    public class Cursor_Asset : ScriptableObject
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
        public Texture2D cursor;
        public CursorMode cursorMode;
        /// <summary>
        /// Defaults to zero, the texture's top-left corner, unless the asset sets it.
        /// </summary>
        public Vector2 hotSpot = Vector2.zero;
        #endregion



    }
}
