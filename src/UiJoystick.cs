using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// On-screen joystick of the mobile controls.
    /// </summary>
    public class UiJoystick : MonoBehaviour
    {
        public float Horizontal { get; set; }
        public float Vertical { get; set; }
        public bool isClicked { get; set; }
    }
}
