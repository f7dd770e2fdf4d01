/*
 * Per-player state in public fields: texts, character, health, death flag, grenade and ability
 * counts, kills, gold, exp, a weapon flag and a ControllerData for position, facing and angles.
 */
namespace TelneMex.BattleMedal
{

    public class PlayerData
    {
        public string nickname;
        public string currentTitle;
        public Character character;
        public float health;
        public bool isDead;
        public int grenadeAmount;
        public int abilityAmount;
        public int kill;
        public int gold;
        public int exp;
        public bool isPrimaryWeapon;
        public ControllerData controllerData = new ControllerData();
    }
}
