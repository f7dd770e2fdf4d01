/*
 * Wires one remote opponent's character. Setup caches the sibling components and keeps the
 * opponent's id and PlayerData, and the damage, death and respawn calls keep that data in step
 * with server results. RequireComponent makes sure the three siblings exist for GetComponent to
 * find.
 */
using UnityEngine;
using ManagerActorFramework;
using ManagerActorFramework.Core;
using TelneMex.BattleMedal.SocketIO;

namespace TelneMex.BattleMedal
{
	[RequireComponent (typeof (OpponentControllerActor))]
	[RequireComponent (typeof (OpponentWeaponActor))]
	[RequireComponent (typeof (CharacterManager))]
    public class OpponentActor : Actor<OpponentsManager>
	{
		[HideInInspector]public OpponentControllerActor OpponentControllerActor;
		[HideInInspector]public OpponentWeaponActor OpponentWeaponActor;
		[HideInInspector]public CharacterManager CharacterManager;
		public string OpponentId { get; private set; }
		public PlayerData OpponentData { get; private set; }
		void InitComponents()
		{
			OpponentControllerActor = GetComponent<OpponentControllerActor> ();
			OpponentWeaponActor = GetComponent<OpponentWeaponActor> ();
			CharacterManager = GetComponent<CharacterManager> ();
		}

        /// <summary>
        /// Must run before Damage, Dead or Respawn, which use the cached components and data.
        /// CharacterManager is set up first because the collision, controller and weapon actors are
        /// handed it or read its sub-actors.
        /// </summary>
        public void Setup(string opponentId, PlayerData opponentData)
        {
			InitComponents ();

			OpponentId = opponentId;
			OpponentData = opponentData;

			CharacterManager.Setup (opponentData);
			CharacterManager.CharacterCollisionActor.Setup (opponentId);
			OpponentControllerActor.Setup (CharacterManager);
			OpponentWeaponActor.Setup (CharacterManager, opponentData.isPrimaryWeapon, opponentData.character);
        }	

		public void Damage(ExportGetDamageData exportGetDamageData)
		{
			// Only the health field changes here; the rest of OpponentData stays until Dead
			// replaces it whole.
			OpponentData.health = exportGetDamageData.affectedPlayerData.health;

			CharacterManager.CharacterHealthActor.UpdateHealth (exportGetDamageData.affectedPlayerData.health, exportGetDamageData.damage);
		}

		public void Dead(ExportGetDamageData exportGetDamageData)
		{
			OpponentData = exportGetDamageData.affectedPlayerData;
		}

		public void Respawn(PlayerData opponentData)
		{
			OpponentData = opponentData;

			// Weapons are rebuilt from the new data, which also refills both weapons' ammo
			// counters.
			OpponentWeaponActor.Setup (CharacterManager, opponentData.isPrimaryWeapon, opponentData.character);
		}
	}
}
