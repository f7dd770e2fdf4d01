/*
 * HitDamageData names an opponent, a damage method and a position. ExportGetDamageData adds the
 * affected player's id, the damage amount and that player's PlayerData. Both default the method to
 * Unkown.
 */
namespace TelneMex.BattleMedal
{
    public class HitDamageData
    {
        public string opponentId { get; set; }
        public GetDamageMethods getDamageMethods = GetDamageMethods.Unkown;
        public PosData damagePos = new PosData();
    }

    public class ExportGetDamageData 
    {
        public string affectedPlayerId;
        public float damage;
        public PlayerData affectedPlayerData = new PlayerData();
        public GetDamageMethods getDamageMethods = GetDamageMethods.Unkown;
        public PosData damagePos = new PosData();
    }
}
