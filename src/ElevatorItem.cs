/*
 * Holds an id, a spawn point number and an isDown flag.
 */
namespace TelneMex.BattleMedal
{
    public class ElevatorItem
    {
        public string itemId { get; set; } //guid
        public int spawnPoint { get; set; }
        public bool isDown { get; set; }
    }
}
