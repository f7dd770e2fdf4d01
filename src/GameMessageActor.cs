/*
 * Queues game messages that arrive over the socket as plain strings and shows them one after
 * another on a single animated text field. Unlike the owner-filtered feeds, every message is
 * accepted. While nothing is showing, ShowMessage starts the Show coroutine, which chains back
 * into ShowMessage after the hide animation until the queue is empty and isShowing is cleared.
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
	public class GameMessageActor : Actor<BattleManager>
	{
		[Header("# Variables #")]
		public Animator GameMessageAnimator;
		public Text Message_Txt;
		bool isShowing = false;

		[Space(10)]
		public float AnimTime = 0.5f;
		/// <summary>
		/// With the defaults each message occupies 3 + 0.5 = 3.5 s.
		/// </summary>
		public float WaitTime = 3f;

		List<string> AllMessages = new List<string>();
		void Start ()
		{
			Listen ();
		}

		void Listen()
		{
			SocketManager.Instance.Subscribe (ManagerEvents.OnGameMessage, OnServerMessage);
		}
		void OnDestroy ()
		{
			SocketManager.Instance.Unsubscribe (ManagerEvents.OnGameMessage, OnServerMessage);
		}
		void OnServerMessage(params object[] args)
		{
			string message = (string)args [0];
			NewGameMessage (message);
		}
		public void NewGameMessage(string message)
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
			GameMessageAnimator.SetTrigger (AnimatorEvents.AnimShow);
			yield return new WaitForSeconds (WaitTime);

			GameMessageAnimator.SetTrigger (AnimatorEvents.AnimHide);
			yield return new WaitForSeconds (AnimTime);

			ShowMessage ();
		}
		void Completed()
		{
			isShowing = false;
		}
	}
}
