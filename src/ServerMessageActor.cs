/*
 * Displays plain-text server messages one at a time. Every string arriving on the server message
 * event is queued without filtering. While isShowing is false, ShowMessage starts the Show
 * coroutine, which shows the text for WaitTime, hides it for AnimTime, then calls ShowMessage
 * again until AllMessages is empty and Completed clears the flag.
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
	public class ServerMessageActor : Actor<BattleManager>
	{
		[Header("# Variables #")]
		public Animator ServerMessageAnimator;
		public Text Message_Txt;
		bool isShowing = false;

		[Space(10)]
		public float AnimTime = 0.5f;
		/// <summary>
		/// With the defaults a message occupies 3 + 0.5 = 3.5 s, so a burst of four clears in 14 s.
		/// </summary>
		public float WaitTime = 3f;

		List<string> AllMessages = new List<string>();
		void Start ()
		{
			Listen ();
		}

		void Listen()
		{
			SocketManager.Instance.Subscribe (ManagerEvents.OnServerMessage, OnServerMessage);
		}
		void OnDestroy ()
		{
			SocketManager.Instance.Unsubscribe (ManagerEvents.OnServerMessage, OnServerMessage);
		}
		void OnServerMessage(params object[] args)
		{
			string message = (string)args [0];
			NewServerMessage (message);
		}
		public void NewServerMessage(string message)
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
			ServerMessageAnimator.SetTrigger (AnimatorEvents.AnimShow);
			yield return new WaitForSeconds (WaitTime);

			ServerMessageAnimator.SetTrigger (AnimatorEvents.AnimHide);
			yield return new WaitForSeconds (AnimTime);

			ShowMessage ();
		}
		void Completed()
		{
			isShowing = false;
		}
	}
}
