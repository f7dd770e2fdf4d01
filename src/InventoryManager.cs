/*
 * Answers every manager event pulled to it by returning true, including
 * Inventory_WeaponItem_Clicked, without acting on any of them.
 */
using UnityEngine;
using UnityEngine.UI;
using TelneMex.BattleMedal.Utilities;

namespace TelneMex.BattleMedal
{
    public class InventoryManager : ManagerActorFramework.Manager<InventoryManager>
    {
            public override bool OnPull(ManagerActorFramework.ManagerEvents managerEvent, object[] arguments)
            {
                if (managerEvent == ManagerActorFramework.ManagerEvents.Inventory_WeaponItem_Clicked)
                {

                }

                return true;
            }
    }
}
