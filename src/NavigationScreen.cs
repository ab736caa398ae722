/*
 * Base for navigable screens: a static stack records the screens left behind, and Back returns to
 * the screen on top of it. LeaveScreen either pops the stack when the destination is on top and
 * plays the exit animation, or pushes the current screen. Animation callbacks clear the animating
 * flag, destroy the previous screen when it asks for that, and finish a pending exit.
 */
using System.Collections;
using System.Collections.Generic;
using DradeVio.TeamMembersMarket;
using PrineFen.TeamMembersMarket;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NavigationScreen : GameScreen
{
	/// <summary>
	/// Shared by every screen; Back peeks it, which throws if it is empty.
	/// </summary>
	public static Stack<GameScreens> stackScreens = new Stack<GameScreens>();

	public bool inheritOffsetZ;
	public float offsetZ;
	public bool destroyWhenLeaves = false;

	protected static NavigationScreen oldScreen;
	protected Scene oldScene;

	protected bool opened;
	protected bool isLeaving;

	protected bool _isBacking;

	protected Animator _anim;
	protected bool _isAnimating;

	protected override void Awake()
	{
		base.Awake();
		var curScreen = ScreenManager.Instance.CurrentScreen;
		// With inheritOffsetZ the screen moves by the current screen's offsetZ, and not at all if
		// that screen has no NavigationScreen. Otherwise, including when there is no current
		// screen, it moves by its own offsetZ.
		if(inheritOffsetZ && curScreen != null)
		{
			var nav = curScreen.GetComponent<NavigationScreen>();
			if(nav != null)
			{
				transform.Translate(0,0,nav.offsetZ);
			}
		}
		else
		{
			transform.Translate(0,0,offsetZ);
		}
		
		_anim = GetComponent<Animator>();
		if (_anim != null)
		{
			_isAnimating = true;
		}
		else
		{
			_isAnimating = false;
		}
	}

	protected virtual void Start(){
		
	}
	
	protected virtual void Update()
	{
	}

	public override void EnterScreen()
	{
	}

	public virtual void OnEnterAnimComplete()
	{
		if (_anim != null)
		{
			_anim.SetTrigger("Idle");
			_isAnimating = false;
		}

		if (oldScreen != null && oldScreen.destroyWhenLeaves)
		{
			Destroy(oldScreen.gameObject);
		}
	}

	public virtual void OnExitAnimComplete()
	{
		if (isLeaving)
		{
			_Transition();
			ScreenManager.Instance.CurrentScreen.Refresh();
			opened = false;
			_Exit();
			oldScreen = null;
			_isAnimating = false;
			_isBacking = false;
		}
	}

	public virtual void ExitAnim()
	{
		if (_anim != null && _anim.enabled)
		{
			_isAnimating = true;
			_anim.SetTrigger("Exit");
		}
		else
		{
			OnExitAnimComplete();
		}
	}

	public override void LeaveScreen(GameScreens newOne)
	{
		oldScreen = this;
		isLeaving = true;
		// Going to the screen on top of the stack counts as going back: it is popped and the exit
		// animation plays. A screen that destroys itself on leaving is never pushed.
		if (stackScreens.Count > 0 && newOne == stackScreens.Peek())
		{
			stackScreens.Pop();
			ExitAnim();
		}
		else if (!destroyWhenLeaves)
		{
			stackScreens.Push(this.screenType);
			_Transition();
			_isBacking = false;
		}else{
			_Transition();
			_Exit();
			_isBacking = false;
		}
	}

	public override void SetObjectData(object data)
	{
	}
	
	public override void Back()
	{
		// Back is accepted only with no animator or in the Idle state, and _isBacking blocks a
		// second request until the exit completes.
		var canBack = (_anim != null && _anim.GetCurrentAnimatorStateInfo(0).IsName("Idle")) || _anim == null;
		if (_anim != null && _isAnimating && !canBack)
		{
			_isBacking = false;
			return;
		}
		if (!_isBacking && canBack)
		{
			_isBacking = true;
			ScreenManager.Instance.ChangeScreen(stackScreens.Peek(),true);
		}
	}

	public virtual void LoadScene(string scene)
	{
		StartCoroutine(LoadSceneAsync(scene));
	}

	public IEnumerator LoadSceneAsync(string scene)
	{
		var ao = SceneManager.LoadSceneAsync(scene);
		while (!ao.isDone)
		{
			yield return ao;
		}

		ScreenManager.Instance.DismissModal(true);
	}

	public virtual void GoTo(string gameScreen)
	{
		// Enum.Parse throws when the name does not match a GameScreens value.
		ScreenManager.Instance.ChangeScreen((GameScreens) System.Enum.Parse(typeof(GameScreens), gameScreen),true);
	}

	public override void Refresh()
	{
	}
}
