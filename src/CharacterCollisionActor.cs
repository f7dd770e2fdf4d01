/*
 * Switches a character's body between live and dead collision states. Setup puts the object on the
 * Characters layer with the normal physics material and gives each body part its owner id and
 * trigger collider. Dead moves it to the DeadCharacters layer with the dead material, and Respawn
 * restores the live layer and material.
 */
using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
	public class CharacterCollisionActor : Actor<CharacterManager>
	{
		[Header("# Body Collider #")]
		public CapsuleCollider2D capsuleCollider2d;
		
		[Header("# Body Parts #")]
		public BodyPartActor[] BodyPartActors;

        #region Physic Material

        [Header("Physics Material")] 
        public PhysicsMaterial2D Normal_PhysicsMaterial2D;
        public PhysicsMaterial2D Dead_PhysicsMaterial2D;

        #endregion

        #region Collider
		
        public void Setup(string ownerId)
        {
            //Collider
            gameObject.layer = LayerMask.NameToLayer("Characters");
            capsuleCollider2d.sharedMaterial = Normal_PhysicsMaterial2D;

            // Every body part gets its owner id and trigger collider.
            if (BodyPartActors.Length > 0)
            {
                // Setup must run before bullets can hit, because they read OwnerId from these
                // parts. A second run adds another collider to each part.
                foreach (BodyPartActor part in BodyPartActors)
                {
                    part.InitCollider(ownerId);
                }
            }
        }

        public void Dead()
        {
            gameObject.layer = LayerMask.NameToLayer("DeadCharacters");
            capsuleCollider2d.sharedMaterial = Dead_PhysicsMaterial2D;
        }

        public void Respawn()
        {
            gameObject.layer = LayerMask.NameToLayer("Characters");
            capsuleCollider2d.sharedMaterial = Normal_PhysicsMaterial2D;
        }
		
        #endregion
	}
}
