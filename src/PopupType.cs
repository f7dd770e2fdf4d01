/*
 * Popup kinds, where Standart is 0 and so the default value.
 */
namespace TelneMex.BattleMedal
{
    public enum PopupType
    {
        Standart = 0,
        Optional = 1
    }
}
