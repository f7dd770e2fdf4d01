using ManagerActorFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// One shared popup with either a single OK button or Yes/No buttons. Only one callback set is
    /// kept, so a new popup replaces the callbacks of one still showing.
    /// </summary>
    public class PopupActor : Actor<PopupManager>
    {
        [Header("# Popup Panel #")]
        public GameObject Popup_Panel; // Whole component

        [Header("Title / Message")]
        public Text Title_Txt;

        public Text Message_Txt;

        [Header("Buttons")]
        public GameObject SingleButton_Panel;

        public Button Ok_Btn;
        public Text OkBtn_Txt;

        [Space(5f)]
        public GameObject DoubleButton_Panel;

        public Button Yes_Btn;
        public Text YesBtn_Txt;
        public Button No_Btn;
        public Text NoBtn_Txt;

        //SINGLE ACTION
        private Action OkAction;

        //DOUBLE ACTION
        private Action YesAction;

        private Action NoAction;
        private PopupType? currentPopupType;

        /// <summary>
        /// Listen adds button listeners, so Awake must run only once per instance to avoid invoking
        /// callbacks twice.
        /// </summary>
        private void Awake()
        {
            Listen();
            Clear();
        }

        private void Clear()
        {
            OkAction = null;
            YesAction = null;
            NoAction = null;
            currentPopupType = null;
        }

        private void Listen()
        {
            Singleton<PopupManager>.Instance.Subscribe(ManagerEvents.StandartPopup, Show_StandartPopup);
            Singleton<PopupManager>.Instance.Subscribe(ManagerEvents.OptionalPopup, Show_OptionalPopup);
            Singleton<PopupManager>.Instance.Subscribe(ManagerEvents.ClosePopup, ClosePopup);
            Ok_Btn.onClick.AddListener(Ok_BtnClick);
            No_Btn.onClick.AddListener(No_BtnClick);
            Yes_Btn.onClick.AddListener(Yes_BtnClick);
        }

        /// <summary>
        /// args: title, message, OK text, OK action (may be null).
        /// </summary>
        private void Show_StandartPopup(params object[] args) // Title / Description / Ok Button Text / Ok Action
        {
            var titleTxt = (string)args[0];
            var messageTxt = (string)args[1];
            var okBtnTxt = (string)args[2];
            var okAction = (Action)args[3];

            // Title
            Title_Txt.text = titleTxt;

            // Message
            Message_Txt.text = messageTxt;

            // Button Text
            OkBtn_Txt.text = okBtnTxt;

            // Clear
            Clear();
            currentPopupType = PopupType.Standart;

            // Single Action
            OkAction = okAction;

            // Show-Popup
            ShowClose_Popup(true);

            // Active Single Button Panel
            ButtonPref(true);
        }

        /// <summary>
        /// args: title, message, Yes text, No text, Yes action, No action. Either action may be
        /// null.
        /// </summary>
        private void Show_OptionalPopup(params object[] args) // Title / Description / Yes Button Text / No Button Text / Yes Action / No Action
        {
            var titleTxt = (string)args[0];
            var messageTxt = (string)args[1];
            var yesBtnTxt = (string)args[2];
            var noBtnTxt = (string)args[3];
            var yesAction = (Action)args[4];
            var noAction = (Action)args[5];

            // Title
            Title_Txt.text = titleTxt;

            // Message
            Message_Txt.text = messageTxt;

            // Button Texts
            YesBtn_Txt.text = yesBtnTxt;
            NoBtn_Txt.text = noBtnTxt;

            // Clear
            Clear();
            currentPopupType = PopupType.Optional;

            // Double Action
            YesAction = yesAction;
            NoAction = noAction;

            // Show-Popup
            ShowClose_Popup(true);

            // Active Double Button Panel
            ButtonPref(false);
        }

        /// <summary>
        /// Other systems track popup visibility through PopupStatus, which is pushed on both open
        /// and close. Closing forgets the popup type, so ClosePopup has nothing left to close.
        /// </summary>
        private void ShowClose_Popup(bool status)
        {
            if (!status) currentPopupType = null;
            Popup_Panel.SetActive(status);
            Push(ManagerEvents.PopupStatus, status);
        }

        private void ButtonPref(bool isStandartPopup)
        {
            SingleButton_Panel.SetActive(isStandartPopup);
            DoubleButton_Panel.SetActive(!isStandartPopup);
        }

        /// <summary>
        /// Closes the popup as if the OK or No button was pressed. When no popup is open, nothing
        /// happens.
        /// </summary>
        private void ClosePopup(params object[] args)
        {
            switch (currentPopupType)
            {
                case PopupType.Standart:
                    Ok_BtnClick();
                    break;

                case PopupType.Optional:
                    No_BtnClick();
                    break;
            }
        }

        /// <summary>
        /// The panel hides before the callback runs, so a callback may open a new popup.
        /// </summary>
        private void Ok_BtnClick()
        {
            ShowClose_Popup(false);
            OkAction?.Invoke();
        }

        private void No_BtnClick()
        {
            ShowClose_Popup(false);
            NoAction?.Invoke();
        }

        private void Yes_BtnClick()
        {
            ShowClose_Popup(false);
            YesAction?.Invoke();
        }
    }
}
