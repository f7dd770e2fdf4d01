/*
 * Minimum and maximum distances per weapon for five kinds of sound effect: firing, reloading,
 * shell ejection, bullet destruction and bullet damage. Every minimum is 1, and each maximum
 * depends only on the weapon: 25 for pistol, 35 for shotgun, SMG and LMG, and 50 for sniper, the
 * same in all five groups. Because these are const, their values are copied into any assembly that
 * reads them, and that assembly must be rebuilt after a change.
 */
namespace TelneMex.BattleMedal {
    public static class SoundDistances {
        /// <summary>
        /// The weapon prefixes follow the WeaponType members Pistol through Sniper; Unkown has no
        /// entry here.
        /// </summary>
        public const float Pistol_FireFx_MinDistance = 1f;
        public const float Pistol_FireFx_MaxDistance = 25f;
        public const float Shotgun_FireFx_MinDistance = 1f;
        public const float Shotgun_FireFx_MaxDistance = 35f;
        public const float Smg_FireFx_MinDistance = 1f;
        public const float Smg_FireFx_MaxDistance = 35f;
        public const float Lmg_FireFx_MinDistance = 1f;
        public const float Lmg_FireFx_MaxDistance = 35f;
        public const float Sniper_FireFx_MinDistance = 1f;
        /// <summary>
        /// Sniper has the largest range in every group: 50 against the pistol's 25, twice as far.
        /// </summary>
        public const float Sniper_FireFx_MaxDistance = 50f;

        /// <summary>
        /// Reload ranges repeat the firing ranges value for value, so editing one group alone
        /// leaves the groups out of step.
        /// </summary>
        public const float Pistol_ReloadFx_MinDistance = 1f;
        public const float Pistol_ReloadFx_MaxDistance = 25f;
        public const float Shotgun_ReloadFx_MinDistance = 1f;
        public const float Shotgun_ReloadFx_MaxDistance = 35f;
        public const float Smg_ReloadFx_MinDistance = 1f;
        public const float Smg_ReloadFx_MaxDistance = 35f;
        public const float Lmg_ReloadFx_MinDistance = 1f;
        public const float Lmg_ReloadFx_MaxDistance = 35f;
        public const float Sniper_ReloadFx_MinDistance = 1f;
        public const float Sniper_ReloadFx_MaxDistance = 50f;

        /// <summary>
        /// Shell ejection ranges are again identical to the firing ranges for each weapon.
        /// </summary>
        public const float Pistol_ShellFx_MinDistance = 1f;
        public const float Pistol_ShellFx_MaxDistance = 25f;
        public const float Shotgun_ShellFx_MinDistance = 1f;
        public const float Shotgun_ShellFx_MaxDistance = 35f;
        public const float Smg_ShellFx_MinDistance = 1f;
        public const float Smg_ShellFx_MaxDistance = 35f;
        public const float Lmg_ShellFx_MinDistance = 1f;
        public const float Lmg_ShellFx_MaxDistance = 35f;
        public const float Sniper_ShellFx_MinDistance = 1f;
        public const float Sniper_ShellFx_MaxDistance = 50f;

        /// <summary>
        /// Ranges for the effect played when a bullet is destroyed, with the same per-weapon
        /// pattern.
        /// </summary>
        public const float Pistol_BulletDestroyFx_MinDistance = 1f;
        public const float Pistol_BulletDestroyFx_MaxDistance = 25f;
        public const float Shotgun_BulletDestroyFx_MinDistance = 1f;
        public const float Shotgun_BulletDestroyFx_MaxDistance = 35f;
        public const float Smg_BulletDestroyFx_MinDistance = 1f;
        public const float Smg_BulletDestroyFx_MaxDistance = 35f;
        public const float Lmg_BulletDestroyFx_MinDistance = 1f;
        public const float Lmg_BulletDestroyFx_MaxDistance = 35f;
        public const float Sniper_BulletDestroyFx_MinDistance = 1f;
        public const float Sniper_BulletDestroyFx_MaxDistance = 50f;

        /// <summary>
        /// Ranges for the bullet damage effect, with the same per-weapon pattern as every group
        /// above.
        /// </summary>
        public const float Pistol_BulletDamageFx_MinDistance = 1f;
        public const float Pistol_BulletDamageFx_MaxDistance = 25f;
        public const float Shotgun_BulletDamageFx_MinDistance = 1f;
        public const float Shotgun_BulletDamageFx_MaxDistance = 35f;
        public const float Smg_BulletDamageFx_MinDistance = 1f;
        public const float Smg_BulletDamageFx_MaxDistance = 35f;
        public const float Lmg_BulletDamageFx_MinDistance = 1f;
        public const float Lmg_BulletDamageFx_MaxDistance = 35f;
        public const float Sniper_BulletDamageFx_MinDistance = 1f;
        public const float Sniper_BulletDamageFx_MaxDistance = 50f;
    }
}
