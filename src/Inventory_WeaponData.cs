namespace TelneMex.BattleMedal
{
    public class Inventory_WeaponData
    {
    }
}
