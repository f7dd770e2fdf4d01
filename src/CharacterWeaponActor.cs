/*
 * Spawns a character's weapon effects (bullets, a muzzle flash, ejected shells and grenades) as
 * instances of prefabs taken from the asset manager. InitCurrentWeapon has to run before spawning,
 * because it picks the bullet, muzzle and shell prefabs for the weapon type, swaps the weapon
 * sprite and chooses which left-arm object is visible. Every spawned object has its x scale set to
 * +1 or -1 from a facing flag, and shells and grenades are pushed through their Rigidbody2D along
 * an angle given in degrees.
 */
using ManagerActorFramework;
using System.Collections.Generic;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterWeaponActor : Actor<CharacterManager>
    {
        [Header("# Weapon Img #")]
        public SpriteRenderer Weapon_Img;

        [Header("# Arms #")]
        public GameObject ArmL;
        public GameObject SecondArmL;

        /// <summary>
        /// Filled by InitPrefabs: the grenade prefab is loaded once and kept, while the other three
        /// are replaced on each weapon change.
        /// </summary>
        private GameObject _bulletPrefab,
                           _muzzlePrefab,
                           _shellPrefab,
                           _grenadePrefab;

        /// <summary>
        /// On death ArmL is shown whatever weapon was held.
        /// </summary>
        public void Dead() => ArmL.SetActive(true);

        public void InitCurrentWeapon(WeaponType weaponType, string weaponId)
        {
            InitPrefabs(weaponType);
            Weapon_Img.sprite = Singleton<AssetManager>.Instance.Get_Weapon(weaponId).Main_img;

            // ArmL is shown only for pistols and SecondArmL for every other type, so exactly one
            // of the two is active after the call.
            ArmL.SetActive(weaponType == WeaponType.Pistol);
            SecondArmL.SetActive(!(weaponType == WeaponType.Pistol));
        }

        private void InitPrefabs(WeaponType weaponType)
        {
            if (_grenadePrefab == null)
                _grenadePrefab = Singleton<AssetManager>.Instance.ItemList.GrenadeAsset.Grenade_Obj;
            switch(weaponType)
            {
                case WeaponType.Pistol:
                {
                    _bulletPrefab = Singleton<AssetManager>.Instance.ItemList.Pistol_Category.Bullet_Obj;
                    _muzzlePrefab = Singleton<AssetManager>.Instance.ItemList.Pistol_Category.Muzzle_Obj;
                    _shellPrefab = Singleton<AssetManager>.Instance.ItemList.Pistol_Category.Shell_Obj;
                    break;
                }

                case WeaponType.Shotgun:
                {
                    _bulletPrefab = Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.Bullet_Obj;
                    _muzzlePrefab = Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.Muzzle_Obj;
                    _shellPrefab = Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.Shell_Obj;
                    break;
                }

                case WeaponType.Smg:
                {
                    _bulletPrefab = Singleton<AssetManager>.Instance.ItemList.Smg_Category.Bullet_Obj;
                    _muzzlePrefab = Singleton<AssetManager>.Instance.ItemList.Smg_Category.Muzzle_Obj;
                    _shellPrefab = Singleton<AssetManager>.Instance.ItemList.Smg_Category.Shell_Obj;
                    break;
                }

                case WeaponType.Lmg:
                {
                    _bulletPrefab = Singleton<AssetManager>.Instance.ItemList.Lmg_Category.Bullet_Obj;
                    _muzzlePrefab = Singleton<AssetManager>.Instance.ItemList.Lmg_Category.Muzzle_Obj;
                    _shellPrefab = Singleton<AssetManager>.Instance.ItemList.Lmg_Category.Shell_Obj;
                    break;
                }

                case WeaponType.Sniper:
                {
                    _bulletPrefab = Singleton<AssetManager>.Instance.ItemList.Sniper_Category.Bullet_Obj;
                    _muzzlePrefab = Singleton<AssetManager>.Instance.ItemList.Sniper_Category.Muzzle_Obj;
                    _shellPrefab = Singleton<AssetManager>.Instance.ItemList.Sniper_Category.Shell_Obj;
                    break;
                }

                // For any other weapon type the three weapon prefabs keep whatever the previous
                // call left in them.
                default:
                    break;
            }
        }
        /// <summary>
        /// One bullet prefab instance is spawned per entry, at that entry's position and z angle,
        /// and all are initialised with the same bulletData and owner.
        /// </summary>
        public void SpawnBullets(List<Bullet> bullets, string ownerId, BulletData bulletData, bool isFacingRight, Transform bulletSpawnPoint)
        {
            for (int i = 0; i < bullets.Count; i++)
            {
                Vector2 pos = GetPos(bullets[i].spawnPos.posX, bullets[i].spawnPos.posY);
                Quaternion rot = GetZRot(bullets[i].angle);
                GameObject spawnedBullet = Instantiate(_bulletPrefab, pos, rot);
                spawnedBullet.name = "_bullet";
                SetDirection(spawnedBullet, isFacingRight);
                BulletActor bulletActor = spawnedBullet.GetComponent<BulletActor>();
                bulletActor.InitBullet(bulletData, ownerId, isFacingRight);

                // Only the first bullet makes a muzzle flash, so a shot with several bullets shows
                // one flash, placed at the spawn point and rotated like that first bullet.
                if (i == 0)
                    SpawnMuzzle(bulletSpawnPoint.position, rot, bulletSpawnPoint, bulletData.BulletType, isFacingRight);
            }
        }
        private void SpawnMuzzle(Vector2 spawnPos, Quaternion rot, Transform spawnPoint, WeaponType weaponType, bool isFacingRight)
        {
            if (_muzzlePrefab == null) return;
            GameObject spawnedMuzzle = Instantiate(_muzzlePrefab, spawnPos, rot);
            spawnedMuzzle.name = "_muzzle";
            SetDirection(spawnedMuzzle, isFacingRight);
            // Parenting to the spawn point makes the flash follow the weapon for its short life.
            spawnedMuzzle.transform.SetParent(spawnPoint);
            MuzzleActor muzzleActor = spawnedMuzzle.GetComponent<MuzzleActor>();
            muzzleActor.Init(weaponType);
        }

        public void SpawnShell(Vector2 spawnPos, Quaternion rot, WeaponType weaponType, float angle, float force, float torque, bool isFacingRight)
        {
            if (_shellPrefab == null) return;
            GameObject spawnedShell = Instantiate(_shellPrefab, spawnPos, rot);
            spawnedShell.name = "_shell";
            SetDirection(spawnedShell, isFacingRight);
            ShellActor shellActor = spawnedShell.GetComponent<ShellActor>();
            shellActor.InitShell(weaponType);
            Rigidbody2D shellRg = spawnedShell.GetComponent<Rigidbody2D>();
            // The push comes from the angle alone; facing only flips the shell's x scale.
            shellRg.AddForce(GetDirection(angle) * force);
            shellRg.AddTorque(torque);
        }
        /// <summary>
        /// Degrees to a unit vector: 0 gives (1, 0), 90 gives (0, 1), 180 gives (-1, 0).
        /// </summary>
        private Vector2 GetDirection(float angle)
        {
            float angleInRadians = angle * Mathf.Deg2Rad;
            float x = Mathf.Cos(angleInRadians);
            float y = Mathf.Sin(angleInRadians);
            return new Vector2(x, y);
        }
        public void SpawnGrenade(Vector2 spawnPos, GrenadeSpawnData grenadeSpawnData, string ownerId)
        {
            GameObject spawnedGrenade = Instantiate(_grenadePrefab, spawnPos, GetZRot(grenadeSpawnData.angle));
            spawnedGrenade.name = "_grenade";
            SetDirection(spawnedGrenade, grenadeSpawnData.isFacingRight);
            GrenadeActor grenadeActor = spawnedGrenade.GetComponent<GrenadeActor>();
            grenadeActor.InitGrenade(grenadeSpawnData, ownerId);

            Vector2 direction = GetDirection(grenadeSpawnData.angle);
            // Facing left mirrors the whole vector, y included: 30 degrees gives about (0.87, 0.5)
            // facing right and (-0.87, -0.5) facing left.
            direction *= grenadeSpawnData.isFacingRight ? 1 : -1;
            Rigidbody2D grenadeRg = spawnedGrenade.GetComponent<Rigidbody2D>();
            grenadeRg.AddForce(direction * grenadeSpawnData.throwForce, ForceMode2D.Force);
        }
        private Vector2 GetPos(float posX, float posY) => new Vector2(posX, posY);
        private Quaternion GetZRot(float angle) => Quaternion.Euler(0f, 0f, angle);
        /// <summary>
        /// Only the x scale is overwritten with +1 or -1, so a prefab x scale such as 2 is lost; y
        /// and z are kept.
        /// </summary>
        private void SetDirection(GameObject obj, bool isFacingRight)
        {
            Vector3 scale = obj.transform.localScale;
            scale.x = isFacingRight ? 1 : -1;
            obj.transform.localScale = scale;
        }
    }
}
