using BattleMedal.ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// The drop and take methods here take their inputs but change nothing.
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
            }
        }

        void Drop(Ability_Asset abilityAsset, ExportDropAbilityData exportDropAbilityData)
        {
        }

        void Take()
        {
        }
    }
}
