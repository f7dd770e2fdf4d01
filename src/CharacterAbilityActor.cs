using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Throws the abilities this character drops and removes the pickups it takes.
    /// </summary>
    public class CharacterAbilityActor : Actor<CharacterManager>
    {
        public CharacterAbilityActor()
        {

        }

        public void DropAbility(ExportDropAbilityData exportDropAbilityData)
        {
            foreach (Character_Asset character in Singleton<AssetManager>.Instance.Characters)
            {
                if (character.Ability.AbilityData.AbilityType == exportDropAbilityData.abilityItem.dropAbilityData.abilityType)
                {
                    Drop(character.Ability, exportDropAbilityData);
                    return;
                }
            }
        }

        /// <summary>
        /// Throws the ability's object from above the dropper, forwards and up on its facing side.
        /// </summary>
        void Drop(Ability_Asset abilityAsset, ExportDropAbilityData exportDropAbilityData)
        {
            AbilityItem abilityItem = exportDropAbilityData.abilityItem;
            GameObject abilityObj = Instantiate(abilityAsset.AbilityObj, (Vector2)transform.position + Vector2.up * 2f, Quaternion.identity);
            abilityObj.GetComponent<AbilityActor>().InitAbility(abilityAsset.AbilityData.AbilityType, abilityItem.itemId, abilityItem.ownerId);

            Vector2 direction = new Vector2(abilityItem.dropAbilityData.isFacingRight ? 1f : -1f, 1f);
            abilityObj.GetComponent<Rigidbody2D>().AddForce(direction * abilityItem.dropAbilityData.throwForce);
        }

        /// <summary>
        /// Removes the pickup with this id, which the server says this character took.
        /// </summary>
        public void Take(string abilityId)
        {
            foreach (AbilityActor abilityActor in FindObjectsOfType<AbilityActor>(false))
            {
                if (abilityActor.abilityId == abilityId)
                {
                    abilityActor.DestroyActor();
                }
            }
        }
    }
}
