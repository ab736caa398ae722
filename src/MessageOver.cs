/*
 * Shows text messages one after another as rising, fading notices. AddMessage creates each message
 * hidden under this object and queues it. Update starts processing whenever no chain is running.
 * Each message fades in over 2 s, which starts the next message, then fades out over 2 s while it
 * moves to y = 800 for the full 4 s. It is destroyed at the end. So consecutive messages overlap
 * during the fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

using MellaNo;

public class MessageOver : OverUIScreen
{
	//Queue
	private Queue<GameObject> _messagesQueue;

	//Prefab
	public GameObject messagePrefab;

	//Animation
	private bool _elaborating;

	// Use this for initialization
	void Awake ()
	{
		_messagesQueue = new Queue<GameObject>();
	}
	
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		// _elaborating stays true while a chain of messages runs; once the chain finds the queue
		// empty, the next queued message is picked up here on a later frame.
		if (!_elaborating && _messagesQueue.Count > 0) _ElaborateQueue ();
	}

	#region EXTERNAL
	public override void EnterScreen ()
	{
		screenType = OverUIScreens.MessageOver;
	}
	
	public override void LeaveScreen ()
	{
		
	}

	public void AddMessage(string text)
	{
		GameObject instance = Instantiate (messagePrefab) as GameObject;
		instance.transform.SetParent (transform, false);

		// Starts invisible so nothing shows before its turn in the queue.
		instance.GetComponent<CanvasGroup>().alpha = 0;
		instance.GetComponent<Text>().text = text;

		_messagesQueue.Enqueue (instance);
	}
	#endregion

	#region INTERNAL
	private void _ElaborateQueue()
	{
		if (_messagesQueue.Count > 0)
		{
			_elaborating = true;

			GameObject message = _messagesQueue.Dequeue();

			CanvasGroup cg = message.GetComponent<CanvasGroup>();

			cg.alpha = 0f;

			Sequence s = DOTween.Sequence ();
			
			s.Append (cg.DOFade (1f, 2f));
			// Runs after the 2 s fade-in, so the next message starts while this one fades out. An
			// empty queue at that point clears _elaborating.
			s.AppendCallback (() => { _ElaborateQueue (); });
			s.Append (cg.DOFade (0f, 2f));
			// Inserted at time 0 after both fades are appended, so s.Duration() is 4 s and the
			// rise spans the whole fade-in and fade-out.
			s.Insert (0f, message.GetComponent<RectTransform>().DOAnchorPos (new Vector2 (message.GetComponent<RectTransform>().anchoredPosition.x, 800f), s.Duration (), false));
			s.OnComplete (() => { Destroy(message.gameObject); });
		}
		else
		{
			_elaborating = false;
		}
	}
	#endregion
}
