/*
 * ControllerData holds position, moving and facing flags, and weapon and head angles.
 * ControllerExportData adds a playerId on top of these.
 */
namespace TelneMex.BattleMedal
{
    public class ControllerData 
    {
        public float posX { get; set; }
        public float posY { get; set; }
        public bool isMoving { get; set; }
        public bool facingRight { get; set; }

        public float weaponAngle { get; set; }
        public float headAngle { get; set; }
    }

    public class ControllerExportData : ControllerData
    {
        public string playerId { get; set; }
    }

}
