/*
 * BulletDamageData combines bullet data, hit damage data and a body part. ExportBulletDamageData
 * pairs a bullet owner id with an ExportGetDamageData.
 */
namespace TelneMex.BattleMedal
{
    public class BulletDamageData
    {
        public BulletData bulletData = new BulletData();
        public HitDamageData hitDamageData = new HitDamageData();
        public BodyPart bodyPart { get; set; }
    }

    public class ExportBulletDamageData 
    {
        public string bulletOwnerId { get; set; }
        public ExportGetDamageData exportGetDamageData = new ExportGetDamageData();
    }

}
