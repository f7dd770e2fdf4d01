/*
 * Holds an ability item's id, owner id, creation time and a DropAbilityData that starts empty.
 */
using System;

namespace TelneMex.BattleMedal
{
    public class AbilityItem
    {
        public string itemId { get; set; } //guid
        public string ownerId { get; set; }
        public DateTime createdTime { get; set; }
        public DropAbilityData dropAbilityData = new DropAbilityData();
    }
}
