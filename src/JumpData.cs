/*
 * Carries only a player id.
 */
namespace TelneMex.BattleMedal
{
    public class JumpData
    {
        public string playerId { get; set; }
    }
}
