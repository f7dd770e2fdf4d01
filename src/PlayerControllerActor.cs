/*
 * Drives the local player's body each frame: sideways motion from an on-screen joystick or the
 * keyboard axis, jumps, extra gravity while rising and falling, landing effects, and head and
 * weapon aim. Setup must run first. It caches the Rigidbody2D and the input mode and binds the
 * jump, knockback and energy-drink events, and Update does nothing until it has run. FixedUpdate
 * applies gravity and movement. Update refreshes the grounded flag, the aim angles and the timed
 * speed changes, and pushes a ControllerData snapshot at a fixed interval. Knockback and the
 * energy drink change speed only through finalPlayerSpeed, which the movement code reads on each
 * physics step.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerControllerActor : Actor<PlayerManager>
    {
        /// <summary>
        /// End point of the grounded linecast that starts at the player's position, and the spot
        /// where the landing effect spawns and the landing sound is reported.
        /// </summary>
        public Transform GroundCheck;
        /// <summary>
        /// Prefab instantiated at GroundCheck on each landing after a fast fall.
        /// </summary>
        public GameObject GroundContact_Effect;

        #region Beyin Fırıması Flag

        /// <summary>
        /// Set in Update when the body drops faster than 10 units per second while not grounded.
        /// The next grounded Update clears it and plays the landing effect, so only fast falls
        /// produce one.
        /// </summary>
        private bool _isFalling;

        #endregion Beyin Fırıması Flag

        #region Reference Components

        private Rigidbody2D Rb;
        private UiJoystick _joystick;

        #endregion Reference Components

        #region Button Up/Down flags

        /// <summary>
        /// Chosen once in Setup from PlayerControllerManager. True selects the joystick branches of
        /// movement and aiming; false selects the keyboard axis and WASD aiming.
        /// </summary>
        private bool _isRequiredJoystick;

        #endregion Button Up/Down flags

        #region Major Flags

        private bool _isInit;

        #endregion Major Flags

        #region Movement-Jump

        public float playerSpeed = 10f;
        public float jumpForce = 20f;
        /// <summary>
        /// jumpMultiplier scales the extra gravity added while rising, and fallMultiplier the extra
        /// gravity added while falling; FixedUpdate applies both.
        /// </summary>
        public float jumpMultiplier = 3f;
        public float fallMultiplier = 2.5f;

        private bool _isDeadZone = true;
        public bool canMove { get; private set; }
        /// <summary>
        /// Set only by Update_Movement. With the joystick it latches on past the 0.8 threshold and
        /// stays on until the stick is released, so a smaller deflection afterwards keeps full
        /// speed. PlayerWeaponActor reads it for grenade force.
        /// </summary>
        public bool _isMoving { get; private set; }
        private bool _grounded; //Checks if player touching the ground
        /// <summary>
        /// Set by Jump and cleared by Update once _grounded is true, so a second jump is blocked
        /// until then.
        /// </summary>
        private bool _isJumped;
        private float _currentSpeed;

        #endregion Movement-Jump

        #region Decrease & Increase

        private float finalPlayerSpeed; //PlayerSpeed + Decrease/Increase
        /// <summary>
        /// Each modifier has an amount, a duration and an elapsed timer. While its amount is above
        /// zero, Update ticks its timer, and when the timer reaches the duration all three reset to
        /// zero.
        /// </summary>
        private float _decreasePlayerSpeed;
        private float _decreasePlayerSpeedTime;
        private float _decreasePlayerSpeedTimer;
        private float _increasePlayerSpeed;
        private float _increasePlayerSpeedTime;
        private float _increasePlayerSpeedTimer;

        #endregion Decrease & Increase

        #region Weapon And Head Angle

        /// <summary>
        /// Last aim angles, sent in ControllerData. With the joystick they keep their values while
        /// the stick is not touched.
        /// </summary>
        private float _currentHeadAngle;
        private float _currentWeaponAngle;

        #endregion Weapon And Head Angle

        #region Controller Data

        private float _timer;
        /// <summary>
        /// Time.time after which the next ControllerData snapshot is sent.
        /// </summary>
        private float _nextSendControllerData;
        private float _animMove;

        #endregion Controller Data

        private CharacterManager _characterManager;

        /// <summary>
        /// Called once per character. The handlers are bound once, however often it runs, and are
        /// unbound when this object is destroyed.
        /// </summary>
        public void Setup(CharacterManager characterManager)
        {
            _characterManager = characterManager;
            Rb = GetComponent<Rigidbody2D>();
            // The input mode is read only here, so the movement and aim branches keep this choice
            // until Setup runs again.
            _isRequiredJoystick = Singleton<PlayerControllerManager>.Instance.IsRequiredJoystick;
            if (_isRequiredJoystick)
            {
                _joystick = Singleton<PlayerControllerManager>.Instance.Joystick;
            }
            // On a first call both modifiers are zero, so this equals playerSpeed. On a repeat
            // call, any modifier still running stays in the sum.
            finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed + _increasePlayerSpeed;
            _isInit = true;
            Listen(false);
            Listen(true);
        }

        /// <summary>
        /// True binds and false unbinds the same three handlers on the same managers. The two
        /// branches must stay matched for OnDestroy to remove what Setup added.
        /// </summary>
        private void Listen(bool status)
        {
            if (status)
            {
                Singleton<PlayerControllerManager>.Instance.Subscribe(ManagerEvents._Jump, Jump);
                Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.PlayerKnockback, PlayerKnockback);
                Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.TakeAbility_EnergyDrink, TakeAbility_EnergyDrink);
            }
            else
            {
                Singleton<PlayerControllerManager>.Instance.Unsubscribe(ManagerEvents._Jump, Jump);
                Singleton<PlayerManager>.Instance.Unsubscribe(ManagerEvents.PlayerKnockback, PlayerKnockback);
                Singleton<PlayerManager>.Instance.Unsubscribe(ManagerEvents.TakeAbility_EnergyDrink, TakeAbility_EnergyDrink);
            }
        }

        private void OnDestroy()
        {
            Listen(false);
        }

        /// <summary>
        /// Gate read by FixedUpdate, Update and Jump. While it is false, the body still gets the
        /// extra gravity, and Update still sends snapshots and handles landing.
        /// </summary>
        public void CanMove(bool status)
        {
            canMove = status;
        }

        /// <summary>
        /// Extra gravity is added on the way up and on the way down, so jumps rise and fall faster
        /// than plain physics. It applies even while canMove is false. In FixedUpdate,
        /// Time.deltaTime is the fixed physics step.
        /// </summary>
        private void FixedUpdate()
        {
            if (Rb.velocity.y < 0) // SMOOTH JUMP
            {
                // Example with gravity.y of -9.81 and fallMultiplier 2.5: each step adds -24.525
                // times the step length to the vertical speed, on top of the normal gravity the
                // physics engine applies.
                Rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier) * Time.deltaTime;
            }
            else if (Rb.velocity.y > 0)
            {
                Rb.velocity += Vector2.up * Physics2D.gravity.y * (jumpMultiplier) * Time.deltaTime;
            }

            if (!canMove)
            {
                return;
            }
            Update_Movement();
        }

        #region Movement Player 

        /// <summary>
        /// Runs from FixedUpdate only while canMove is true. It sets the horizontal velocity on
        /// every step and keeps the vertical component.
        /// </summary>
        private void Update_Movement() //FixedUpdate
        {
            if (_isRequiredJoystick)
            {
                if (!_isMoving && _joystick.isClicked)
                {
                    // Only a firm push starts movement: |Horizontal| must exceed 0.8. For example,
                    // 0.9 starts it and 0.5 does not.
                    _isMoving = Mathf.Abs(_joystick.Horizontal) > 0.8f;
                }

                if (!_joystick.isClicked && _isMoving)
                {
                    _isMoving = false;
                }

                _currentSpeed = _isMoving ? finalPlayerSpeed : 0f; // 0.8f eşiğini taşarsa currentSpeed playerSpeed'e eşitlenir, yoksa 0'a eşitlenir.
                // A horizontal value of exactly 0 gives no speed, even while _isMoving holds.
                _currentSpeed *= (_joystick.Horizontal > 0f) ? 1f : (_joystick.Horizontal < 0f) ? -1f : 0f; // joystickin horizontalinin durumuna göre currentspeed buluyoruz.

                Rb.velocity = new Vector2(_currentSpeed, Rb.velocity.y); //Player X ekseninde hareket ettiriyoruz.

                // The animator gets the size of the speed, for example 10 for finalPlayerSpeed 10
                // in either direction, and 0 when not moving.
                _animMove = _isMoving ? Mathf.Abs(_currentSpeed) : 0f;
                _characterManager.CharacterAnimActor.Anim.SetFloat(AnimatorEvents.AnimSpeed, _animMove); // Animator update

                // While moving, any horizontal sign flips the facing; while standing, the stick
                // must pass 0.2 either way. Example: standing and facing right, Horizontal -0.1
                // keeps the facing and -0.3 flips it.
                if (_joystick.Horizontal > (_isMoving ? 0f : .2f) && !_characterManager.isFacingRight ||
                    _joystick.Horizontal < (_isMoving ? 0f : -.2f) && _characterManager.isFacingRight) //Eşik gerçekleştiğinde ve player ilgili yöne bakmıyorsa, flip et.
                {
                    Flip();
                }
            }
            else
            {
                float horizontal = Input.GetAxis("Horizontal");
                // Any nonzero axis value counts as moving.
                _isMoving = horizontal > 0f || horizontal < 0f ? true : false;

                _animMove = horizontal;

                // Speed scales with the axis: -0.5 with finalPlayerSpeed 10 gives -5.
                _currentSpeed = horizontal * finalPlayerSpeed;

                Rb.velocity = new Vector2(_currentSpeed, Rb.velocity.y);

                _characterManager.CharacterAnimActor.Anim.SetFloat(AnimatorEvents.AnimSpeed, Mathf.Abs(horizontal)); // Animator update

                if (horizontal > 0f && !_characterManager.isFacingRight) //Eşik gerçekleştiğinde ve player ilgili yöne bakmıyorsa, flip et.
                {
                    Flip();
                }
                else if (horizontal < 0f && _characterManager.isFacingRight) //Eşik gerçekleştiğinde ve player ilgili yöne bakmıyorsa, flip et.
                {
                    Flip();
                }
            }
        }

        #endregion Movement Player

        private void Update()
        {
            if (!_isInit)
            {
                return;
            }

            #region Send Player Controller Data

            // Snapshots go out at most once per GlobalStrings.timePerUpdateController seconds.
            // This runs before the canMove check, so they keep going while movement is locked.
            if (Time.time > _nextSendControllerData)
            {
                SendControllerData();
                _nextSendControllerData = Time.time + GlobalStrings.timePerUpdateController;
            }

            #endregion Send Player Controller Data

            #region Player Fall Control

            if (!_isFalling)
            {
                // The threshold is a downward speed: a slower drop or a short hop stays above -10
                // and gives no landing effect.
                if (Rb.velocity.y < -10f && !_grounded)
                {
                    _isFalling = true;
                }
            }
            // _grounded here is the value from the last Update_IsGrounded call, and that call only
            // runs while canMove is true.
            if (_isFalling && _grounded)
            {
                GroundContacted();
                _isFalling = false;
            }
            if (_isJumped && _grounded)
            {
                _isJumped = false;
            }
            #endregion Player Fall Control

            if (!canMove)
            {
                return;
            }
            #region Check is player touching the ground !

            Update_IsGrounded();

            #endregion Check is player touching the ground !

            #region Weapon And Head Angle

            Update_WeaponAndHeadAngle();

            #endregion Weapon And Head Angle

            #region DECREASE/INCREASE

            // The modifier timers use Time.deltaTime in Update and advance only while canMove is
            // true, so a locked player keeps a slow-down or speed-up until movement resumes.
            if (_decreasePlayerSpeed > 0)
            {
                Update_DecreasePlayerSpeed();
            }

            if (_increasePlayerSpeed > 0)
            {
                Update_IncreasePlayerSpeed();
            }

            #endregion DECREASE/INCREASE
        }

        private void Update_IsGrounded()
        {
            // The line from the player's position to GroundCheck hits only colliders on the Ground
            // layer; 1 << index turns the layer index into the bit mask the call expects.
            _grounded = Physics2D.Linecast(transform.position, GroundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
            _characterManager.CharacterAnimActor.SetBool(AnimatorEvents.AnimGround, _grounded);
        }

        private void GroundContacted()
        {
            var groundContactedEffect = Instantiate(GroundContact_Effect, GroundCheck.position, Quaternion.identity);
            groundContactedEffect.name = "_ground";
            // The landing sound is pushed as an event together with the contact position.
            Push(ManagerEvents.GroundContactedSFx, GroundCheck.position);
        }

        private void Update_WeaponAndHeadAngle()
        {
            if (_isRequiredJoystick)
            {
                if (!_joystick.isClicked)
                {
                    return;
                }
                _currentWeaponAngle = _characterManager.WeaponAngleActor.JoystickWeaponAngle(_joystick.Vertical);
                _currentHeadAngle = _characterManager.HeadAngleActor.JoystickHeadAngle(_joystick.Vertical);
            }
            else
            {
                _currentWeaponAngle = _characterManager.WeaponAngleActor.WasdWeaponAngle();
                // The keyboard head-angle call receives Flip as a callback, so it can turn the
                // character through the same path as movement, including the camera event.
                _currentHeadAngle = _characterManager.HeadAngleActor.WasdHeadAngle(_isMoving, _characterManager.isFacingRight, () => { Flip(); });
            }
        }

        #region Knockback / Decrease

        /// <summary>
        /// Handles the PlayerKnockback event that PlayerWeaponActor pushes on each shot; args[0] is
        /// the force and args[1] the rate of fire, both floats. While moving, the force becomes a
        /// speed cut for rate-of-fire seconds: force 2 with playerSpeed 10 gives finalPlayerSpeed
        /// 8. While standing, the body gets a push of force times 100, opposite to its facing.
        /// </summary>
        private void PlayerKnockback(object[] args)
        {
            var knockbackForce = (float)args[0];
            var rateOfFire = (float)args[1];

            if (_isMoving)
            {
                _decreasePlayerSpeedTime = rateOfFire;
                // Each new shot restarts the timer, so continuous fire keeps the cut in place.
                _decreasePlayerSpeedTimer = 0f;
                _decreasePlayerSpeed = knockbackForce;
                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
            }
            else
            {
                Rb.AddForce((_characterManager.isFacingRight ? Vector2.left : Vector2.right) * (knockbackForce * 100), ForceMode2D.Force);
                Debug.Log("KnockbackForce: " + knockbackForce);
                Debug.Log("Rb velocity: " + Rb.velocity);
            }
        }

        /// <summary>
        /// The energy drink raises the speed by half of playerSpeed for five seconds.
        /// </summary>
        private void TakeAbility_EnergyDrink(object[] args)
        {
            _increasePlayerSpeedTime = 5f;
            _increasePlayerSpeedTimer = 0f;
            _increasePlayerSpeed = playerSpeed / 2f;
            // Example: playerSpeed 10 with no slow-down gives 10 + 5 = 15. Drinking again restarts
            // the five seconds without stacking, because the amount is assigned, not added.
            finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed + _increasePlayerSpeed;
        }

        /// <summary>
        /// Called only while _increasePlayerSpeed &gt; 0. When the timer expires it takes the
        /// speed-up out of finalPlayerSpeed.
        /// </summary>
        private void Update_IncreasePlayerSpeed()
        {
            _increasePlayerSpeedTimer += Time.deltaTime;

            if (_increasePlayerSpeedTimer >= _increasePlayerSpeedTime)
            {
                _increasePlayerSpeedTimer = 0f;
                _increasePlayerSpeedTime = 0f;
                _increasePlayerSpeed = 0f;
                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
            }
        }

        /// <summary>
        /// Counterpart of Update_IncreasePlayerSpeed for the knockback slow-down. It runs only
        /// while _decreasePlayerSpeed is above zero, and when the time is up it sets
        /// finalPlayerSpeed to playerSpeed minus the now-zero cut.
        /// </summary>
        private void Update_DecreasePlayerSpeed()
        {
            _decreasePlayerSpeedTimer += Time.deltaTime;

            if (_decreasePlayerSpeedTimer >= _decreasePlayerSpeedTime)
            {
                _decreasePlayerSpeedTimer = 0f;
                _decreasePlayerSpeedTime = 0f;
                _decreasePlayerSpeed = 0f;
                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
            }
        }

        #endregion Knockback / Decrease

        #region Jump

        /// <summary>
        /// Bound to the _Jump event. It sets the whole velocity to straight up at jumpForce, so the
        /// horizontal part is zero until the next movement step sets it again.
        /// </summary>
        public void Jump(object[] args)
        {
            if (!canMove || _isJumped || !_grounded)
            {
                return;
            }

            Rb.velocity = Vector2.up * jumpForce;
            _characterManager.CharacterAnimActor.Anim.SetTrigger(AnimatorEvents.AnimJump);
            _isJumped = true;
            // Pushed after the checks pass, so the event is sent only for a jump that actually
            // happened.
            Push(ManagerEvents.EmitPlayerJump);
        }

        #endregion Jump

        private void Flip()
        {
            _characterManager.Flip();
            // isFacingRight is read after the flip, so the camera gets the new direction.
            Push(ManagerEvents.CamChangeDirection, _characterManager.isFacingRight);
        }

        /// <summary>
        /// Builds a snapshot of position, movement, facing and the last aim angles, and pushes it
        /// as EmitPlayerController. Update calls it on a timer.
        /// </summary>
        private void SendControllerData()
        {
            var controllerData = new ControllerData();
            controllerData.posX = transform.position.x;
            controllerData.posY = transform.position.y;
            controllerData.isMoving = _isMoving;
            controllerData.facingRight = _characterManager.isFacingRight;
            controllerData.headAngle = _currentHeadAngle;
            controllerData.weaponAngle = _currentWeaponAngle;

            Push(ManagerEvents.EmitPlayerController, controllerData);
        }
    }
}
