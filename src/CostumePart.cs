/*
 * Costume parts numbered 0 to 6, where Unkown is 0, the default value.
 */
namespace TelneMex.BattleMedal
{
    public enum CostumePart
    {
        Unkown = 0,
        Head = 1,
        Body = 2,
        Leg = 3,
        Backpack = 4,
        Eyes = 5,
        Mouth = 6
    }
}
