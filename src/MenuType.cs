/*
 * Three menu levels numbered 0 to 2, with Menu as the default value.
 */
namespace TelneMex.BattleMedal
{
    public enum MenuType
    {
        Menu = 0,
        SubMenu = 1,
        Child = 2
    }
}
