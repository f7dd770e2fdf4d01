/*
 * Queues text messages from the socket's attention event or from direct calls and plays them one
 * at a time through an animator. Each message is set, shown and held for WaitTime seconds, then
 * hidden, and after AnimTime more seconds the next queued one starts. isShowing stays true for the
 * whole run and is cleared only when the queue is found empty, so a message that arrives mid-run
 * just waits its turn.
 */
using ManagerActorFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TelneMex.BattleMedal.SocketIO;

namespace TelneMex.BattleMedal
{
    public class AttentionMessageActor : Actor<BattleManager>
    {
        [Header("# Variables #")]
        public Animator AttentionMessageAnimator;
        public Text Message_Txt;

		[Space(10)]
		public float AnimTime = .5f;
        public float WaitTime = 3f;

        private List<string> AllMessages = new List<string>();

        private bool isShowing;

        private void Start() => Listen();
        private void Listen() => Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.OnAttentionMessage, OnServerMessage);
        private void OnDestroy() => Singleton<SocketManager>.Instance.Unsubscribe(ManagerEvents.OnAttentionMessage, OnServerMessage);
        private void OnServerMessage(object[] args)
        {
            // The first event argument is cast straight to string as the message text.
            string message = (string)args[0];
            NewAttentionMessage(message);
        }
        public void NewAttentionMessage(string message)
        {
            AllMessages.Add(message);
            // A message arriving while another is playing is only queued; the running coroutine
            // picks it up when its hide delay ends.
            if (!isShowing) ShowMessage();
        }
        private void ShowMessage()
        {
            if (AllMessages.Count < 1) 
			{
				Completed();
				return;
			}
			
            // StartCoroutine runs Show up to its first yield at once, so isShowing is already true
            // and the text already set before the message leaves the queue.
            StartCoroutine(Show(AllMessages[0]));

            AllMessages.RemoveAt(0);
        }
        IEnumerator Show(string message)
        {
			isShowing = true;
            Message_Txt.text = message;
            AttentionMessageAnimator.SetTrigger(AnimatorEvents.AnimShow);

            yield return new WaitForSeconds(WaitTime);

            AttentionMessageAnimator.SetTrigger(AnimatorEvents.AnimHide);

            yield return new WaitForSeconds(AnimTime);

            ShowMessage();
        }
		private void Completed()
		{
			isShowing = false;
		}
    }
}
