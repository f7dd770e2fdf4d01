/*
 * Pairs a player id with a PlayerData property that starts null.
 */
namespace TelneMex.BattleMedal
{
    public class ExportPlayerJoined
    {
        public string playerId { get; set; }
        public PlayerData player { get; set; }
    }
}
