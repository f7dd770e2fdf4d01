/*
 * Mirrors a remote opponent's weapons from server events. Setup looks up the character's primary
 * and secondary weapon ids. InitCurrentWeapon loads both WeaponData assets, builds fresh ammo
 * counters, picks the current weapon by isPrimaryWeapon, and places the bullet spawn point and
 * second arm for it. Fire, grenade and reload events then spawn bullets, shells and grenades
 * through the shared CharacterWeaponActor and push sound events, using the packet's values rather
 * than local state.
 */
using UnityEngine;
using ManagerActorFramework;
using ManagerActorFramework.Core;
using TelneMex.BattleMedal.SocketIO;

namespace TelneMex.BattleMedal
{
	public class OpponentWeaponActor : Actor<OpponentsManager>
	{
		[Header ("# Second Arm #")]
		public GameObject SecondArmL;

		[Header ("# Spawn Points #")]
		public Transform BulletSpawnPoint;

		CharacterManager _characterManager;

		[HideInInspector]public string primaryWeaponId;
		[HideInInspector]public string secondaryWeaponId;

		[HideInInspector]public bool isPrimaryWeapon;
		WeaponType currentWeaponType;

		BulletData currentBulletData;

		public WeaponData primaryWeaponData = new WeaponData ();
		public WeaponData secondaryWeaponData = new WeaponData ();
		public WeaponData currentWeaponData = new WeaponData ();

		WeaponInfo primaryWeaponInfo = new WeaponInfo ();
		WeaponInfo secondaryWeaponInfo = new WeaponInfo ();
		WeaponInfo currentWeaponInfo = new WeaponInfo ();

		public void Setup(CharacterManager characterManager, bool isPrimaryWeapon, Character character)
		{
			_characterManager = characterManager;

			this.isPrimaryWeapon = isPrimaryWeapon;
			// Both ids come from the character asset, so the weapon pair is fixed per character;
			// only which one is current varies.
			primaryWeaponId = Singleton<AssetManager> .Instance.Get_Character(character).CharacterData.PrimaryWeaponId;
			secondaryWeaponId = Singleton<AssetManager> .Instance.Get_Character(character).CharacterData.SecondaryWeaponId;

			InitCurrentWeapon ();
		}

        public void InitCurrentWeapon()
        {
			// Each call builds new WeaponInfo objects with BulletsLeft at BulletsPerClip and
			// ClipsLeft at NumberOfClips. Counters therefore start full after every call, whether
			// it comes from Setup or from OnWeaponChange.
			primaryWeaponData = Singleton<AssetManager> .Instance.Get_Weapon(primaryWeaponId).WeaponData;
			primaryWeaponInfo = new WeaponInfo ();
			primaryWeaponInfo.BulletsLeft = primaryWeaponData.WeaponStatistic.BulletsPerClip;
			primaryWeaponInfo.ClipsLeft = primaryWeaponData.WeaponStatistic.NumberOfClips;

			secondaryWeaponData = Singleton<AssetManager> .Instance.Get_Weapon(secondaryWeaponId).WeaponData;
			secondaryWeaponInfo = new WeaponInfo ();
			secondaryWeaponInfo.BulletsLeft = secondaryWeaponData.WeaponStatistic.BulletsPerClip;
			secondaryWeaponInfo.ClipsLeft = secondaryWeaponData.WeaponStatistic.NumberOfClips;

            currentWeaponData = isPrimaryWeapon ? primaryWeaponData : secondaryWeaponData;
			currentWeaponInfo = isPrimaryWeapon ? primaryWeaponInfo : secondaryWeaponInfo;

			currentWeaponType = currentWeaponData.WeaponType;
            {//Weapon
				_characterManager.CharacterWeaponActor.InitCurrentWeapon (currentWeaponType, currentWeaponData.Id);
				//BulletSpawnPoint
				Vector2 bullet_SpawnPos = new Vector2(currentWeaponData.Positions.Bullet_SpawnPos.posX, currentWeaponData.Positions.Bullet_SpawnPos.posY);
				// The spawn point is set in local space, so it moves with the character's
				// transform.
				BulletSpawnPoint.transform.localPosition = bullet_SpawnPos;
				//WeaponAnim
				_characterManager.WeaponAngleActor.Setup(currentWeaponData.WeaponType);

				// A pistol leaves SecondArmL where it is; every other weapon type moves it to the
				// weapon's ArmL offset.
				if (currentWeaponType != WeaponType.Pistol)
				{
					//ArmL
					Vector2 armLSpawnPoint = new Vector2 (currentWeaponData.Positions.ArmL_SpawnPos.posX, currentWeaponData.Positions.ArmL_SpawnPos.posY);
					SecondArmL.transform.localPosition = armLSpawnPoint;
				}
            }
        }

        public void OnFire(ShootExportData shootExportData)
        {
			// Bullet count, owner, bullet data and direction all come from the packet; only the
			// spawn transform is local.
			_characterManager.CharacterWeaponActor.SpawnBullets (shootExportData.bullets, shootExportData.playerId, shootExportData.bulletData, shootExportData.facingRight, BulletSpawnPoint);
			// The shell gets the packet's position as a Vector2 and its angle as a z rotation,
			// plus the raw angle, force and torque.
			_characterManager.CharacterWeaponActor.SpawnShell (GetPos (shootExportData.shellSpawnPos.posX, shootExportData.shellSpawnPos.posY), GetZRot(shootExportData.shellAngle), shootExportData.bulletData.BulletType, shootExportData.shellAngle, shootExportData.shellAddForce, shootExportData.shellTorque, shootExportData.facingRight);
            // The sound is placed at the muzzle's world position.
            Push(ManagerEvents.ShootSoundFx, shootExportData.bulletData.BulletType, BulletSpawnPoint.position);
        }

        public void OnGrenade(ExportGrenadeSpawnData exportGrenadeSpawnData)
        {
			GrenadeSpawnData grenadeSpawnData = new GrenadeSpawnData ();
			grenadeSpawnData.spawnPos = exportGrenadeSpawnData.spawnPos;
			grenadeSpawnData.angle = exportGrenadeSpawnData.angle;
			grenadeSpawnData.throwForce = exportGrenadeSpawnData.throwForce;
			grenadeSpawnData.isFacingRight = exportGrenadeSpawnData.isFacingRight;
			// The first argument is the local BulletSpawnPoint's world position; the packet's
			// spawnPos travels inside grenadeSpawnData.
			_characterManager.CharacterWeaponActor.SpawnGrenade (BulletSpawnPoint.position, grenadeSpawnData, exportGrenadeSpawnData.ownerId);
        }

		public void OnWeaponChange(bool _isPrimaryWeapon)
		{
			// The old flag decides which slot receives currentWeaponInfo, so this must happen
			// before isPrimaryWeapon is overwritten.
			if (isPrimaryWeapon)
			{
				primaryWeaponInfo = currentWeaponInfo;
			}
			else
			{
				secondaryWeaponInfo = currentWeaponInfo;	
			}

			isPrimaryWeapon = _isPrimaryWeapon;
			InitCurrentWeapon ();
		}

        public void OnReload()
        {
            // The reload sound is keyed by weapon type and placed at the actor's position.
            Push(ManagerEvents.ReloadSoundFx, currentWeaponType, transform.position);
        }

		Vector2 GetPos(float posX, float posY)
		{
			return new Vector2 (posX, posY);
		}
		Quaternion GetZRot(float angle)
		{
			return Quaternion.Euler (0, 0, angle);
		}
    }
}
