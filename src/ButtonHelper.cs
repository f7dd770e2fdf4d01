using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TelneMex.BattleMedal.Utilities
{
    /// <summary>
    /// Reports a held mobile button: OnDown when pressed, OnUp when released, Pressed in between.
    /// </summary>
    public class ButtonHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action OnDown;
        public Action OnUp;

        public bool Pressed { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            Pressed = true;
            OnDown?.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pressed = false;
            OnUp?.Invoke();
        }
    }
}
