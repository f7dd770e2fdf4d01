/*
 * Gives each Animator parameter used by the scripts a fixed int id, so a call that sets a
 * parameter passes the id instead of hashing its name on every call. Each string must match its
 * parameter name in the Animator controller exactly, including case, or the id names no parameter
 * there.
 */
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Ids of the Animator parameters the scripts set, hashed once from their names.
    /// </summary>
    public static class AnimatorEvents
    {
        /// <summary>
        /// Static readonly fields are filled once, when the class is first used. Each id depends
        /// only on its string.
        /// </summary>
        public static readonly int AnimSceneFadeIn = Animator.StringToHash("SceneFadeIn");
        public static readonly int AnimSceneFadeOut = Animator.StringToHash("SceneFadeOut");
        public static readonly int AnimShow = Animator.StringToHash("Show");
        public static readonly int AnimHide = Animator.StringToHash("Hide");
        public static readonly int AnimSpeed = Animator.StringToHash("Speed");
        public static readonly int AnimGround = Animator.StringToHash("Ground");
        public static readonly int AnimJump = Animator.StringToHash("Jump");
        public static readonly int AnimDead = Animator.StringToHash("Dead");
        public static readonly int AnimRespawn = Animator.StringToHash("Respawn");
        public static readonly int AnimPistol = Animator.StringToHash("Pistol");
        public static readonly int AnimShotgun = Animator.StringToHash("Shotgun");
        public static readonly int AnimSmg = Animator.StringToHash("Smg");
        public static readonly int AnimLmg = Animator.StringToHash("Lmg");
        public static readonly int AnimSniper = Animator.StringToHash("Sniper");
    }
}
