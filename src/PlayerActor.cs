/*
 * Coordinates the local player's character and its controller, weapon and ability actors. Setup
 * caches the sibling components, subscribes the medkit handler, sets up CharacterManager and then
 * each actor with it, and enables input. Dead disables movement, firing and dropping, and Respawn
 * re-enables them after rebuilding the weapons. DeadMetro and DeadSewer report hazard deaths as
 * events.
 */
using UnityEngine;
using ManagerActorFramework;
using ManagerActorFramework.Core;
using TelneMex.BattleMedal.SocketIO;
namespace TelneMex.BattleMedal
{
	[RequireComponent(typeof(PlayerControllerActor))]
	[RequireComponent(typeof(PlayerWeaponActor))]
	[RequireComponent(typeof(PlayerAbilityActor))]
	[RequireComponent(typeof(CharacterManager))]
    public class PlayerActor : Actor<PlayerManager>
	{
		[HideInInspector]public PlayerControllerActor PlayerControllerActor;
		[HideInInspector]public PlayerWeaponActor PlayerWeaponActor;
		[HideInInspector]public PlayerAbilityActor PlayerAbilityActor;
		[HideInInspector]public CharacterManager CharacterManager;

		void InitComponents()
		{
			PlayerControllerActor = GetComponent<PlayerControllerActor> ();
			PlayerWeaponActor = GetComponent<PlayerWeaponActor> ();
			PlayerAbilityActor = GetComponent<PlayerAbilityActor> ();
			CharacterManager = GetComponent<CharacterManager> ();
		}
        public void Setup(PlayerData playerData)
		{
			InitComponents ();

			// Unsubscribing before subscribing keeps a single medkit handler when Setup runs more
			// than once, provided Unsubscribe removes the earlier one.
			Listen (false);
			Listen (true);

			// CharacterManager goes first because every actor below is handed it.
			CharacterManager.Setup (playerData);
			PlayerControllerActor.Setup (CharacterManager);
			PlayerWeaponActor.Setup (CharacterManager, playerData.isPrimaryWeapon, playerData.character);
			PlayerAbilityActor.Setup (CharacterManager);

			// Input is allowed only after all actors are set up.
			AuthorizeStatus (true);
        }

		void Listen(bool status)
		{
			if (status)
			{
				PlayerManager.Instance.Subscribe (ManagerEvents.TakeAbility_MedkitBox, TakeAbility_MedkitBox);
			}
			else
			{
				PlayerManager.Instance.Unsubscribe (ManagerEvents.TakeAbility_MedkitBox, TakeAbility_MedkitBox);
			}
		}
		void OnDestroy ()
		{
			Listen (false);
		}
		void TakeAbility_MedkitBox(params object[] args)
		{
			// The medkit passes a fixed value of 100 to the health actor.
			CharacterManager.CharacterHealthActor.UpdateHealth (100);
		}

		public void Damage(ExportGetDamageData exportGetDamageData)
		{
			// Health comes from the server's affected player data, and the damage amount is passed
			// alongside it.
			CharacterManager.CharacterHealthActor.UpdateHealth (exportGetDamageData.affectedPlayerData.health, exportGetDamageData.damage);
		}

		public void Dead()
		{
			CharacterManager.Dead ();
			AuthorizeStatus (false);
		}

		public void Respawn(PlayerData playerData)
		{
			CharacterManager.Respawn (playerData);
			// Weapon setup runs again so the respawned player's weapon choice and ammo follow the
			// new data.
			PlayerWeaponActor.Setup (CharacterManager, playerData.isPrimaryWeapon, playerData.character);
			AuthorizeStatus (true);
		}

		void AuthorizeStatus(bool status)
		{
			PlayerControllerActor.CanMove (status);
			PlayerWeaponActor.CanFire (status);
			PlayerAbilityActor.CanDrop (status);
		}

		#region DEAD BY
		public void DeadMetro(Vector2 pos)
		{
			PosData damagePos = new PosData ();
			damagePos = damagePos.Transformation (pos);
			HitDamageData hitDamageData = new HitDamageData ();
			// The report names the local user as opponentId, together with the hazard type and the
			// position converted to PosData.
			hitDamageData.opponentId = UserManager.Instance.userId;
			hitDamageData.getDamageMethods = GetDamageMethods.Metro;
			hitDamageData.damagePos = damagePos;

			Push (ManagerEvents.EmitDeadMetro, hitDamageData);
		}

		public void DeadSewer(Vector2 pos)
		{
			PosData damagePos = new PosData ();
			damagePos = damagePos.Transformation (pos);
			HitDamageData hitDamageData = new HitDamageData ();
			hitDamageData.opponentId = UserManager.Instance.userId;
			hitDamageData.getDamageMethods = GetDamageMethods.Sewer;
			hitDamageData.damagePos = damagePos;

			Push (ManagerEvents.EmitDeadSewer, hitDamageData);
		}
		#endregion

	}
}
