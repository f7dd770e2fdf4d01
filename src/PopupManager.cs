/*
 * Publishes StandartPopup, OptionalPopup and ClosePopup events for a subscribed popup view to
 * handle, and tracks whether a popup is open from PopupStatus events pulled to it.
 */
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    public class PopupManager : Manager<PopupManager>
    {
        #region FIELDS

        private bool _isActivePopup;

        #endregion

        #region METHODS

        #region UNITY METHODS


        #endregion

        #region

        public void Show_StandartPopup(string title, string message, string buttonText = "Ok",System.Action okBtnClicked = null)
        {
            Publish(ManagerEvents.StandartPopup, title, message, buttonText, okBtnClicked);
        }

        /// <summary>
        /// The arguments are published as title, message, yes text, no text, yes callback, no
        /// callback, which differs from the parameter order, so a receiver has to read them in the
        /// published order.
        /// </summary>
        public void Show_OptionalPopup(string title, string message, System.Action yesBtnClicked, string yesButtonText = "Yes", string noButtonText = "No", System.Action noBtnClicked = null)
        {
            Publish(ManagerEvents.OptionalPopup, title, message, yesButtonText, noButtonText, yesBtnClicked, noBtnClicked);
        }

        public void ClosePopup()
        {
            Publish(ManagerEvents.ClosePopup);
        }

        public override bool OnPull(ManagerEvents managerEvent, object[] args)
        {
            if (managerEvent == ManagerEvents.PopupStatus)
            {
                bool p_state = (bool)args[0];

                // IsActivePopup returns this last reported value; it is false until a PopupStatus
                // event arrives.
                _isActivePopup = p_state;
            }

            return true;
        }

        public bool IsActivePopup()
        {
            return _isActivePopup;
        }

        #endregion

        #endregion
    }
}
