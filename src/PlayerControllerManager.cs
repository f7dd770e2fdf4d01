/*
 * Turns player input into manager events and keeps the in-game HUD matched to the player. After
 * GameSceneManager publishes InitPlayerUi, it picks the mobile layout on Android and iOS or the PC
 * layout elsewhere and wires the mobile buttons. PlayerManager events then show or hide the HUD
 * and update the ammo text. While the HUD is active, Update reads the fire button or the keyboard
 * and mouse and publishes fire, jump, reload, weapon change, grenade and ability events, the last
 * two carrying how long the button was held. On a scene change it unsubscribes and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TelneMex.BattleMedal.Utilities;

namespace TelneMex.BattleMedal
{
    public class PlayerControllerManager : ManagerActorFramework.Manager<PlayerControllerManager>
    {

        #region FIELDS

        /// <summary>
        /// Set from PlayerUiStatus; while false, Update ignores all input.
        /// </summary>
        private bool _isUiActive;

        // PC components
        [Header("PC Ui")]
        public GameObject PcUi_Obj;
        public Animator PcUi_Anim;
        public Text Ammo_Txt;

        // MOBILE components
        [Header("# Mobile Ui #")]
        public GameObject MobileUi_Obj;
        public Animator MobileUi_Anim;

        [Header("Mobile | Joystick")]
        public GameObject JoystickPanel;
        public UiJoystick Joystick;

        [Header("Mobile | Player Buttons")]
        public GameObject ButtonsPanel;

        [Space(10)]
        public Button JumpBtn;
        public Button FireBtn;
        public Button ReloadBtn;
        public Button GrenadeBtn;

        [Header("Mobile | Special Buttons")]
        public Button WeaponChangeBtn;
        public Button AbilityBtn;

        #endregion

        #region UNITY METHODS

        public bool IsRequiredJoystick
        {
            get;
            private set;
        }

        private void Start()
        {
            //After change the scene, it will destroy
            PcUi_Obj.SetActive(false);
            MobileUi_Obj.SetActive(false);
            JoystickPanel.SetActive(false);

            Listen(true);
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Both branches pass the same handler methods, so the subscribe and unsubscribe lists must
        /// stay matched for the handlers to be removed.
        /// </summary>
        private void Listen(bool status)
        {
            if(status)
            {
                Singleton<GameSceneManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.InitPlayerUi, InitPlayerUi);
                Singleton<PlayerManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.PlayerUiStatus, PlayerUiStatus);
                Singleton<PlayerManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.UpdateUi_AmmoInfo, UpdateUi_AmmoInfo);
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                Singleton<GameSceneManager>.Instance.Unsubscribe(ManagerActorFramework.ManagerEvents.InitPlayerUi, InitPlayerUi);
                Singleton<PlayerManager>.Instance.Unsubscribe(ManagerActorFramework.ManagerEvents.PlayerUiStatus, PlayerUiStatus);
                Singleton<PlayerManager>.Instance.Unsubscribe(ManagerActorFramework.ManagerEvents.UpdateUi_AmmoInfo, UpdateUi_AmmoInfo);
                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        private void ChangedActiveScene(Scene current, Scene next)
        {
            // Handlers are removed from the other singletons and from the static
            // activeSceneChanged event before the manager is destroyed.
            Listen(false); //to unsubscribe events
            DestroyManager();
        }

        public void InitPlayerUi(object[] args)
        {
            // Only Android and iPhone count as mobile; every other platform, the editor included,
            // gets the PC layout.
            IsRequiredJoystick = (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) ? true : false;
            PcUi_Obj.SetActive(!IsRequiredJoystick);
            MobileUi_Obj.SetActive(IsRequiredJoystick);

            if (IsRequiredJoystick)
            {
                // Helpers are fetched only in the mobile branch, and Update reads _fireBtnHelper
                // only when IsRequiredJoystick is true. Fire is polled each frame through Pressed,
                // jump, grenade and ability use press and release callbacks, and reload and weapon
                // change use click listeners.
                _fireBtnHelper = FireBtn.GetComponent<ButtonHelper>();
                _jumpBtnHelper = JumpBtn.GetComponent<ButtonHelper>();
                _grenadeBtnHelper = GrenadeBtn.GetComponent<ButtonHelper>();
                _abilityBtnHelper = AbilityBtn.GetComponent<ButtonHelper>();

                _jumpBtnHelper.OnDown = Jump;
                _grenadeBtnHelper.OnDown = Grenade_OnDown;
                _grenadeBtnHelper.OnUp = Grenade_OnUp;

                _abilityBtnHelper.OnDown = Ability_OnDown;
                _abilityBtnHelper.OnUp = Ability_OnUp;

                // AddListener appends, so each further InitPlayerUi call adds another listener,
                // and one click then publishes once per call.
                ReloadBtn.onClick.AddListener(Reload);
                WeaponChangeBtn.onClick.AddListener(Change);
            }
        }

        public void PlayerUiStatus(object[] args)
        {
            bool p_state = (bool)args[0];

            // Both animators get a trigger on every call; the one that does not match the platform
            // always gets AnimHide.
            PcUi_Anim.SetTrigger((p_state && !IsRequiredJoystick) ? AnimatorEvents.AnimShow : AnimatorEvents.AnimHide);
            MobileUi_Anim.SetTrigger((p_state && IsRequiredJoystick) ? AnimatorEvents.AnimShow : AnimatorEvents.AnimHide);

            // The joystick panel is toggled directly rather than animated.
            JoystickPanel.SetActive(p_state && IsRequiredJoystick);

            _isUiActive = p_state;
        }

        private void UpdateUi_AmmoInfo(object[] args)
        {
            int currentAmmo = (int)args[0];
            int reserveAmmo = (int)args[1];
            // Current and reserve ammo of 12 and 60 show as "12 / 60".
            Ammo_Txt.text = currentAmmo + " / " + reserveAmmo;
        }

        private ButtonHelper _fireBtnHelper;
        private ButtonHelper _jumpBtnHelper;
        private ButtonHelper _grenadeBtnHelper;
        private ButtonHelper _abilityBtnHelper;

        /// <summary>
        /// Holds the press timestamp from Time.time, and after a release the same field is reused
        /// for the measured duration.
        /// </summary>
        private float grenadePressTime = 0.0f;
        private bool isHoldGrenade = false;

        private float abilityPressTime = 0.0f;
        private bool isHoldAbility = false;

        /// <summary>
        /// Hold limit in seconds: a grenade or ability held this long is published automatically
        /// with exactly this value.
        /// </summary>
        private float maxPressTime = 0.3f;

        // Check Inputs
        private void Update()
        {
            if (!_isUiActive)
            {
                return;
            }

            // On mobile only the fire button is read here, and the early return skips the
            // hold-time check below, so mobile grenade and ability events are sent only on
            // release.
            if (IsRequiredJoystick)
            {
                if (_fireBtnHelper.Pressed)
                {
                    Fire();
                }

                return;
            }
            else
            {
                // Fire
                if (Input.GetMouseButton(0))
                {
                    // Holding the mouse button publishes _Fire on every frame.
                    Fire();
                }

                // Jump
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    Jump();
                }

                // Reload
                if (Input.GetKeyDown(KeyCode.R))
                {
                    Reload();
                }

                // Change
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    Change();
                }

                // Grenade
                if (Input.GetKeyDown(KeyCode.F))
                {
                    Grenade_OnDown();
                }

                if (Input.GetKeyUp(KeyCode.F))
                {
                    Grenade_OnUp();
                }

                // Ability
                if (Input.GetKeyDown(KeyCode.E))
                {
                    Ability_OnDown();
                }

                if (Input.GetKeyUp(KeyCode.E))
                {
                    Ability_OnUp();
                }
            }

            #region CHECK TIME PRESSED

            // With the key pressed at 10.0 s, the first frame where Time.time reaches 10.3
            // publishes the grenade with 0.3 and clears isHoldGrenade, so the later key-up returns
            // early without a second event.
            if (isHoldGrenade)
            {
                if (Time.time - grenadePressTime >= maxPressTime)
                {
                    Grenade(maxPressTime);
                }
            }

            if (isHoldAbility)
            {
                if (Time.time - abilityPressTime >= maxPressTime)
                {
                    Ability(maxPressTime);
                }
            }

            #endregion
        }

        // Press single buttons
        private void Fire()
        {
            Publish(ManagerActorFramework.ManagerEvents._Fire);
        }

        private void Jump()
        {
            Publish(ManagerActorFramework.ManagerEvents._Jump);
        }

        private void Reload()
        {
            Publish(ManagerActorFramework.ManagerEvents._Reload);
        }

        private void Change()
        {
            Publish(ManagerActorFramework.ManagerEvents._WeaponChange);
        }

        // Grenade & Ability Buttons
        private void Grenade_OnDown()
        {
            grenadePressTime = Time.time;
            isHoldGrenade = true;
        }

        private void Grenade_OnUp()
        {
            // Returns when the hold was already published through the time limit or no press was
            // recorded.
            if (!isHoldGrenade)
            {
                return;
            }

            //time pressed
            grenadePressTime = Time.time - grenadePressTime;

            Grenade(grenadePressTime);
        }

        /// <summary>
        /// Clearing the hold flag here serves both the release path and the time-limit path.
        /// </summary>
        private void Grenade(float timePressed)
        {
            //reset
            isHoldGrenade = false;

            Publish(ManagerActorFramework.ManagerEvents._Grenade, timePressed);
        }

        private void Ability_OnDown()
        {
            abilityPressTime = Time.time;
            isHoldAbility = true;
        }

        private void Ability_OnUp()
        {
            if (!isHoldAbility)
            {
                return;
            }

            //time pressed
            abilityPressTime = Time.time - abilityPressTime;

            Ability(abilityPressTime);
        }

        private void Ability(float timePressed)
        {
            isHoldAbility = false;
            Publish(ManagerActorFramework.ManagerEvents._Ability, timePressed);
        }

        #endregion
    }
}
