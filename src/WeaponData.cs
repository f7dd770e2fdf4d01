/*
 * Bullet gives one bullet's spawn position and angle. BulletData pairs a weapon type with
 * BulletStatistic, which is a property-based subset of WeaponStatistic's damage, speed, distance
 * and impact force.
 */
namespace TelneMex.BattleMedal
{
    public class Bullet
    {
        public PosData spawnPos { get; set; }
        public float angle { get; set; }
    }

    public class BulletData
    {
        public WeaponType BulletType { get; set; }
        public BulletStatistic BulletStatistic = new BulletStatistic();
    }

    public class BulletStatistic
    {

        public float Damage { get; set; }

        public float Speed { get; set; }

        /// <summary>
        /// Down to zero. bullet distance.
        /// </summary>
        public float BulletDistance { get; set; }
        public float BulletImpactForce { get; set; }
    }


}
