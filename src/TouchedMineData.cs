/*
 * TouchedMineData holds a damage amount, and ExportTouchedMineData has no members.
 */
namespace TelneMex.BattleMedal
{
    public class TouchedMineData
    {
        public float damage { get; set; }
    }
    public class ExportTouchedMineData
    {
     
    }
}
