/*
 * Turns bullet and grenade destruction events into on-screen visual effects. On Start it
 * subscribes two handlers to events of the BattlePrefabsManager singleton. Each handler unpacks a
 * positional object array, picks an Effect_Asset from the AssetManager item list and passes it to
 * ShowEffect. Bullet effects are chosen in two steps, first by what the bullet hit and then by
 * weapon category, while grenades always use one explosion asset. ShowEffect spawns the prefab,
 * gives it its lifetime, mirrors it horizontally and publishes a sound event so a subscriber can
 * play the asset's audio.
 */
using System;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class EffectsManager : ManagerActorFramework.Manager<EffectsManager>
    {
        #region UNITY METHODS
        private void Start()
        {
            Listen();
        }
        #endregion

        #region METHODS
        /// <summary>
        /// Both handlers are attached to events of the BattlePrefabsManager singleton, not to this
        /// manager's own events.
        /// </summary>
        private void Listen()
        {
            Singleton<BattlePrefabsManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.BulletDestroyEffect, BulletDestroyEffect);
            Singleton<BattlePrefabsManager>.Instance.Subscribe(ManagerActorFramework.ManagerEvents.GrenadeDestroyEffect, GrenadeDestroyEffect);
        }

        private void BulletDestroyEffect(object[] args)
        {
            // Arguments are read by position, so the publisher has to send exactly this order:
            // destroy kind, weapon type, position, rotation, facing flag. A different order or
            // boxed type makes these casts throw InvalidCastException.
            BulletDestroyEffects effectType = (BulletDestroyEffects)args[0];
            WeaponType bulletType = (WeaponType)args[1];
            Vector3 pos = (Vector3)args[2];
            Quaternion rot = (Quaternion)args[3];
            bool facingRight = (bool)args[4];

            // Each hit kind has its own lookup method taking the weapon type, and all of them
            // share ShowEffect, so a new hit kind needs a case here plus a matching lookup.
            switch (effectType)
            {
                case BulletDestroyEffects.BulletDestroy_HitDamage:
                {
                    ShowEffect(GetEffect_HitDamage(bulletType), pos, rot, facingRight);
                    break;
                }
                case BulletDestroyEffects.BulletDestroy_GetDamage:
                {
                    ShowEffect(GetEffect_GetDamage(bulletType), pos, rot, facingRight);
                    break;
                }
                case BulletDestroyEffects.BulletDestroy_HitPlatform:
                {
                    ShowEffect(GetEffect_HitPlatform(bulletType), pos, rot, facingRight);
                    break;
                }
                case BulletDestroyEffects.BulletDestroy_HitWall:
                {
                    ShowEffect(GetEffect_HitWall(bulletType), pos, rot, facingRight);
                    break;
                }
                case BulletDestroyEffects.BulletDestroy_HitGround:
                {
                    ShowEffect(GetEffect_HitGround(bulletType), pos, rot, facingRight);
                    break;
                }
                // An unknown destroy kind produces no effect and no log, unlike a missing asset,
                // which ShowEffect reports.
                case BulletDestroyEffects.BulletDestroy_Unkown:
                    break;
            }
        }

        private void GrenadeDestroyEffect(object[] args)
        {
            // Grenade events carry only position and rotation, at indexes 0 and 1.
            Vector3 pos = (Vector3)args[0];
            Quaternion rot = (Quaternion)args[1];

            Effect_Asset effectAsset = Singleton<AssetManager>.Instance.ItemList.GrenadeAsset.Explosion_effect;
            // Facing is passed as true, so ShowEffect always sets the explosion's x scale to -1.
            ShowEffect(effectAsset, pos, rot, true);
        }

        // Effects *************************************

        private Effect_Asset GetEffect_HitDamage(WeaponType bulletType)
        {
            // Maps the weapon type to its category in the item list and returns that category's
            // hit-damage asset. A weapon type with no case here yields null, which ShowEffect logs
            // and skips. The lookups below follow the same pattern for the other hit kinds.
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return Singleton<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitDamage;
                case WeaponType.Shotgun:
                    return Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitDamage;
                case WeaponType.Smg:
                    return Singleton<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitDamage;
                case WeaponType.Lmg:
                    return Singleton<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitDamage;
                case WeaponType.Sniper:
                    return Singleton<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitDamage;
            }

            return null;
        }

        /// <summary>
        /// Same weapon-to-category mapping, returning each category's get-damage asset.
        /// </summary>
        private Effect_Asset GetEffect_GetDamage(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return Singleton<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_GetDamage;
                case WeaponType.Shotgun:
                    return Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_GetDamage;
                case WeaponType.Smg:
                    return Singleton<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_GetDamage;
                case WeaponType.Lmg:
                    return Singleton<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_GetDamage;
                case WeaponType.Sniper:
                    return Singleton<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_GetDamage;
            }

            return null;
        }

        private Effect_Asset GetEffect_HitPlatform(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return Singleton<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitPlatform;
                case WeaponType.Shotgun:
                    return Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitPlatform;
                case WeaponType.Smg:
                    return Singleton<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitPlatform;
                case WeaponType.Lmg:
                    return Singleton<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitPlatform;
                case WeaponType.Sniper:
                    return Singleton<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitPlatform;
            }

            return null;
        }

        private Effect_Asset GetEffect_HitWall(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return Singleton<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitWall;
                case WeaponType.Shotgun:
                    return Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitWall;
                case WeaponType.Smg:
                    return Singleton<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitWall;
                case WeaponType.Lmg:
                    return Singleton<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitWall;
                case WeaponType.Sniper:
                    return Singleton<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitWall;
            }

            return null;
        }

        private Effect_Asset GetEffect_HitGround(WeaponType bulletType)
        {
            switch (bulletType)
            {
                case WeaponType.Pistol:
                    return Singleton<AssetManager>.Instance.ItemList.Pistol_Category.BulletDestroy_HitGround;
                case WeaponType.Shotgun:
                    return Singleton<AssetManager>.Instance.ItemList.Shotgun_Category.BulletDestroy_HitGround;
                case WeaponType.Smg:
                    return Singleton<AssetManager>.Instance.ItemList.Smg_Category.BulletDestroy_HitGround;
                case WeaponType.Lmg:
                    return Singleton<AssetManager>.Instance.ItemList.Lmg_Category.BulletDestroy_HitGround;
                case WeaponType.Sniper:
                    return Singleton<AssetManager>.Instance.ItemList.Sniper_Category.BulletDestroy_HitGround;
            }

            return null;
        }

        private void ShowEffect(Effect_Asset effectAsset, Vector3 pos, Quaternion rot, bool facingRight)
        {
            // A null asset, or one with no prefab, is logged and skipped instead of throwing
            // inside the event handler.
            if (effectAsset == null || effectAsset.EffectObj == null)
            {
                Debug.LogError("EffectAsset is null!");
                return;
            }

            // The prefab is spawned at the event's position and rotation with no parent.
            GameObject effectObj = Instantiate(effectAsset.EffectObj, pos, rot);
            Effect effect = effectObj.GetComponent<Effect>();

            // The asset's DestroyTime is handed to the Effect component through Setup, so the
            // prefab needs an Effect component on its root object.
            effect.Setup(effectAsset.DestroyTime);

            Vector3 localScale = effectObj.transform.localScale;
            // The x scale is overwritten with exactly -1 when facing right and 1 otherwise, while
            // y and z keep the prefab's values; a prefab scaled (2, 2, 1) becomes (-1, 2, 1) when
            // facingRight is true.
            localScale.x = (facingRight) ? -1 : 1;
            effectObj.transform.localScale = localScale;

            // Sound is not played here: the asset's audio, position and rotation are published as
            // EffectSoundFx for whichever manager subscribes.
            Publish(ManagerActorFramework.ManagerEvents.EffectSoundFx, effectAsset.EffectAudio, pos, rot);
        }
        #endregion
    }
}
