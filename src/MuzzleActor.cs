/*
 * Plays a muzzle-flash animation that matches the weapon type, then destroys its own game object
 * shortly after. Init must be called once after spawning: it falls back to the object's Animator
 * when none was assigned, fires the trigger for the type, and schedules destruction after a
 * per-type delay.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(SpriteRenderer))]
    public class MuzzleActor : MonoBehaviour
    {
        [Header("Required Components")]
        public Animator anim;

        private WeaponType muzzleType;
        /// <summary>
        /// The 1 second default applies to an unknown type, since the default case logs an error
        /// but still reaches Destruction.
        /// </summary>
        private float destroyTime = 1f;
        public void Init(WeaponType muzzleType)
        {
            if (anim == null)
            {
                Debug.Log("Animator is not assigned!");
                anim = GetComponent<Animator>();
            }
            this.muzzleType = muzzleType;
            Setup();
        }
        private void Setup()
        {
            switch (muzzleType)
            {
                case WeaponType.Pistol:
                    {
                        anim.SetTrigger(AnimatorEvents.AnimPistol);
                        // Pistol and sniper flashes last 0.085 seconds; shotgun, SMG and LMG
                        // flashes last 0.125.
                        destroyTime = .085f;
                        break;
                    }

                case WeaponType.Shotgun:
                    {
                        anim.SetTrigger(AnimatorEvents.AnimShotgun);
                        destroyTime = .125f;
                        break;
                    }

                case WeaponType.Smg:
                    {
                        anim.SetTrigger(AnimatorEvents.AnimSmg);
                        destroyTime = .125f;
                        break;
                    }

                case WeaponType.Lmg:
                    {
                        anim.SetTrigger(AnimatorEvents.AnimLmg);
                        destroyTime = .125f;
                        break;
                    }

                case WeaponType.Sniper:
                    {
                        anim.SetTrigger(AnimatorEvents.AnimSniper);
                        destroyTime = .085f;
                        break;
                    }

                default:
                    Debug.LogError("muzzleType is unkown!");
                    break;
            }
            Destruction();
        }
        /// <summary>
        /// Destroy with a delay removes the whole object after destroyTime seconds of game time.
        /// </summary>
        private void Destruction() => Destroy(gameObject, destroyTime);
    }
}
