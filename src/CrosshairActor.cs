/*
 * Holds three crosshair textures (small, medium and large) set in the inspector; the class has no
 * behaviour of its own.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class CrosshairActor : Actor<BattleManager>
    {
        public Texture2D Crosshair_small;
        public Texture2D Crosshair_medium;
        public Texture2D Crosshair_large;
    }
}
