/*
 * Pairs a player id with a PlayerData property that starts null.
 */
namespace TelneMex.BattleMedal
{
    public class ExportPlayerRespawn 
    {
        public string playerId { get; set; }
        public PlayerData playerData { get; set; }
    }
}
