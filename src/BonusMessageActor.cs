/*
 * Queues bonus texts sent over the socket to the local player and shows them one at a time. Start
 * subscribes the handler and OnDestroy removes it. Each accepted text joins the end of
 * AllMessages, and the Show coroutine plays show, waits, plays hide, waits, then calls ShowMessage
 * for the next entry until the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TelneMex.BattleMedal.SocketIO;
using ManagerActorFramework;
using ManagerActorFramework.Core;

namespace TelneMex.BattleMedal
{
	public class BonusMessageActor : Actor<BattleManager>
	{
		[Header("# Variables #")]
		public Animator BonusMessageAnimator;
		public Text Message_Txt;
		bool isShowing = false;

		[Space(10)]
		public float AnimTime = 0.5f;
		/// <summary>
		/// Each message takes WaitTime plus AnimTime. With the defaults that is 2 + 0.5 = 2.5 s, so
		/// three queued messages clear in 7.5 s.
		/// </summary>
		public float WaitTime = 2f;

		List<string> AllMessages = new List<string>();
		void Start ()
		{
			Listen ();
		}

		void Listen()
		{
			SocketManager.Instance.Subscribe (ManagerEvents.OnBonusMessage, OnBonusMessage);
		}
		void OnDestroy ()
		{
			SocketManager.Instance.Unsubscribe (ManagerEvents.OnBonusMessage, OnBonusMessage);
		}
		void OnBonusMessage(params object[] args)
		{
			SendInfoMessage singleInfo = (SendInfoMessage)args [0];
			if (singleInfo.ownerId != UserManager.Instance.userId)
			{
				return;
			}

			NewBonusMessage (singleInfo.message);
		}
		public void NewBonusMessage(string message)
		{
			AllMessages.Add (message);

			if (isShowing == false)
			{
				ShowMessage ();
			}
		}
		void ShowMessage()
		{
			if (AllMessages.Count < 1)
			{
				Completed ();
				return;
			}

			// The coroutine runs up to its first yield before RemoveAt, which already sets
			// isShowing. Removing the head afterwards is harmless because Show already holds the
			// string.
			StartCoroutine (Show (AllMessages [0]));
			AllMessages.RemoveAt (0);
		}

		IEnumerator Show(string message)
		{
			isShowing = true;
			Message_Txt.text = message;
			BonusMessageAnimator.SetTrigger (AnimatorEvents.AnimShow);
			yield return new WaitForSeconds (WaitTime);

			BonusMessageAnimator.SetTrigger (AnimatorEvents.AnimHide);
			yield return new WaitForSeconds (AnimTime);

			ShowMessage ();
		}
		void Completed()
		{
			isShowing = false;
		}
	}
}
