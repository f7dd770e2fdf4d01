/*
 * Turns a bullet-destroy request into an effect choice. When pulled with BulletDestroyProcess, it
 * unpacks five positional arguments, maps the hit object's tag to an effect kind, and republishes
 * everything as BulletDestroyEffect. Other events are ignored, and OnPull returns true for every
 * event.
 */
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class BattlePrefabsManager : Manager<BattlePrefabsManager>
    {
        public override bool OnPull(ManagerEvents managerEvent, params object[] arguments)
        {
            if (managerEvent == ManagerEvents.BulletDestroyProcess)
            {
                // Arguments are read by position and cast. The order must be tag, weapon type, hit
                // position, hit rotation and on-character flag, otherwise a cast or index fails.
                string tag = (string)arguments[0];
                WeaponType weaponType = (WeaponType)arguments[1];
                Vector3 hitPosition = (Vector3)arguments[2];
                Quaternion hitRotation = (Quaternion)arguments[3];
                bool onCharacter = (bool)arguments[4];

                Publish(ManagerEvents.BulletDestroyEffect, BulletDestroyEffect(tag), weaponType, hitPosition, hitRotation, onCharacter);
            }

            return true;
        }

        BulletDestroyEffects BulletDestroyEffect(string objTag)
        {
            // Tags are matched exactly and case-sensitively, so "Ground" would fall through to the
            // unknown effect. Platform and Obstacle share one effect.
            switch (objTag)
            {
                case "Player": return BulletDestroyEffects.BulletDestroy_GetDamage;
                case "Opponent": return BulletDestroyEffects.BulletDestroy_HitDamage;
                case "Platform": return BulletDestroyEffects.BulletDestroy_HitPlatform;
                case "Obstacle": return BulletDestroyEffects.BulletDestroy_HitPlatform;
                case "Wall": return BulletDestroyEffects.BulletDestroy_HitWall;
                case "ground": return BulletDestroyEffects.BulletDestroy_HitGround;
                default: return BulletDestroyEffects.BulletDestroy_Unkown;
            }
        }
    }
}
