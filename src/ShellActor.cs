/*
 * Spent casing that removes itself ten seconds after InitShell and plays one landing sound. On the
 * first collision with a shell, ground, platform or wall, it pushes a ShellSoundFx event carrying
 * its weapon type and position.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class ShellActor : Actor<BattlePrefabsManager>
    {
        public WeaponType shellType { get; set; }
        private bool soundPlayed;

        public void InitShell(WeaponType shellType)
        {
            this.shellType = shellType;
            soundPlayed = false;
            Destroy(this.gameObject, 10);
        }

        private void OnCollisionEnter2D(Collision2D obj)
        {
            // soundPlayed keeps later bounces silent.
            if (soundPlayed)
            {
                return;
            }

            if (obj.gameObject.tag == "Shell" || obj.gameObject.tag == "ground" || obj.gameObject.tag == "Platform" || obj.gameObject.tag == "Wall")
            {
                Push(ManagerEvents.ShellSoundFx, shellType, transform.position);
                soundPlayed = true;
            }
        }
    }
}
