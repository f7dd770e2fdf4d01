/*
 * Runs a bot's weapons from BotManager events. Setup loads the character's two weapon ids,
 * prepares the selected weapon and fills both ammo slots, then subscribes handlers for fire,
 * weapon change, reload and grenade. Each shot builds one or seven bullets, hands them and an
 * ejected shell to the CharacterWeaponActor, and pushes sound and knockback events. Weapon change
 * and reload work in two steps: a request is pushed, and a flag blocks repeats until a success or
 * error handler clears it. A successful reload runs a timed coroutine that refills the clip.
 */
using System.Collections;
using System.Collections.Generic;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class BotWeaponActor : Actor<BotManager>
    {
        [Header("# Second Arm #")]
        public GameObject SecondArmL;

        [Header("# Spawn Points #")]
        public Transform BulletSpawnPoint;
        public Transform ShellSpawnPoint;

        /// <summary>
        /// Earliest Time.time at which the next shot may be fired.
        /// </summary>
        private float _nextFire;

        /// <summary>
        /// True while the Reload coroutine waits; _Fire ignores calls in that time.
        /// </summary>
        private bool _isReloading;
        /// <summary>
        /// Set while a reload or weapon change request waits for its success or error reply, so
        /// repeated requests are dropped.
        /// </summary>
        private bool _reloadRequest;
        private bool _changeRequest;

        private CharacterManager _characterManager;

        /// <summary>
        /// InitCurrentWeapon replaces the slot data from AssetManager; currentWeaponData is set to
        /// whichever slot isPrimaryWeapon selects.
        /// </summary>
        public WeaponData primaryWeaponData = new WeaponData();
        public WeaponData secondaryWeaponData = new WeaponData();
        public WeaponData currentWeaponData = new WeaponData();

        /// <summary>
        /// Ammo per slot: bullets in the clip and spare clips.
        /// </summary>
        WeaponInfo primaryWeaponInfo = new WeaponInfo();
        WeaponInfo secondaryWeaponInfo = new WeaponInfo();
        WeaponInfo currentWeaponInfo = new WeaponInfo();

        [HideInInspector]
        public string primaryWeaponId, secondaryWeaponId;

        [HideInInspector]
        public bool isPrimaryWeapon;

        public bool canFire { get; private set; }

        WeaponType currentWeaponType;
        BulletData currentBulletData;

        public void Setup(CharacterManager characterManager, bool isPrimaryWeapon, Character character)
        {
            _characterManager = characterManager;
            this.isPrimaryWeapon = isPrimaryWeapon;

            // The ids must be set before InitCurrentWeapon, which looks up both weapons by these
            // ids.
            primaryWeaponId = Singleton<AssetManager>.Instance.Get_Character(character).CharacterData.PrimaryWeaponId;
            secondaryWeaponId = Singleton<AssetManager>.Instance.Get_Character(character).CharacterData.SecondaryWeaponId;

            _nextFire = 0f;
            _isReloading = false;
            _reloadRequest = false;
            _changeRequest = false;

            // This runs before the ammo fill because it loads the weapon data whose clip sizes the
            // fill reads.
            InitCurrentWeapon();

            // Both weapons start full here; a weapon change keeps each one's ammo.
            primaryWeaponInfo.BulletsLeft = primaryWeaponData.WeaponStatistic.BulletsPerClip;
            primaryWeaponInfo.ClipsLeft = primaryWeaponData.WeaponStatistic.NumberOfClips;
            secondaryWeaponInfo.BulletsLeft = secondaryWeaponData.WeaponStatistic.BulletsPerClip;
            secondaryWeaponInfo.ClipsLeft = secondaryWeaponData.WeaponStatistic.NumberOfClips;
            // Subscribing last means no event reaches a weapon that is only partly set up.
            Listen(true);
        }

        /// <summary>
        /// Listen(false) removes the same four handlers.
        /// </summary>
        void Listen(bool status)
        {
            if (status)
            {
                MonoBehaviorHelper<BotManager>.Instance.Subscribe(ManagerEvents._Fire, _Fire);
                MonoBehaviorHelper<BotManager>.Instance.Subscribe(ManagerEvents._WeaponChange, _WeaponChange);
                MonoBehaviorHelper<BotManager>.Instance.Subscribe(ManagerEvents._Reload, _Reload);
                MonoBehaviorHelper<BotManager>.Instance.Subscribe(ManagerEvents._Grenade, _Grenade);
            }
            else
            {
                MonoBehaviorHelper<BotManager>.Instance.Unsubscribe(ManagerEvents._Fire, _Fire);
                MonoBehaviorHelper<BotManager>.Instance.Unsubscribe(ManagerEvents._WeaponChange, _WeaponChange);
                MonoBehaviorHelper<BotManager>.Instance.Unsubscribe(ManagerEvents._Reload, _Reload);
                MonoBehaviorHelper<BotManager>.Instance.Unsubscribe(ManagerEvents._Grenade, _Grenade);
            }
        }

        public void CanFire(bool status)
        {
            canFire = status;
        }
        
        /// <summary>
        /// Each call reloads both weapons from AssetManager, then applies the selected one with the
        /// ammo its slot kept.
        /// </summary>
        public void InitCurrentWeapon()
        {
            primaryWeaponData = Singleton<AssetManager>.Instance.Get_Weapon(primaryWeaponId).WeaponData;

            secondaryWeaponData = Singleton<AssetManager>.Instance.Get_Weapon(secondaryWeaponId).WeaponData;

            currentWeaponData = isPrimaryWeapon ? primaryWeaponData : secondaryWeaponData;
            currentWeaponInfo = isPrimaryWeapon ? primaryWeaponInfo : secondaryWeaponInfo;

            currentWeaponType = currentWeaponData.WeaponType;

            // Tells the character which weapon to show, then places the bullet and shell spawn
            // points at that weapon's offsets, local to their parents.
            _characterManager.CharacterWeaponActor.InitCurrentWeapon(currentWeaponType, currentWeaponData.Id);

            Vector2 BulletSpawnPos = new Vector2(currentWeaponData.Positions.Bullet_SpawnPos.posX, currentWeaponData.Positions.Bullet_SpawnPos.posY);
            BulletSpawnPoint.transform.localPosition = BulletSpawnPos;

            Vector2 ShellSpawnPos = new Vector2(currentWeaponData.Positions.Shell_SpawnPos.posX, currentWeaponData.Positions.Shell_SpawnPos.posY);
            ShellSpawnPoint.transform.localPosition = ShellSpawnPos;

            _characterManager.WeaponAngleActor.Setup(currentWeaponData.WeaponType);

            // For a pistol the second arm stays where it is; any other weapon places it at its own
            // left-arm offset.
            if (currentWeaponType != WeaponType.Pistol)
            {
                Vector2 pos = new Vector2(currentWeaponData.Positions.ArmL_SpawnPos.posX, currentWeaponData.Positions.ArmL_SpawnPos.posY);
                SecondArmL.transform.localPosition = pos;
            }

            // Bullet stats are rebuilt after every weapon switch, so shots take the new weapon's
            // damage, speed and impact force.
            InitBulletData();
        }

        void InitBulletData()
        {
            currentBulletData = new BulletData();

            currentBulletData.BulletType = currentWeaponType;

            currentBulletData.BulletStatistic.Damage = currentWeaponData.WeaponStatistic.Damage;
            currentBulletData.BulletStatistic.Speed = currentWeaponData.WeaponStatistic.Speed;
            currentBulletData.BulletStatistic.BulletImpactForce = currentWeaponData.WeaponStatistic.BulletImpactForce;
        }

        Bullet GetOneBullet()
        {
            Bullet newBullet = new Bullet();

            float weaponAccuracy = currentWeaponData.WeaponStatistic.Accuracy;

            float angle = BulletSpawnPoint.eulerAngles.z;

            // Spread is centred on the barrel angle, with an extra 0.1 degrees on the upper bound.
            // At 30 degrees and accuracy 2, angles fall between 28 and 32.1.
            angle = Random.Range(angle - weaponAccuracy, angle + weaponAccuracy + 0.1f);

            newBullet.angle = angle;

            PosData bulletSpawnPos = new PosData();
            bulletSpawnPos = bulletSpawnPos.Transformation(BulletSpawnPoint.position);

            newBullet.spawnPos = bulletSpawnPos;
            return newBullet;
        }

        List<Bullet> GetBulletList()
        {
            List<Bullet> _bullets = new List<Bullet>();

            // insert a bullet whatever weapon type is
            _bullets.Add(GetOneBullet());

            // A shotgun adds six more, for seven bullets per shot, each with its own random
            // spread.
            if (currentWeaponType == WeaponType.Shotgun)
            {
                for (int i = 0; i < 6; i++)
                {
                    _bullets.Add(GetOneBullet());
                }
            }

            return _bullets;
        }

        void SpawnBullet()
        {
            // One round is used per shot, including a shotgun's seven bullets.
            currentWeaponInfo.BulletsLeft--;

            List<Bullet> _bullets = GetBulletList();

            // The owner id passed with the bullets is the local user's id from UserManager.
            _characterManager.CharacterWeaponActor.SpawnBullets(_bullets, Singleton<UserManager>.Instance.userId, currentBulletData, _characterManager.isFacingRight, BulletSpawnPoint);

            float shellAngle = GetShellAngle();
                       
            _characterManager.CharacterWeaponActor.SpawnShell(ShellSpawnPoint.position, ShellSpawnPoint.rotation, currentWeaponType, shellAngle, currentWeaponData.WeaponStatistic.ShellAddForce, GetShellTorque(currentWeaponData.WeaponStatistic.ShellTorque), _characterManager.isFacingRight);

            PosData _shellPos = new PosData();

            _shellPos.posX = ShellSpawnPoint.position.x;
            _shellPos.posY = ShellSpawnPoint.position.y;

            SendShootData(_bullets, _shellPos, shellAngle, currentWeaponData.WeaponStatistic.ShellAddForce, currentWeaponData.WeaponStatistic.ShellTorque, _characterManager.isFacingRight);

            Push(ManagerEvents.ShootSoundFx, new object[] { currentWeaponData.WeaponType, BulletSpawnPoint.position });
            // Knockback receives the weapon's force and its rate of fire.
            Push(ManagerEvents.PlayerKnockback, new object[] { currentWeaponData.WeaponStatistic.KnockbackForce, currentWeaponData.WeaponStatistic.RateOfFire });
        }

        float GetShellAngle()
        {
            // Fixed angles: 135 degrees facing right, 45 facing left.
            return _characterManager.isFacingRight ? 135 : 45;
        }

        float GetShellTorque(float torque)
        {
            // Torque is mirrored when facing left: 5 becomes -5, so the shell spins the other way.
            return _characterManager.isFacingRight ? torque : (torque * -1f);
        }

        public void SendShootData(List<Bullet> bullets, PosData shellSpawnPos, float shellAngle, float shellAddForce, float shellTorque, bool facingRight)
        {
            return;
        }

        void _Fire(params object[] args)
        {
            // Nothing fires without permission from CanFire, or during a reload.
            if (!canFire || _isReloading) return;
            // An empty clip with spare clips requests a reload; an empty clip with no clips left
            // ends the call.
            if (currentWeaponInfo.BulletsLeft <= 0 && currentWeaponInfo.ClipsLeft > 0)
            {
                _Reload();
            }
            else if (currentWeaponInfo.BulletsLeft <= 0 && currentWeaponInfo.ClipsLeft <= 0)
            {
                return;
            }

            // With a positive RateOfFire, one shot is made and _nextFire moves past Time.time, so
            // calls before that time do nothing. Example: a rate of 0.1 at time 5.0 blocks further
            // shots until 5.1.
            while (Time.time > _nextFire)
            {
                SpawnBullet();
                _nextFire = Time.time + currentWeaponData.WeaponStatistic.RateOfFire;
            }
        }

        void _WeaponChange(params object[] args)
        {
            
            // While a change is in flight, further requests are ignored.
            if (_changeRequest) return;

            _changeRequest = true;

            Push(ManagerEvents.EmitPlayerWeaponChange);
        }

        void PlayerWeaponChangeSuccess(params object[] args)
        {
            _changeRequest = false;

            // args[0] is the slot to switch to.
            bool _isPrimaryWeapon = (bool)args[0];

            // The ammo of the weapon being left is saved to its slot before isPrimaryWeapon
            // changes, so switching back keeps that count.
            if (isPrimaryWeapon)
            {
                primaryWeaponInfo = currentWeaponInfo;
            }
            else
            {
                secondaryWeaponInfo = currentWeaponInfo;
            }

            isPrimaryWeapon = _isPrimaryWeapon;

            InitCurrentWeapon();
        }

        void PlayerWeaponChangeError(params object[] args)
        {
            _changeRequest = false;

            Debug.LogError("HATA: PlayerWeaponChangeError!");
        }

        void _Reload(params object[] args)
        {
            // A reload is ignored while another is requested or running.
            if (_reloadRequest || _isReloading) return;

            _reloadRequest = true;

            Push(ManagerEvents.EmitPlayerWeaponReload);
        }

        void PlayerWeaponReloadSuccess(params object[] args)
        {
            _reloadRequest = false;

            StartCoroutine(Reload());
        }

        void PlayerWeaponReloadError(params object[] args)
        {
            _reloadRequest = false;

            Debug.LogError("HATA: PlayerWeaponReloadError!");
        }

        IEnumerator Reload()
        {
            // Guards against two reload waits overlapping.
            if (_isReloading) yield break;

            _isReloading = true;

            Push(ManagerEvents.ReloadSoundFx, new object[] { currentWeaponData.WeaponType, transform.position });

            // Ammo refills only after ReloadTime seconds; the spare clip count then drops by one.
            yield return new WaitForSeconds(currentWeaponData.WeaponStatistic.ReloadTime);

            currentWeaponInfo.BulletsLeft = currentWeaponData.WeaponStatistic.BulletsPerClip;
            currentWeaponInfo.ClipsLeft--;

            _isReloading = false;
        }

        void _Grenade(params object[] args)
        {
            // args[0] is cast to float, so the event must carry a float ratio.
            float throwForceRatio = (float)args[0];

            // At least one grenade is required in the player's data.
            if (Singleton<PlayerManager>.Instance.playerData.grenadeAmount < 1) return;

            // Example: a ratio of 0.3 gives 300, which is raised to the 500 minimum, then becomes
            // 750 if moving. A ratio of 0.8 gives 800, or 1200 while moving.
            float throwForce = throwForceRatio * 1000;

            throwForce = throwForce < 500 ? 500 : throwForce;

            // The moving state is read from PlayerManager's player actor.
            bool isMoving = Singleton<PlayerManager>.Instance.playerActor.PlayerControllerActor._isMoving;

            throwForce = isMoving ? throwForce * 1.5f : throwForce;

            // The spawn position, barrel angle, force and facing are gathered into grenade spawn
            // data.
            PosData _bulletSpawnPos = new PosData();
            _bulletSpawnPos = _bulletSpawnPos.Transformation(BulletSpawnPoint.position);

            GrenadeSpawnData grenadeSpawnData = new GrenadeSpawnData();
            grenadeSpawnData.spawnPos = _bulletSpawnPos;
            grenadeSpawnData.angle = BulletSpawnPoint.eulerAngles.z;
            grenadeSpawnData.throwForce = throwForce;
            grenadeSpawnData.isFacingRight = _characterManager.isFacingRight;
        }
    }
}
