/*
 * Turns the local player's ability input into server requests and applies the server's replies.
 * Setup subscribes Ability to PlayerControllerManager's ability event. Ability checks that
 * dropping is allowed and an ability is left, builds a DropAbilityData and emits it. Only
 * ResponseDropAbility, after the server answers, lowers the count and spawns the item. Taking
 * works the same way: RequestTakeAbility emits, and ResponseTakeAbility turns the confirmed type
 * into a per-type event.
 */
using UnityEngine;
using ManagerActorFramework;
using ManagerActorFramework.Core;
using TelneMex.BattleMedal.SocketIO;
namespace TelneMex.BattleMedal
{
	public class PlayerAbilityActor : Actor<PlayerManager>
	{
        CharacterManager _characterManager;
		public bool canDrop { get; private set; }
		
		public void Setup(CharacterManager characterManager)
		{
            _characterManager = characterManager;
			Listen (true);
		}

		void Listen(bool status)
		{
			if (status)
			{
				PlayerControllerManager.Instance.Subscribe (ManagerEvents._Ability, Ability);
			}
			else
			{
				PlayerControllerManager.Instance.Unsubscribe (ManagerEvents._Ability, Ability);
			}
		}

        /// <summary>
        /// Set by PlayerActor together with movement and firing; false stops drops coming from the
        /// input event.
        /// </summary>
        public void CanDrop(bool status)
        {
            canDrop = status;
        }

		#region DROP ABILITY
        void Ability(params object[] args)
        {
            float sliderValue = (float)args[0];

            if (!canDrop)
                return;

            // A count of zero or less blocks the drop. The count is not lowered here but in
            // ResponseDropAbility.
            if (PlayerManager.Instance.playerData.abilityAmount < 1)
                return;
            
			// Slider values under 0.1 are raised to 0.1, then scaled by 2000 and clamped to
			// 300..500. For example, 0.05 gives 200 then 300, 0.2 gives 400, and 1 gives 2000 then
			// 500.
			sliderValue = sliderValue < .1f ? .1f : sliderValue;
			float throwForce = sliderValue * 2000;

            bool isMoving = PlayerManager.Instance.playerActor.PlayerControllerActor._isMoving;

            throwForce = Mathf.Clamp(throwForce, 300f, 500f);

			PosData playerPos = new PosData ();
			// The position sent is the actor's current world position converted to PosData.
			playerPos = playerPos.Transformation(transform.position);
			DropAbilityData dropAbilityData = new DropAbilityData ();
			dropAbilityData.abilityType = GetAbilityType (_characterManager.character);
			dropAbilityData.playerPos = playerPos;
			dropAbilityData.throwForce = throwForce;
            dropAbilityData.isFacingRight = _characterManager.isFacingRight;

            RequestDropAbility(dropAbilityData);
        }

		public void RequestDropAbility(DropAbilityData dropAbilityData)
		{
			Push (ManagerEvents.EmitDropAbility, dropAbilityData);
		}

		public void ResponseDropAbility(ExportDropAbilityData exportDropAbilityData)
		{
			Push (ManagerEvents.Decrease_AbilityAmount);
			_characterManager.CharacterAbilityActor.DropAbility (exportDropAbilityData);
		}
		#endregion

		#region TAKE ABILITY
		public void RequestTakeAbility(string abilityId, AbilityType abilityType, Vector2 pos)
		{
			PosData abilityPos = new PosData ();
			abilityPos = abilityPos.Transformation (pos);
			TakeAbilityData takeAbility = new TakeAbilityData ();
			takeAbility.abilityId = abilityId;
			takeAbility.abilityType = abilityType;
			takeAbility.abilityPos = abilityPos;

			Push (ManagerEvents.EmitTakeAbility, takeAbility);
		}

		public void ResponseTakeAbility(ExportTakeAbilityData exportTakeAbilityData)
		{
			// Unkown and any other type push nothing.
			switch (exportTakeAbilityData.abilityType)
			{
				case AbilityType.EnergyDrink:
					Push (ManagerEvents.TakeAbility_EnergyDrink);
					break;
				case AbilityType.MedkitBox:
					Push (ManagerEvents.TakeAbility_MedkitBox);
					break;
				case AbilityType.AmmoBox:
					Push (ManagerEvents.TakeAbility_AmmoBox);
					break;
				case AbilityType.Mine:
					Push (ManagerEvents.TakeAbility_Mine);
					break;
				case AbilityType.Unkown:
					break;
				default:
					break;
			}
		}
		#endregion
		AbilityType GetAbilityType(Character character)
		{
			// Scans a copy of the character list in order. The first asset whose character matches
			// decides the type, and Unkown is returned when none matches.
			Character_Asset[] characters = Singleton<AssetManager>.Instance.Characters.ToArray();
			foreach (Character_Asset item in characters)
			{
				if (item.CharacterData.CharacterInfo.Character == character)
				{
					return item.Ability.AbilityData.AbilityType;
				}
			}

			return AbilityType.Unkown;
		}
	}
}
