/*
 * Shot payload: a bullets list, shell spawn position, angle, force and torque, a facing flag and
 * BulletData, with ShootExportData adding playerId. Only bullets is created up front;
 * shellSpawnPos and bulletData start null.
 */
using System.Collections.Generic;

namespace TelneMex.BattleMedal
{
    public class ShootData
    {
        public List<Bullet> bullets = new List<Bullet>();
        public PosData shellSpawnPos { get; set; }

        public float   shellAngle { get; set; }
        public float   shellAddForce { get; set; }
        public float   shellTorque { get; set; }
        public bool facingRight { get; set; }
        public BulletData bulletData { get; set; }

    }

    public class ShootExportData : ShootData
    {
        public string playerId { get; set; }
    }
}
