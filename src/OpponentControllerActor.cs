/*
 * Moves a remote opponent toward positions and aim angles received from the server. Each
 * Controller packet stores the current position and head and hand rotations as start values, the
 * packet's values as destinations, and the arrival time. FixedUpdate then blends from start to
 * destination over one update interval and refreshes the grounded flag. Setup must run first so
 * the character manager and starting values exist.
 */
using UnityEngine;
using ManagerActorFramework;
using ManagerActorFramework.Core;
namespace TelneMex.BattleMedal
{
	public class OpponentControllerActor : Actor<OpponentsManager>
	{
        [Header("# GroundCheck #")]
        public Transform GroundCheck;

        Vector3 _startPos;
		Vector3 _destinationPos;

		float _lastUpdateTime;

        ControllerExportData _controllerExportData;
		bool _isMoving;
        bool _grounded;
        bool _lastFacingRight;

		Quaternion _startHeadRot;
		Quaternion _destinationHeadRot;
		Quaternion _startRightHandRot;
		Quaternion _destinationRightHandRot;

		public Transform RightHandObj;
		public Transform HeadObj;

        CharacterManager _characterManager;

        #region COMPONENTS
        public void Setup (CharacterManager characterManager)
		{
            _characterManager = characterManager;

			// Start and destination both equal the current pose, so until the first packet arrives
			// the interpolation holds the opponent still.
			_startPos = transform.position;
			_destinationPos = transform.position;

			_lastUpdateTime = Time.time;

            _controllerExportData = new ControllerExportData();

			_destinationHeadRot = _startHeadRot = HeadObj.localRotation;
			_destinationRightHandRot = _startRightHandRot = RightHandObj.localRotation;

            _lastFacingRight = _characterManager.isFacingRight;
		}

        public void Controller(ControllerExportData controllerExportData)
        {
            _controllerExportData = controllerExportData;

			_startPos = transform.position;
            // Z is forced to 0, which keeps the opponent on the 2D plane.
            _destinationPos = new Vector3(_controllerExportData.posX, _controllerExportData.posY, 0);
			_lastUpdateTime = Time.time;

            _startHeadRot = HeadObj.localRotation;
			_startRightHandRot = RightHandObj.localRotation;

			// Only the z angle is sent, so the head and hand rotate within the 2D plane.
			_destinationHeadRot = Quaternion.Euler (0, 0, controllerExportData.headAngle);
			_destinationRightHandRot = Quaternion.Euler (0, 0, controllerExportData.weaponAngle);

			FlipControl ();

			_isMoving = controllerExportData.isMoving;
			// The animator speed parameter is 1 while moving and 0 otherwise, with nothing in
			// between.
			_characterManager.CharacterAnimActor.Anim.SetFloat (AnimatorEvents.AnimSpeed, _isMoving ? 1 : 0);
        }

		public void Jump()
		{
			_characterManager.CharacterAnimActor.Anim.SetTrigger (AnimatorEvents.AnimJump);
		}

		float _timePerUpdate = GlobalStrings.timePerUpdateController;

		void FixedUpdate ()
		{
			Update_IsGrounded ();

			// t is the fraction of the update interval that has passed since the last packet. With
			// a 0.1 s interval, t is 0.5 at 0.05 s after a packet, and the opponent is halfway.
			// Vector3.Lerp and Quaternion.Lerp clamp t to 1, so if the next packet is late the
			// opponent waits at the destination.
			float t = (Time.time - _lastUpdateTime) / _timePerUpdate;

			transform.position = Vector3.Lerp (_startPos, _destinationPos, t);

			HeadObj.localRotation = Quaternion.Lerp (_startHeadRot, _destinationHeadRot, t);
			RightHandObj.localRotation = Quaternion.Lerp (_startRightHandRot, _destinationRightHandRot, t);
		}
		void Update_IsGrounded ()
		{
            // The linecast from the body to GroundCheck only hits colliders on the layer named
            // Ground.
            _grounded = Physics2D.Linecast (transform.position, GroundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));
            _characterManager.CharacterAnimActor.SetBool(AnimatorEvents.AnimGround, _grounded);
		}
        #endregion

        #region INTERPOLATION
        private Vector3 syncStartPosition = Vector3.zero;
		private Vector3 syncEndPosition = Vector3.zero;
		private float lastSynchronizationTime = 0f;
		private float syncDelay = 0f;
		private float syncTime = 0f;
		#endregion

		void FlipControl ()
		{
			// ForceFacingRight is called only when the facing changes, not on every packet.
			if (_controllerExportData.facingRight != _lastFacingRight)
			{
				_characterManager.ForceFacingRight (_controllerExportData.facingRight, false);
			}

			_lastFacingRight = _controllerExportData.facingRight;
		}
    }
}
