/*
 * Reports the pointer entering and leaving a UI element to the cursor manager, sending the
 * inspector-chosen cursor on enter and no payload on exit.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TelneMex.BattleMedal
{
    public class CursorActor : Actor<CursorManager>, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("Which Cursor?")]
        public Cursors SelectedCursor;

        public void OnPointerEnter(PointerEventData eventData) => Push(ManagerEvents.EnterCursor, SelectedCursor);
        public void OnPointerExit(PointerEventData eventData) => Push(ManagerEvents.ExitCursor);
    }
}
