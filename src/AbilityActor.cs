/*
 * Pickup object for an ability. InitAbility records its type and id. When a collider tagged
 * "Player" touches it, the player's PlayerAbilityActor is asked to take the ability at this
 * object's position, and the pickup then destroys itself.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class AbilityActor : Actor<BattlePrefabsManager>
    {
        private AbilityType abilityType = AbilityType.Unkown;
        public string abilityId { get; private set; }
        private string ownerId;

        public void InitAbility(AbilityType abilityType, string abilityId, string ownerId)
        {
            this.abilityType = abilityType;
            this.abilityId = abilityId;
            this.ownerId = ownerId;
        }

        /// <summary>
        /// InitAbility must have run before any contact, or the request carries a null id and
        /// AbilityType.Unkown.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D obj)
        {
            if (obj.gameObject.tag == "Player")
            {
                PlayerAbilityActor playerAbilityActor = obj.gameObject.GetComponent<PlayerAbilityActor>();
                playerAbilityActor.RequestTakeAbility(this.abilityId, this.abilityType, transform.position);
                DestroyActor();
            }
            else if (obj.gameObject.tag == "Opponent")
            {
            }
        }
    }
}
