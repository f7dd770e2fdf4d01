/*
 * Drives the Cinemachine virtual camera for a battle. Start fixes the frame and physics rates,
 * fits the orthographic size to the screen ratio and subscribes to PlayerManager camera events; a
 * scene change unsubscribes and destroys the manager. The events set the follow target, flip the
 * sign of the horizontal look-ahead and start a shake. FixedUpdate eases the look-ahead, tracks
 * the target within bounds and decays the shake.
 */
using UnityEngine;
using Cinemachine;
using BattleMedal.ManagerActorFramework;
using ManagerActorFramework;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class CamManager : Manager<CamManager>
    {

        #region Variables

        [Header("# Boundary #")]
        public Vector2 MaxXAndY;
        public Vector2 MinXAndY;
        private Vector3 _velocity;

        private bool _newDistance;
        /// <summary>
        /// _currentDistance is the look-ahead offset actually applied, and it chases ShotDistance
        /// while _newDistance is true.
        /// </summary>
        private float _currentDistance;
        private Transform _target;
        private bool _isTracking;

        [Header("# Shot Distance #")]
        public float ShotDistance = 3;
        [Header("# Smooth Time #")]
        public float SmoothTime = 0.1f;
        private float _currentSpeed = 30;

        //-- Shake
        [Header("# Shake #")]
        public float ShakePower = 0.25f;
        public float ShakeDecay = 0.025f;
        private float _shakeDecay;
        private float _shakePower;

        private CinemachineVirtualCamera vcam;
        private CinemachineTransposer transposer;

        #endregion

        #region Adapt Screen Ratio

        public bool isPortraitMode = true;
        public float targetAspect = (float)16 / 9;

        #endregion

        /// <summary>
        /// Aspect fit example: a 1536×2048 portrait screen gives 2048/1536 = 1.33, and dividing by
        /// 16/9 gives a scale of 0.75, so the orthographic size is multiplied by 0.75. A 1080×2340
        /// screen gives a scale of 1.22 and keeps its size.
        /// </summary>
        private void Start()
        {
            Application.targetFrameRate = 30;
            Time.fixedDeltaTime = 0.02f;
            vcam = GetComponent<CinemachineVirtualCamera>();
            transposer = vcam.GetCinemachineComponent<CinemachineTransposer>();

            // Determine the game window's current aspect ratio
            // Inverse it if we are in portrait mode
            float windowAspect = isPortraitMode ? (float)Screen.height / (float)Screen.width : (float)Screen.width / (float)Screen.height;

            // Current viewport height should be scaled by this amount
            float scaleHeight = windowAspect / targetAspect;

            // If scaled height is less than current height adjust the view size
            if (scaleHeight < 1.0f)
            {
                // Scale the camera's orthographic size by the height difference
                vcam.m_Lens.OrthographicSize = isPortraitMode ? vcam.m_Lens.OrthographicSize * scaleHeight : vcam.m_Lens.OrthographicSize / scaleHeight;
            }

            Listen(true);
        }

        private void Listen(bool status)
        {
            if (status == true)
            {
                PlayerManager.Instance.Subscribe(ManagerEvents.CamLockTarget, CamLockTarget);
                PlayerManager.Instance.Subscribe(ManagerEvents.CamChangeDirection, CamChangeDirection);
                PlayerManager.Instance.Subscribe(ManagerEvents.CamShake, CamShake);
                SceneManager.activeSceneChanged += ChangedActiveScene;
            }
            else
            {
                PlayerManager.Instance.Unsubscribe(ManagerEvents.CamLockTarget, CamLockTarget);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.CamChangeDirection, CamChangeDirection);
                PlayerManager.Instance.Unsubscribe(ManagerEvents.CamShake, CamShake);
                SceneManager.activeSceneChanged -= ChangedActiveScene;
            }
        }

        /// <summary>
        /// Unsubscribing before DestroyManager means no PlayerManager event or scene callback still
        /// points at the destroyed manager.
        /// </summary>
        private void ChangedActiveScene(Scene current, Scene next)
        {
            Listen(false);
            DestroyManager();
        }

        public void CamLockTarget(object[] args)
        {
            // args[0] must be a Transform, or the cast throws.
            var target = (Transform) args[0];

            vcam.m_Follow = target;
        }

        public void StopTracking()
        {
            _isTracking = false;
        }

        public void CamChangeDirection(object[] args)
        {
            var isRight = (bool) args[0];

            // Only the sign of ShotDistance changes and its magnitude is kept: 3 becomes -3 when
            // facing left and 3 again when facing right.
            if (isRight)
            {
                if (ShotDistance < 0)
                {
                    ShotDistance *= -1;
                }
            }
            else
            {
                if (ShotDistance > 0)
                {
                    ShotDistance *= -1;
                }
            }
            _newDistance = true;
        }

        private void TrackTarget()
        {
            // x and y use separate random samples, each scaled by _shakePower. The point is
            // clamped to the bounds, and SmoothDamp eases toward it, keeping its state in
            // _velocity.
            var x = _target.position.x +  _currentDistance + Random.insideUnitCircle.x * _shakePower;
            var y = _target.position.y + Random.insideUnitCircle.y * _shakePower;
            var z = transform.position.z;

            x = Mathf.Clamp(x, MinXAndY.x, MaxXAndY.x);
            y = Mathf.Clamp(y, MinXAndY.y, MaxXAndY.y);

            var endPos = new Vector3(x, y , z);

            transform.position = Vector3.SmoothDamp(transform.position, endPos, ref _velocity, SmoothTime);

        }

        private void FixedUpdate()
        {
            if (_isTracking)
            {
                TrackTarget();
            }

            // In FixedUpdate, Time.deltaTime is the fixed step of 0.02, so the offset moves 0.6
            // per step and goes from 0 to 3 in about five steps. The check comes before the move,
            // so the offset can stop up to one step past ShotDistance.
            if (_newDistance)
            {
                if (ShotDistance > 0)
                {
                    if (_currentDistance >= ShotDistance)
                    {
                        _newDistance = false;
                    }
                    else
                    {
                        _currentDistance += Time.deltaTime * _currentSpeed;
                    }
                }
                else
                {
                    if (_currentDistance <= ShotDistance)
                    {
                        _newDistance = false;
                    }
                    else
                    {
                        _currentDistance -= Time.deltaTime * _currentSpeed;
                    }
                }
            }

            // Linear decay: a shake of 50 sets 0.5, which loses 0.025 per step and reaches 0 after
            // 20 steps, or 0.4 s.
            if (_shakePower > 0)
            {
                _shakePower -= _shakeDecay;
            }
        }

        public void CamShake(object[] args)
        {
            // args[0] must be a boxed float; a boxed int makes this unboxing cast throw.
            var power = (float) args[0];
            _shakePower = power / 100;
            _shakeDecay = ShakeDecay;
        }
    }
}
