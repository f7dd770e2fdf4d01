/*
 * Lists six cases, by member name, for how a bullet is destroyed.
 */
namespace TelneMex.BattleMedal
{
    public enum BulletDestroyEffects
    {
        BulletDestroy_HitDamage,
        BulletDestroy_GetDamage,
        BulletDestroy_HitPlatform,
        BulletDestroy_HitWall,
        BulletDestroy_HitGround,
        BulletDestroy_Unkown
    }
}
