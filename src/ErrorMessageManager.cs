/*
 * Queues error messages and shows them one at a time: each is shown with an animation, held for
 * WaitTime seconds, then hidden over AnimTime seconds before the next one starts. The isShowing
 * flag stops a new message from starting a second coroutine while the queue is draining.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class ErrorMessageManager : ManagerActorFramework.Manager<ErrorMessageManager>
    {
        #region FIELDS

        public Animator Anim;
        public Text Message_Txt;

        public float AnimTime = 0.5f;
        public float WaitTime = 3f;

        #endregion

        #region METHODS

        private bool isShowing;
        private List<string> AllMessages = new List<string>();

        public void ShowErrorMessage(string errorMessage)
        {
            NewErrorMessage(errorMessage);
        }

        public void NewErrorMessage(string errorMessage)
        {
            AllMessages.Add(errorMessage);
            if (!isShowing)
            {
                ShowMessage();
            }
        }

        private void ShowMessage()
        {
            // An empty queue clears isShowing, so the next NewErrorMessage starts a fresh cycle.
            if (AllMessages.Count < 1)
            {
                Completed();
                return;
            }

            isShowing = true;
            // Show receives the message as its argument and writes the text before its first
            // yield, so the entry can be removed right after starting it.
            StartCoroutine(Show(AllMessages[0]));
            AllMessages.RemoveAt(0);
        }

        private IEnumerator Show(string message)
        {
            Message_Txt.text = message;

            Anim.SetTrigger(AnimatorEvents.AnimShow);
            yield return new WaitForSeconds(WaitTime);

            Anim.SetTrigger(AnimatorEvents.AnimHide);
            yield return new WaitForSeconds(AnimTime);

            ShowMessage();
        }

        private void Completed()
        {
            isShowing = false;
        }

        #endregion
    }
}
