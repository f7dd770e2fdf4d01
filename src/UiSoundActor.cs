/*
 * On a UI pointer click on this object, pushes the UiSoundFx event carrying the sound chosen in
 * the inspector.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TelneMex.BattleMedal
{
    public class UiSoundActor : Actor<SoundManager>, IPointerClickHandler
    {
        [Header("Which Sound?")]
        public UiSoundFxs SelectedSound;
        
        public void OnPointerClick(PointerEventData eventData)
        {
            Push(ManagerEvents.UiSoundFx, SelectedSound);
        }
    }
}
