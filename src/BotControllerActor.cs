/*
 * Drives a bot's 2D body from a half-second decision loop. BOT_Controller either picks a random
 * patrol point or the nearest opponent spotted by a trigger box, then asks PathRequestManager for
 * a path. FollowPath walks the returned path by setting bMove to -1 or 1 and jumping where the
 * path rises. FixedUpdate turns bMove into horizontal velocity and adds extra gravity, while
 * Update handles firing, landings, the ground check, aim angles and the knockback slowdown. The
 * state flips between Patrol and Attack as opponents enter and leave the trigger box. Setup must
 * run first, because it sets the Rigidbody reference, the detection collider and the opponent list
 * that the physics callbacks use.
 */
using ManagerActorFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BotControllerActor: Actor<BotManager>
    {
        public enum BotDifficulty { Easy, Medium, Hard }
        private enum BotStates { Idle, Patrol, Attack }

        public Transform GroundCheck;
        public GameObject GroundContact_Effect;

        private bool _isFalling;
        private Rigidbody2D Rb;
        private bool _grounded;
        private bool _isJumped;

        private float _currentSpeed;
        private float _currentHeadAngle;
        private float _currentWeaponAngle;

        /// <summary>
        /// Speed penalty from knockback, subtracted from playerSpeed to give finalPlayerSpeed; zero
        /// means no penalty is active.
        /// </summary>
        private float _decreasePlayerSpeed;
        private float _decreasePlayerSpeedTime;
        private float _decreasePlayerSpeedTimer;
        private float _timer;
        private float _nextSendControllerData;
        private float _animMove;
        private CharacterManager _characterManager;
        /// <summary>
        /// Horizontal input of -1, 0 or 1, written by FollowPath and BOT_Controller and scaled by
        /// finalPlayerSpeed in Update_Movement.
        /// </summary>
        private float bMove;

        private BotStates currentState = BotStates.Patrol;
        [Header("# Bot Settings #")]
        public BotDifficulty botDifficulty = BotDifficulty.Medium;
        private float botTimer;

        private bool isFiring;
        /// <summary>
        /// Aim value in -1..1 fed to the weapon and head angle actors; StartFireToOpponent builds
        /// it from a 0–90 degree angle divided by 90.
        /// </summary>
        private float angle;
        private BoxCollider2D detectCollider;
        private List<GameObject> opponents;
        private GameObject[] targets;

        private Vector2 currentTarget;
        private Vector2 lastSelectedTarget;
        /// <summary>
        /// True while a patrol destination is in use; cleared when a path ends and on every Attack
        /// tick.
        /// </summary>
        private bool isTargetSelected;

        public Transform nodeCheck;
        public float finalPlayerSpeed = 10f;
        public float playerSpeed = 10f;
        public float jumpForce = 20f;
        public float jumpMultiplier = 3f;
        public float fallMultiplier = 2.5f;
        public bool canMove { get; private set; }
        public bool _isMoving { get; private set; }

        private float lastJumpTime;


        private Vector2[] path;
        private int targetIndex;

        /// <summary>
        /// Adds a 19 by 11 trigger box for spotting opponents and collects the PatrolPoint-tagged
        /// objects that exist at this moment. With the penalty cleared, finalPlayerSpeed starts
        /// equal to playerSpeed.
        /// </summary>
        public void Setup(CharacterManager characterManager, float playerSpeed)
        {
            _characterManager = characterManager;
            Rb = GetComponent<Rigidbody2D>();
            targets = GameObject.FindGameObjectsWithTag("PatrolPoint");
            opponents = new List<GameObject>();
            detectCollider = gameObject.AddComponent<BoxCollider2D>();
            detectCollider.size = new Vector2(19, 11);
            detectCollider.isTrigger = true;

            _decreasePlayerSpeed = 0f;
            _decreasePlayerSpeedTime = 0f;
            _decreasePlayerSpeedTimer = 0f;

            this.playerSpeed = playerSpeed;
            finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
            Listen(true);
        }

        private void Listen(bool status)
        {
            if (status)
            {
                Singleton<BotManager>.Instance.Subscribe(ManagerEvents.PlayerKnockback, PlayerKnockback);
            }
            else
            {
                Singleton<BotManager>.Instance.Unsubscribe(ManagerEvents.PlayerKnockback, PlayerKnockback);
            }
        }

        public void CanMove(bool status)
        {
            canMove = status;
        }

        private void FixedUpdate()
        {
            // Extra gravity is applied while rising as well as falling, so both halves of a jump
            // are shortened. In FixedUpdate, Time.deltaTime is the fixed physics step.
            if (Rb.velocity.y < 0)
            {
                Rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier) * Time.deltaTime;
            }
            else if (Rb.velocity.y > 0)
            {
                Rb.velocity += Vector2.up * Physics2D.gravity.y * (jumpMultiplier) * Time.deltaTime;
            }

            // The gravity changes above run even while movement is disabled, so a disabled bot
            // still falls.
            if (!canMove)
                return;

            Update_Movement();
        }

        private void Update_Movement()
        {
            float r = bMove;
            _isMoving = r > 0 || r < 0 ? true : false;
            _animMove = r;
            _currentSpeed = r * finalPlayerSpeed;
            // Vertical velocity is kept as it is, so this does not cancel jumps or gravity.
            Rb.velocity = new Vector2(_currentSpeed, Rb.velocity.y);

            _characterManager.CharacterAnimActor.Anim.SetFloat(AnimatorEvents.AnimSpeed, Mathf.Abs(r));

            // Facing flips to match the sign of the input; zero input leaves the facing unchanged.
            if (r > 0 && !_characterManager.isFacingRight)
        	    Flip();
            else if (r < 0 && _characterManager.isFacingRight)
                Flip();
        }

        private void Update()
        {
            botTimer += Time.deltaTime;
            // Decisions run at most twice a second. The timer resets to 0 instead of subtracting
            // 0.5, so any time beyond 0.5 in that frame is dropped.
            if (botTimer >= 0.5f)
            {
                BOT_Controller();
                botTimer = 0;
            }


            // While isFiring is set, a fire event is pushed every frame, not just every decision
            // tick.
            if (isFiring)
                Push(ManagerEvents._Fire);

            if (!_isFalling)
            {
                // A fall only counts once the bot moves downward faster than 10 units per second,
                // so slow descents make no landing effect.
                if (Rb.velocity.y < -10f && !_grounded)
                    _isFalling = true;
            }

            // _grounded is refreshed only while canMove is true, so for a disabled bot these
            // checks use the last value it had.
            if (_isFalling && _grounded)
            {
                GroundContacted();
                _isFalling = false;
            }

            if (_isJumped && _grounded)
            {
                _isJumped = false;
            }

            if (!canMove)
                return;

            Update_IsGrounded();
            Update_WeaponAndHeadAngle();

            // The penalty timer only advances while a penalty is active and movement is allowed.
            if (_decreasePlayerSpeed > 0f)
                Update_DecreasePlayerSpeed();
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.gameObject.tag == "Opponent")
            {
                if (!opponents.Contains(col.gameObject))
                {
                    opponents.Add(col.gameObject);
                }
                // Contains prevents duplicate entries, and any opponent entering the box switches
                // the bot to Attack.
                currentState = BotStates.Attack;
            }
        }

        private void OnTriggerExit2D(Collider2D col)
        {
            if (col.gameObject.tag == "Opponent")
            {
                if (opponents.Contains(col.gameObject))
                {
                    opponents.Remove(col.gameObject);
                }

                // The bot returns to Patrol only once the last tracked opponent has left.
                if(opponents.Count <= 0)
                    currentState = BotStates.Patrol;
            }
        }

        private void Update_IsGrounded()
        {
            // Linecast from the body to GroundCheck; 1 << layer builds a mask that hits only the
            // Ground layer.
            _grounded = Physics2D.Linecast(transform.position, GroundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
            _characterManager.CharacterAnimActor.SetBool(AnimatorEvents.AnimGround, _grounded);
        }

        private void GroundContacted()
        {
            GameObject _ground = Instantiate(GroundContact_Effect, GroundCheck.position, Quaternion.identity);
            _ground.name = "_ground";
            Push(ManagerEvents.GroundContactedSFx, GroundCheck.position);
        }

        private void Update_WeaponAndHeadAngle()
        {
            // The same aim value drives both the weapon angle and the head angle.
            _currentWeaponAngle = _characterManager.WeaponAngleActor.JoystickWeaponAngle(angle);
            _currentHeadAngle = _characterManager.HeadAngleActor.JoystickHeadAngle(angle);
        }

        /// <summary>
        /// Arguments are force, then delay, both as floats. A moving bot loses force units of speed
        /// for delay seconds; for example, playerSpeed 10 and force 3 give finalPlayerSpeed 7 until
        /// the timer expires. A standing bot is pushed opposite to its facing with force × 100.
        /// </summary>
        private void PlayerKnockback(object[] args)
        {
            float force = (float)args[0];
            float delay = (float)args[1];

            if (_isMoving)
            {
                _decreasePlayerSpeedTime = delay;
                _decreasePlayerSpeedTimer = 0f;
                _decreasePlayerSpeed = force;

                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
            }
            else
            {
                Rb.AddForce((_characterManager.isFacingRight ? Vector2.left : Vector2.right) * (force * 100f));
            }
        }

        private void Update_DecreasePlayerSpeed()
        {
            _decreasePlayerSpeedTimer += Time.deltaTime;
            // Once the delay has passed, the penalty and its timers are cleared and full speed is
            // restored.
            if (_decreasePlayerSpeedTimer >= _decreasePlayerSpeedTime)
            {
                _decreasePlayerSpeedTimer = 0f;
                _decreasePlayerSpeedTime = 0f;
                _decreasePlayerSpeed = 0f;
                finalPlayerSpeed = playerSpeed - _decreasePlayerSpeed;
            }
        }

        /// <summary>
        /// Requires movement allowed, ground contact and no jump in progress, plus a 0.1 s cooldown
        /// through lastJumpTime; _isJumped clears in Update once the bot is grounded again.
        /// </summary>
        public void Jump()
        {
            if (Time.time < lastJumpTime)
                return;

            if (!canMove || _isJumped || !_grounded)
                return;

            // Replaces the whole velocity, so horizontal speed drops to 0 until the next
            // FixedUpdate sets it again from bMove.
            Rb.velocity = (Vector2.up * jumpForce);
            _characterManager.CharacterAnimActor.Anim.SetTrigger(AnimatorEvents.AnimJump);
            _isJumped = true;
            lastJumpTime = Time.time + 0.1f;
        }

        private void Flip()
        {
            _characterManager.Flip();
        }

        /// <summary>
        /// Packs position, movement, facing and the last computed angles, then pushes them as
        /// EmitPlayerController.
        /// </summary>
        private void SendControllerData()
        {
            ControllerData controllerData = new ControllerData();
            controllerData.posX = transform.position.x;
            controllerData.posY = transform.position.y;
            controllerData.isMoving = _isMoving;
            controllerData.facingRight = _characterManager.isFacingRight;
            controllerData.headAngle = _currentHeadAngle;
            controllerData.weaponAngle = _currentWeaponAngle;

            Push(ManagerEvents.EmitPlayerController, controllerData);
        }

        /// <summary>
        /// A successful path replaces the current one and restarts FollowPath from its first point;
        /// the name-based start lets StopCoroutine find the running copy. A failed request leaves
        /// the current path running.
        /// </summary>
        public void OnPathFound(Vector2[] newPath, bool pathSuccessful)
        {
            if (pathSuccessful)
            {
                path = newPath;
                targetIndex = 0;

                StopCoroutine("FollowPath");
                StartCoroutine("FollowPath");
            }
        }

        IEnumerator FollowPath()
        {
            // Assumes the path has at least one point.
            Vector3 currentWaypoint = path[0];

            while (true)
            {
                // A waypoint counts as reached when nodeCheck is within 0.15 units of it.
                if (Vector2.Distance(nodeCheck.position, currentWaypoint) <= .15f)
                {
                    // Jumps when the next point, the final one included, is higher.
                    if ((targetIndex + 1) < path.Length && currentWaypoint.y < path[targetIndex + 1].y)
                    {
                        Jump();
                    }

                    // On level ground the bot also jumps when the next point is not exactly 0.5
                    // units away horizontally; for example, x 2.0 to 2.5 needs no jump, while 2.0
                    // to 3.0 does.
                    if ((targetIndex + 1) < path.Length && Mathf.Abs(path[targetIndex + 1].x - currentWaypoint.x) != .5f && currentWaypoint.y == path[targetIndex + 1].y)
                    {
                        Jump();
                    }

                    targetIndex++;

                    // At the end of the path the bot stops and clears isTargetSelected, so the
                    // next patrol tick picks a new point.
                    if (targetIndex >= path.Length)
                    {
                        isTargetSelected = false;
                        bMove = 0f;
                        yield break;
                    }
                    currentWaypoint = path[targetIndex];
                }

                // Steering compares x only; when the x values are exactly equal, bMove becomes -1.
                if (nodeCheck.position.x < currentWaypoint.x)
                {
                    bMove = 1f;
                }
                else
                {
                    bMove = -1f;
                }

                // Advances one step per frame.
                yield return null;
            }
        }

        /// <summary>
        /// Draws the rest of the path as yellow cubes, with a line from the bot to the next
        /// waypoint and lines between the later points.
        /// </summary>
        public void OnDrawGizmos()
        {
            if (path != null)
            {
                for (int i = targetIndex; i < path.Length; i++)
                {
                    Gizmos.color = Color.yellow;
                    Gizmos.DrawCube(path[i], Vector3.one);

                    if (i == targetIndex)
                    {
                        Gizmos.DrawLine(transform.position, path[i]);
                    }
                    else
                    {
                        Gizmos.DrawLine(path[i - 1], path[i]);
                    }
                }
            }
        }

        private void StartFireToOpponent(Vector2 firePos)
        {
            // Example: a target 10 units right and 10 below gives 45 degrees; the bot is higher,
            // so angle becomes -0.5.
            float _angle = AngleTo(transform.position, firePos);
            if (transform.position.y - firePos.y > 0)
            {
                angle = -(_angle / 90);
            }
            else
            {
                angle = _angle / 90;
            }

            isFiring = true;
        }

        private void StopFireToOpponent()
        {
            angle = 0f;
            isFiring = false;
        }

        /// <summary>
        /// The direction is flipped to point toward positive x, so the result stays between 0 and
        /// 90 degrees on either side; the caller adds the vertical sign back.
        /// </summary>
        private float AngleTo(Vector2 pos, Vector2 target)
        {
            Vector2 direction = Vector2.zero;
            if (target.x > pos.x)
                direction = target - pos;
            else
                direction = pos - target;

            return Vector2.Angle(Vector2.right, direction);
        }

        private void BOT_Controller()
        {
            if (currentState == BotStates.Patrol)
            {
                StopFireToOpponent();

                // A random point that matches the last one skips this whole tick, so the next try
                // comes half a second later.
                if (!isTargetSelected)
                {
                    currentTarget = targets[Random.Range(0, targets.Length)].transform.position;

                    if (lastSelectedTarget == currentTarget)
                        return;

                    lastSelectedTarget = currentTarget;
                    isTargetSelected = true;
                }

                // A path is requested on every tick, even for an unchanged target, and each
                // success restarts FollowPath on the new path.
                PathRequestManager.RequestPath(nodeCheck.position, currentTarget, OnPathFound);
            }
            else if (currentState == BotStates.Idle)
            {
                bMove = 0f;
                StopCoroutine("FollowPath");
                isTargetSelected = false;
            }
            else if (currentState == BotStates.Attack)
            {
                // Firing is decided only when a new nearest opponent is found. With opponents at
                // 15 then 8, the bot targets and fires at 8 (under 12). With 8 then 15, 15 never
                // beats 8, so it also fires.
                float minDistance = 1000000f;
                for (int i = 0; i < opponents.Count; i++)
                {
                    float dist = Vector2.Distance(transform.position, opponents[i].transform.position);
                    if (dist < minDistance)
                    {
                        minDistance = dist;
                        currentTarget = opponents[i].transform.position;

                        if (minDistance < 12)
                        {
                            StartFireToOpponent(opponents[i].transform.position);
                        }
                        else
                        {
                            StopFireToOpponent();
                        }
                    }
                }

                // Clearing the flag makes patrol choose a fresh point once the attack ends.
                isTargetSelected = false;
                PathRequestManager.RequestPath(nodeCheck.position, currentTarget, OnPathFound);
            }
        }
    }
}
