/*
 * Weapon kinds numbered 1 to 5; Unkown is 100, so the default value 0 matches no member.
 */
namespace TelneMex.BattleMedal {
    public enum WeaponType {
        Unkown = 100,
        Pistol = 1,
        Shotgun = 2,
        Smg = 3,
        Lmg = 4,
        Sniper = 5,
    }
}
