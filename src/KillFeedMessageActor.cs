/*
 * Shows kill-feed entries for the local player one at a time. The socket handler drops any
 * SendInfoMessage whose ownerId differs from UserManager's userId, then queues the text.
 * ShowMessage takes the head of AllMessages, and the Show coroutine shows it, waits, hides it and
 * calls ShowMessage again, so entries play in arrival order and isShowing stays true until the
 * queue runs dry.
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
	public class KillFeedMessageActor : Actor<BattleManager>
	{
		[Header("# Variables #")]
		public Animator KillFeedAnimator;
		public Text Message_Txt;
		bool isShowing = false;

		[Space(10)]
		public float AnimTime = 0.5f;
		public float WaitTime = 3f;

		List<string> AllMessages = new List<string>();
		void Start ()
		{
			Listen ();
		}

		void Listen()
		{
			SocketManager.Instance.Subscribe (ManagerEvents.OnKillFeedMessage, OnKillFeed);
		}
		void OnDestroy ()
		{
			SocketManager.Instance.Unsubscribe (ManagerEvents.OnKillFeedMessage, OnKillFeed);
		}
		void OnKillFeed(params object[] args)
		{
			// args[0] must be a SendInfoMessage; any other payload fails the cast.
			SendInfoMessage singleInfo = (SendInfoMessage)args [0];
			if (singleInfo.ownerId != UserManager.Instance.userId)
			{
				return;
			}

			NewKillFeedMessage (singleInfo.message);
		}
		public void NewKillFeedMessage(string message)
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

			StartCoroutine (Show (AllMessages [0]));
			AllMessages.RemoveAt (0);
		}

		IEnumerator Show(string message)
		{
			isShowing = true;
			Message_Txt.text = message;
			KillFeedAnimator.SetTrigger (AnimatorEvents.AnimShow);
			yield return new WaitForSeconds (WaitTime);

			KillFeedAnimator.SetTrigger (AnimatorEvents.AnimHide);
			yield return new WaitForSeconds (AnimTime);

			ShowMessage ();
		}
		void Completed()
		{
			isShowing = false;
		}
	}
}
