/*
 * Coordinates one character object. RequireComponent guarantees its ten actor components exist,
 * and Setup caches them and configures name plate, facing, health, collision owner and costume
 * from a PlayerData. Dead and Respawn then move those actors between states. Facing is the sign of
 * CharacterBody's x scale. Dead and Respawn use the cached actor fields, so they need Setup to
 * have run first.
 */
using UnityEngine;

using ManagerActorFramework;
using TMPro;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(CharacterAnimActor))]
    [RequireComponent(typeof(CharacterHealthActor))]
    [RequireComponent(typeof(CharacterWeaponActor))]
    [RequireComponent(typeof(WeaponAngleActor))]
    [RequireComponent(typeof(HeadAngleActor))]
    [RequireComponent(typeof(CharacterCostumeActor))]
    [RequireComponent(typeof(CharacterSoundActor))]
    [RequireComponent(typeof(CharacterAbilityActor))]
    [RequireComponent(typeof(CharacterCollisionActor))]
    [RequireComponent(typeof(CharacterLootActor))]
    public class CharacterManager : Manager<CharacterManager>
    {
        [HideInInspector] public CharacterAnimActor CharacterAnimActor;
        [HideInInspector] public CharacterHealthActor CharacterHealthActor;
        [HideInInspector] public CharacterWeaponActor CharacterWeaponActor;
        [HideInInspector] public WeaponAngleActor WeaponAngleActor;
        [HideInInspector] public HeadAngleActor HeadAngleActor;
        [HideInInspector] public CharacterCostumeActor CharacterCostumeActor;
        [HideInInspector] public CharacterSoundActor CharacterSoundActor;
        [HideInInspector] public CharacterAbilityActor CharacterAbilityActor;
        [HideInInspector] public CharacterCollisionActor CharacterCollisionActor;
        [HideInInspector] public CharacterLootActor CharacterLootActor;

        [Header("# Name/Title #")]
        public TextMeshPro Name_Tmp;
        public TextMeshPro Title_Tmp;

        [Header("# Character Body #")]
        public Transform CharacterBody;

        public bool isFacingRight { get; private set; }
        /// <summary>
        /// Stays Character.Unkown until Setup or Respawn copies in the player's character.
        /// </summary>
        public Character character = Character.Unkown;

        #region INIT

        /// <summary>
        /// These GetComponent calls find the actors because the RequireComponent attributes add
        /// them. The method runs only from Setup, so the cached fields keep their references
        /// through death and respawn.
        /// </summary>
        void InitComponents()
        {
            CharacterAnimActor = GetComponent<CharacterAnimActor>();
            CharacterHealthActor = GetComponent<CharacterHealthActor>();
            CharacterWeaponActor = GetComponent<CharacterWeaponActor>();
            WeaponAngleActor = GetComponent<WeaponAngleActor>();
            HeadAngleActor = GetComponent<HeadAngleActor>();
            CharacterCostumeActor = GetComponent<CharacterCostumeActor>();
            CharacterSoundActor = GetComponent<CharacterSoundActor>();
            CharacterAbilityActor = GetComponent<CharacterAbilityActor>();
            CharacterCollisionActor = GetComponent<CharacterCollisionActor>();
            CharacterLootActor = GetComponent<CharacterLootActor>();
        }

        #endregion

        #region MANAGING

        public void Setup(PlayerData playerData)
        {
            InitComponents();

            // Setup passes true for isOurPlayer, so each call publishes CamChangeDirection.
            ForceFacingRight(true, true);

            InitNicknameAndTitle(playerData.nickname, playerData.currentTitle);

            character = playerData.character;

            // Health starts at 100, the same value Respawn restores.
            CharacterHealthActor.Setup(100);
            // The collision owner id comes from UserManager's userId, not from playerData.
            CharacterCollisionActor.Setup(UserManager.Instance.userId);

            CharacterCostumeActor.ChangeCostume(playerData.character);
        }

        /// <summary>
        /// Order: the death animation is triggered first, then health is forced to 0, then the
        /// collision and weapon actors are told.
        /// </summary>
        public void Dead()
        {
            CharacterAnimActor.SetTrigger(AnimatorEvents.AnimDead);

            CharacterHealthActor.UpdateHealth(0);

            CharacterCollisionActor.Dead();

            CharacterWeaponActor.Dead();
        }

        public void Respawn(PlayerData playerData)
        {
            // set initial state
            ForceFacingRight(true, true);
            character = playerData.character;
            CharacterAnimActor.SetTrigger(AnimatorEvents.AnimRespawn);
            CharacterHealthActor.UpdateHealth(100);
            CharacterCollisionActor.Respawn();

            CharacterCostumeActor.ChangeCostume(playerData.character);
        }

        void InitNicknameAndTitle(string nickname, string title)
        {
            // A null or empty nickname is shown as "???". The title is assigned as given, with no
            // fallback.
            if (string.IsNullOrEmpty(nickname)) nickname = "???";

            Name_Tmp.text = nickname;
            Title_Tmp.text = title;
        }

        public void ForceFacingRight(bool _isFacingRight, bool isOurPlayer)
        {
            isFacingRight = _isFacingRight;

            Vector3 theScale = CharacterBody.localScale;
            // x becomes exactly 1 or -1, replacing any other magnitude; y and z keep their values.
            theScale.x = isFacingRight ? 1 : -1;
            CharacterBody.localScale = theScale;

            if (isOurPlayer)
                Publish(ManagerEvents.CamChangeDirection, isFacingRight);
        }

        /// <summary>
        /// Toggles facing like ForceFacingRight but never publishes the camera event, and it needs
        /// only CharacterBody, not Setup.
        /// </summary>
        public void Flip()
        {
            isFacingRight = !isFacingRight;

            Vector3 theScale = CharacterBody.localScale;
            theScale.x = isFacingRight ? 1 : -1;
            CharacterBody.localScale = theScale;
        }

        #endregion
    }
}
