/*
 * Runs the local player's guns. It loads a primary and a secondary weapon from AssetManager for
 * the chosen character, keeps ammo per slot, fires bullets locally and pushes the same shot data
 * for sending, and throws grenades. Reloads and weapon changes take two steps: an input event
 * pushes a request and sets a pending flag, and a success or error event from SocketManager clears
 * the flag and applies the result. Setup must run before any input arrives, because it sets the
 * character manager and weapon ids that InitCurrentWeapon reads, then fills both slots.
 * currentWeaponData and currentWeaponInfo are set from the active slot on each change and each
 * refill.
 */
using Cinemachine;
using ManagerActorFramework;
using System.Collections;
using System.Collections.Generic;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class PlayerWeaponActor : Actor<PlayerManager>
    {
        /// <summary>
        /// Taken from the same GameObject in Setup; each shot generates one camera-shake impulse.
        /// </summary>
        private CinemachineImpulseSource cinemachineImpulse;

        /// <summary>
        /// The second arm is moved to a position from the weapon data for every weapon type except
        /// Pistol.
        /// </summary>
        [Header("# Second Arm #")]
        public GameObject SecondArmL;

        /// <summary>
        /// Both points are moved, in local space, to positions from the active weapon's data each
        /// time a weapon becomes current.
        /// </summary>
        [Header("# Spawn Points #")]
        public Transform BulletSpawnPoint;
        public Transform ShellSpawnPoint;

        #region Ref

        private CharacterManager _characterManager;

        [HideInInspector] public string primaryWeaponId;
        [HideInInspector] public string secondaryWeaponId;
        /// <summary>
        /// Selects the slot: true for the primary, false for the secondary. It is set in Setup and
        /// replaced on a successful change.
        /// </summary>
        [HideInInspector] public bool isPrimaryWeapon;

        #endregion Ref

        #region FireRate / Reload

        /// <summary>
        /// Gate read by _Fire and _Grenade; it does not gate reloads or weapon changes.
        /// </summary>
        public bool canFire { get; private set; }
        /// <summary>
        /// Time.time before which no shot may fire; each shot sets it to the shot time plus
        /// RateOfFire.
        /// </summary>
        private float _nextFire;
        /// <summary>
        /// True while the Reload coroutine waits out ReloadTime; firing and new reload requests are
        /// refused meanwhile.
        /// </summary>
        private bool _isReloading;
        /// <summary>
        /// True from pushing a reload request until the success or error reply arrives, so
        /// duplicate requests are blocked; _changeRequest does the same for weapon changes.
        /// </summary>
        private bool _reloadRequest;
        private bool _changeRequest;

        #endregion FireRate / Reload

        #region WeaponInfo

        private WeaponType currentWeaponType;

        public WeaponData primaryWeaponData = new WeaponData();
        public WeaponData secondaryWeaponData = new WeaponData();
        public WeaponData currentWeaponData = new WeaponData();

        /// <summary>
        /// Ammo per slot: BulletsLeft in the clip and ClipsLeft as spares. On a successful change,
        /// the outgoing slot's values are saved back here.
        /// </summary>
        private WeaponInfo primaryWeaponInfo = new WeaponInfo();
        private WeaponInfo secondaryWeaponInfo = new WeaponInfo();
        private WeaponInfo currentWeaponInfo = new WeaponInfo(); //Runtime weapon info

        #endregion WeaponInfo

        #region BulletInfo

        /// <summary>
        /// Rebuilt by InitBulletData each time a weapon becomes current, and sent with every shot.
        /// </summary>
        private BulletData currentBulletData;

        #endregion BulletInfo

        /// <summary>
        /// Called on join and on respawn: both weapons start full, and the events are bound once.
        /// </summary>
        public void Setup(CharacterManager characterManager, bool isPrimaryWeapon, Character character)
        {
            cinemachineImpulse = GetComponent<CinemachineImpulseSource>();
            _characterManager = characterManager;
            this.isPrimaryWeapon = isPrimaryWeapon;
            primaryWeaponId = Singleton<AssetManager>.Instance.Get_Character(character).CharacterData.PrimaryWeaponId;
            secondaryWeaponId = Singleton<AssetManager>.Instance.Get_Character(character).CharacterData.SecondaryWeaponId;
            // Cleared so that a respawn starts with no cooldown and no pending reload or change.
            _nextFire = 0f;
            _isReloading = false;
            _reloadRequest = false;
            _changeRequest = false;

            // The order matters: InitCurrentWeapon loads both WeaponData values, and the ammo
            // refill then reads them to fill both slots. The refill also pushes the final ammo
            // counts to the UI.
            InitCurrentWeapon();
            TakeAbility_AmmoBox();

            Listen(false);
            Listen(true);
        }

        private void Listen(bool status)
        {
            if (status)
            {
                Singleton<PlayerControllerManager>.Instance.Subscribe(ManagerEvents._Fire, _Fire);
                Singleton<PlayerControllerManager>.Instance.Subscribe(ManagerEvents._WeaponChange, _WeaponChange);
                Singleton<PlayerControllerManager>.Instance.Subscribe(ManagerEvents._Reload, _Reload);
                Singleton<PlayerControllerManager>.Instance.Subscribe(ManagerEvents._Grenade, _Grenade);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.PlayerWeaponReloadSuccess, PlayerWeaponReloadSuccess);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.PlayerWeaponReloadError, PlayerWeaponReloadError);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.PlayerWeaponChangeSuccess, PlayerWeaponChangeSuccess);
                Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.PlayerWeaponChangeError, PlayerWeaponChangeError);
                Singleton<PlayerManager>.Instance.Subscribe(ManagerEvents.TakeAbility_AmmoBox, TakeAbility_AmmoBox);
            }
            else
            {
                Singleton<PlayerControllerManager>.Instance.Unsubscribe(ManagerEvents._Fire, _Fire);
                Singleton<PlayerControllerManager>.Instance.Unsubscribe(ManagerEvents._WeaponChange, _WeaponChange);
                Singleton<PlayerControllerManager>.Instance.Unsubscribe(ManagerEvents._Reload, _Reload);
                Singleton<PlayerControllerManager>.Instance.Unsubscribe(ManagerEvents._Grenade, _Grenade);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.PlayerWeaponReloadSuccess, PlayerWeaponReloadSuccess);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.PlayerWeaponReloadError, PlayerWeaponReloadError);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.PlayerWeaponChangeSuccess, PlayerWeaponChangeSuccess);
                Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.PlayerWeaponChangeError, PlayerWeaponChangeError);
                Singleton<PlayerManager>.Instance.Unsubscribe(ManagerEvents.TakeAbility_AmmoBox, TakeAbility_AmmoBox);
            }
        }

        /// <summary>
        /// SocketManager outlives the battle scene, so the handlers are unbound with this object.
        /// </summary>
        private void OnDestroy()
        {
            Listen(false);
        }

        public void CanFire(bool status)
        {
            canFire = status;
        }

        #region WEAPON INITIALIZATION

        /// <summary>
        /// Loads both weapons' data and makes the chosen one current. Each slot keeps its own
        /// ammo, so a weapon change refills neither.
        /// </summary>
        public void InitCurrentWeapon()
        {
            // Both slots are loaded from AssetManager each time, so a change also refreshes the
            // data of the slot that is not current.
            primaryWeaponData = Singleton<AssetManager>.Instance.Get_Weapon(primaryWeaponId).WeaponData;

            secondaryWeaponData = Singleton<AssetManager>.Instance.Get_Weapon(secondaryWeaponId).WeaponData;

            currentWeaponData = isPrimaryWeapon ? primaryWeaponData : secondaryWeaponData;
            currentWeaponInfo = isPrimaryWeapon ? primaryWeaponInfo : secondaryWeaponInfo;
            currentWeaponType = currentWeaponData.WeaponType;

            // Active current weapon in character system
            _characterManager.CharacterWeaponActor.InitCurrentWeapon(currentWeaponType, currentWeaponData.Id);

            // Arrange Spawn Points of Bullet and Shell
            PosData bulletSpawnPos = currentWeaponData.Positions.Bullet_SpawnPos;
            // Positions come from the weapon data as x/y pairs in the spawn points' parent space.
            Vector2 localPosition = new Vector2(bulletSpawnPos.posX, bulletSpawnPos.posY);
            BulletSpawnPoint.transform.localPosition = localPosition;

            PosData shellSpawnPos = currentWeaponData.Positions.Shell_SpawnPos;
            localPosition = new Vector2(shellSpawnPos.posX, shellSpawnPos.posY);
            ShellSpawnPoint.transform.localPosition = localPosition;

            _characterManager.WeaponAngleActor.Setup(currentWeaponData.WeaponType);

            // A Pistol leaves the second arm where the previous weapon put it.
            if (currentWeaponType != WeaponType.Pistol)
            {
                PosData armLSpawnPos = currentWeaponData.Positions.ArmL_SpawnPos;
                Vector2 armPos = new Vector2(armLSpawnPos.posX, armLSpawnPos.posY);
                SecondArmL.transform.localPosition = armPos;
            }

            InitBulletData();
            // The UI gets the active slot's counts; after a change, these are the counts saved for
            // that slot.
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);
        }

        /// <summary>
        /// Copies the type, damage, speed and impact force from the weapon's statistics into a new
        /// BulletData for this weapon.
        /// </summary>
        private void InitBulletData()
        {
            currentBulletData = new BulletData();
            currentBulletData.BulletType = currentWeaponType;
            currentBulletData.BulletStatistic.Damage = currentWeaponData.WeaponStatistic.Damage;
            currentBulletData.BulletStatistic.Speed = currentWeaponData.WeaponStatistic.Speed;
            currentBulletData.BulletStatistic.BulletImpactForce = currentWeaponData.WeaponStatistic.BulletImpactForce;
        }

        #endregion WEAPON INITIALIZATION

        #region Shoot-Send

        /// <summary>
        /// Builds one projectile aimed at the spawn point's current z rotation plus a random
        /// spread. With rotation 30 and Accuracy 5, the angle falls between 25 and 35.1 degrees.
        /// Its world position is recorded for sending.
        /// </summary>
        private Bullet GetOneBullet()
        {
            Bullet bullet = new Bullet();
            float accuracy = currentWeaponData.WeaponStatistic.Accuracy;
            float angle = BulletSpawnPoint.eulerAngles.z;
            angle = Random.Range(angle - accuracy, angle + accuracy + 0.1f); //+0.1f to handle Exclusive.
            bullet.angle = angle;

            PosData spawnPos = new PosData();
            spawnPos.posX = BulletSpawnPoint.position.x;
            spawnPos.posY = BulletSpawnPoint.position.y;
            bullet.spawnPos = spawnPos;

            return bullet;
        }

        private List<Bullet> GetBulletList()
        {
            List<Bullet> bullets = new List<Bullet>();
            bullets.Add(GetOneBullet());
            // A shotgun adds 6 more, so one shot is 7 pellets, each with its own random spread;
            // any other type fires 1.
            if (currentWeaponType == WeaponType.Shotgun)
            {
                int bulletAmount = 6;
                for (int i = 0; i < bulletAmount; i++)
                {
                    bullets.Add(GetOneBullet());
                }
            }
            return bullets;
        }

        private void SpawnBullet()
        {
            // One shot costs one bullet whatever the pellet count; _Fire has already checked that
            // BulletsLeft is above zero.
            currentWeaponInfo.BulletsLeft--;

            List<Bullet> bullets = GetBulletList();
            // Spawns the local projectiles with this user's id as owner; the same list, with the
            // same angles, then goes into the shoot data below.
            _characterManager.CharacterWeaponActor.SpawnBullets(bullets, Singleton<UserManager>.Instance.userId, currentBulletData, _characterManager.isFacingRight, BulletSpawnPoint);

            float shellAngle = GetShellAngle();
            // Locally the torque sign follows the facing through GetShellTorque, while the shoot
            // data below carries the unsigned ShellTorque together with facingRight.
            _characterManager.CharacterWeaponActor.SpawnShell(ShellSpawnPoint.position, ShellSpawnPoint.rotation, currentWeaponType, shellAngle, currentWeaponData.WeaponStatistic.ShellAddForce, GetShellTorque(currentWeaponData.WeaponStatistic.ShellTorque), _characterManager.isFacingRight);

            PosData shellSpawnPos = new PosData();
            shellSpawnPos.posX = ShellSpawnPoint.position.x;
            shellSpawnPos.posY = ShellSpawnPoint.position.y;
            SendShootData(bullets, shellSpawnPos, shellAngle, currentWeaponData.WeaponStatistic.ShellAddForce, currentWeaponData.WeaponStatistic.ShellTorque, _characterManager.isFacingRight);

            Push(ManagerEvents.ShootSoundFx, currentWeaponData.WeaponType, BulletSpawnPoint.position);
            // The knockback args are the force and the RateOfFire, the pair
            // PlayerControllerActor.PlayerKnockback reads as args[0] and args[1]; there, the rate
            // of fire becomes the length of the slow-down.
            Push(ManagerEvents.PlayerKnockback, currentWeaponData.WeaponStatistic.KnockbackForce, currentWeaponData.WeaponStatistic.RateOfFire);
            cinemachineImpulse.GenerateImpulse();
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);
        }

        private float GetShellAngle()
        {
            // A fixed angle: 135° when facing right and 45° when facing left.
            return _characterManager.isFacingRight ? 135 : 45;
        }

        /// <summary>
        /// Negated when facing left: torque 50 gives 50 facing right and -50 facing left.
        /// </summary>
        private float GetShellTorque(float torque)
        {
            return _characterManager.isFacingRight ? torque : torque * -1;
        }

        /// <summary>
        /// Wraps the bullets, shell parameters, facing and currentBulletData into a ShootData and
        /// pushes it as EmitPlayerShoot.
        /// </summary>
        public void SendShootData(List<Bullet> bullets, PosData shellSpawnPos, float shellAngle, float shellAddForce, float shellTorque, bool facingRight)
        {
            ShootData shootData = new ShootData();
            shootData.bullets = bullets;
            shootData.shellSpawnPos = shellSpawnPos;
            shootData.shellAngle = shellAngle;
            shootData.shellAddForce = shellAddForce;
            shootData.shellTorque = shellTorque;
            shootData.facingRight = facingRight;
            shootData.bulletData = currentBulletData;

            Push(ManagerEvents.EmitPlayerShoot, shootData);
        }

        #endregion Shoot-Send

        #region Fire

        /// <summary>
        /// An empty clip with spares left sends a reload request instead of firing.
        /// Fully empty does nothing.
        /// </summary>
        private void _Fire(params object[] args)
        {
            if (!canFire || _isReloading)
            {
                return;
            }

            if (currentWeaponInfo.BulletsLeft <= 0 && currentWeaponInfo.ClipsLeft > 0)
            {
                _Reload(null);
                return;
            }
            else if (currentWeaponInfo.BulletsLeft <= 0 && currentWeaponInfo.ClipsLeft <= 0)
            {
                return;
            }

            // Time.time does not change within one call, and a shot sets _nextFire past it. So,
            // with a positive RateOfFire, this fires at most one shot per call, and calls before
            // the cooldown ends fire nothing. Example: with RateOfFire 0.1, a shot at 5.0 blocks
            // firing until Time.time exceeds 5.1.
            while (Time.time > _nextFire)
            {
                SpawnBullet();
                _nextFire = Time.time + currentWeaponData.WeaponStatistic.RateOfFire;
            }
        }

        #endregion Fire

        #region Weapon Change

        /// <summary>
        /// Only sends the request; the actual switch waits for PlayerWeaponChangeSuccess, and a
        /// second press before the reply is ignored.
        /// </summary>
        private void _WeaponChange(params object[] args)
        {
            if (_changeRequest)
            {
                return;
            }

            _changeRequest = true;
            Push(ManagerEvents.EmitPlayerWeaponChange);
        }

        /// <summary>
        /// args[0]: true means the server switched to the primary weapon. The outgoing slot is
        /// saved with its ammo.
        /// </summary>
        private void PlayerWeaponChangeSuccess(params object[] args)
        {
            _changeRequest = false;
            // args[0] is cast to bool, so the reply must carry a bool as its first argument.
            var isPrimaryWeapon = (bool)args[0];
            //Assign old runtime weapon info into old info
            if (this.isPrimaryWeapon)
            {
                primaryWeaponInfo = currentWeaponInfo;
            }
            else
            {
                secondaryWeaponInfo = currentWeaponInfo;
            }

            this.isPrimaryWeapon = isPrimaryWeapon;

            // Makes the new slot current, which loads both weapons' data again and pushes the
            // slot's saved ammo counts to the UI.
            InitCurrentWeapon();
        }

        private void PlayerWeaponChangeError(params object[] args)
        {
            _changeRequest = false;
            Debug.LogError("HATA: PlayerWeaponChangeError!");
        }

        #endregion Weapon Change

        #region Reload Requests

        /// <summary>
        /// Sends a reload request unless one is pending or a reload is running; the reload itself
        /// starts only on PlayerWeaponReloadSuccess.
        /// </summary>
        private void _Reload(params object[] args)
        {
            if (_reloadRequest || _isReloading)
            {
                return;
            }

            _reloadRequest = true;
            Push(ManagerEvents.EmitPlayerWeaponReload);
        }

        private void PlayerWeaponReloadSuccess(params object[] args)
        {
            _reloadRequest = false;
            // The coroutine runs on this component, so Unity stops the wait if this object is
            // destroyed or deactivated.
            StartCoroutine(Reload());
        }

        private void PlayerWeaponReloadError(params object[] args)
        {
            _reloadRequest = false;
            Debug.LogError("HATA: PlayerWeaponReloadError!");
        }

        #endregion Reload Requests

        /// <summary>
        /// After ReloadTime the clip is set to full and one spare clip is spent; bullets still in
        /// the clip are replaced, not added to. Example: BulletsPerClip 30, with 5 bullets and 3
        /// clips left, gives 30 bullets and 2 clips.
        /// </summary>
        IEnumerator Reload()
        {
            if (_isReloading)
            {
                yield break;
            }
            _isReloading = true;

            Push(ManagerEvents.ReloadSoundFx, currentWeaponData.WeaponType, transform.position);

            yield return new WaitForSeconds(currentWeaponData.WeaponStatistic.ReloadTime);

            currentWeaponInfo.BulletsLeft = currentWeaponData.WeaponStatistic.BulletsPerClip;
            currentWeaponInfo.ClipsLeft--;
            _isReloading = false;
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);
        }

        #region Grenade

        /// <summary>
        /// args[0] is the throw strength as a float.
        /// </summary>
        private void _Grenade(params object[] args)
        {
            var grenadeForce = (float)args[0];

            if (!canFire)
            {
                return;
            }

            if (Singleton<PlayerManager>.Instance.playerData.grenadeAmount < 1)
            {
                return;
            }

            // The force is at least 0.1 × 2000 = 200, plus 250 while moving, then clamped to
            // 300–1000. Examples: 0.05 standing gives 200, then 300; 0.05 moving gives 450; 0.6
            // gives 1200, then 1000.
            grenadeForce = grenadeForce < .1f ? .1f : grenadeForce;
            float force = grenadeForce * 2000;
            // The movement state comes from the player's controller actor, reached through
            // PlayerManager.
            bool isMoving = Singleton<PlayerManager>.Instance.playerActor.PlayerControllerActor._isMoving;
            force = isMoving ? force + 250 : force;
            force = Mathf.Clamp(force, 300f, 1000f);

            PosData spawnPos = new PosData();
            spawnPos.posX = BulletSpawnPoint.position.x;
            spawnPos.posY = BulletSpawnPoint.position.y;

            GrenadeSpawnData grenadeSpawnData = new GrenadeSpawnData();
            grenadeSpawnData.spawnPos = spawnPos;
            // The throw direction is the spawn point's z rotation, the same aim the gun uses.
            grenadeSpawnData.angle = BulletSpawnPoint.eulerAngles.z;
            grenadeSpawnData.throwForce = force;
            grenadeSpawnData.isFacingRight = _characterManager.isFacingRight;

            // Spawned locally with this user's id as owner, then the same data is pushed for
            // sending.
            _characterManager.CharacterWeaponActor.SpawnGrenade(BulletSpawnPoint.position, grenadeSpawnData, Singleton<UserManager>.Instance.userId);

            Push(ManagerEvents.EmitPlayerGrenade, grenadeSpawnData);

            // The count is spent only after the throw; a count under 1 returns before anything
            // spawns.
            Singleton<PlayerManager>.Instance.playerData.grenadeAmount--;
        }

        #endregion Grenade

        #region AmmoBox

        /// <summary>
        /// Fills both slots to a full clip plus NumberOfClips spares, then selects the active
        /// slot's data and info by isPrimaryWeapon and updates the UI. Setup also calls it directly
        /// with no arguments.
        /// </summary>
        private void TakeAbility_AmmoBox(params object[] args)
        {
            primaryWeaponInfo.BulletsLeft = primaryWeaponData.WeaponStatistic.BulletsPerClip;
            primaryWeaponInfo.ClipsLeft = primaryWeaponData.WeaponStatistic.NumberOfClips;
            secondaryWeaponInfo.BulletsLeft = secondaryWeaponData.WeaponStatistic.BulletsPerClip;
            secondaryWeaponInfo.ClipsLeft = secondaryWeaponData.WeaponStatistic.NumberOfClips;
            currentWeaponData = isPrimaryWeapon ? primaryWeaponData : secondaryWeaponData;
            currentWeaponInfo = isPrimaryWeapon ? primaryWeaponInfo : secondaryWeaponInfo;
            Push(ManagerEvents.UpdateUi_AmmoInfo, currentWeaponInfo.BulletsLeft, currentWeaponInfo.ClipsLeft);
        }

        #endregion AmmoBox
    }
}
