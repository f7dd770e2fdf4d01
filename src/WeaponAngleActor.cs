/*
 * Aims a character's weapon. A default angle chosen by weapon type is written into the weapon's
 * local z rotation. The hand's z rotation then follows joystick or mouse input, offset by the
 * negative of that default and clamped between the configured minimum and maximum. Both aim
 * methods return the angle they applied.
 */
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class WeaponAngleActor : Actor<CharacterManager>
    {
        [Header("# Required Components #")] 
        public Transform RightHandObj;
        public Transform WeaponObj;
        public Transform BulletSpawnObj;
        
        /// <summary>
        /// 40 is used until Setup or Change_DefaultWeaponAngle is called.
        /// </summary>
        private float _selectedWeaponAngle = 40f;

        public void Setup(WeaponType weaponType)
        {
            Change_DefaultWeaponAngle(weaponType);
        }

        public void Change_DefaultWeaponAngle(WeaponType weaponType)
        {
            // There is no default case: a weapon type not listed keeps the previous angle, which
            // is still reapplied below.
            switch (weaponType)
            {
                case WeaponType.Pistol:
                    _selectedWeaponAngle = WeaponAndHeadAngles.DefaultAnglePistol;
                    break;
                case WeaponType.Shotgun:
                    _selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleShotgun;
                    break;
                case WeaponType.Smg:
                    _selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleSmg;
                    break;
                case WeaponType.Lmg:
                    _selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleLmg;
                    break;
                case WeaponType.Sniper:
                    _selectedWeaponAngle = WeaponAndHeadAngles.DefaultAngleSniper;
                    break;
            }
            
            Change_WeaponAngle();
        }

        private void Change_WeaponAngle()
        {
            // Keeps the weapon's current x and y rotation and replaces only z.
            Quaternion rotation = Quaternion.Euler(WeaponObj.localRotation.eulerAngles.x, WeaponObj.localRotation.eulerAngles.y, _selectedWeaponAngle);
            WeaponObj.localRotation = rotation;
        }
        
        public float JoystickWeaponAngle(float joystickVertical)
        {
            // Input is scaled by 25 degrees and shifted by the negative default. Example: vertical
            // 1 with default 40 gives 25 - 40 = -15; vertical -1 gives -65. The result is then
            // clamped.
            float angle = (joystickVertical * 25.0f) + (_selectedWeaponAngle * -1);
            angle = Mathf.Clamp(angle, WeaponAndHeadAngles.MinWeaponAngle, WeaponAndHeadAngles.MaxWeaponAngle);
            Quaternion rotation = Quaternion.Euler(0f, 0f, angle);
            RightHandObj.localRotation = rotation;
            
            return angle;
        }

        public float WasdWeaponAngle()
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // Atan of the vertical distance from the muzzle to the mouse lies strictly between
            // -π/2 and π/2, so times 25 it stays within about ±39.3. Example: an offset of 1 gives
            // 0.785 × 25 ≈ 19.6, and with default 40 that is about -20.4 before clamping.
            float mouseWA = Mathf.Atan(mousePosition.y - BulletSpawnObj.position.y);
            float angle = (mouseWA * 25.0f) + (_selectedWeaponAngle * -1);
            angle = Mathf.Clamp(angle, WeaponAndHeadAngles.MinWeaponAngle, WeaponAndHeadAngles.MaxWeaponAngle);
            Quaternion rotation = Quaternion.Euler(0f, 0f, angle);
            RightHandObj.localRotation = rotation;
            
            return angle;
        }
    }
}
