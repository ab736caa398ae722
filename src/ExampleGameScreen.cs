/*
 * Fades a UI panel in over three seconds on entry and out over three seconds on leave, starting it
 * fully transparent so the fade-in is visible.
 */
using UnityEngine;
using MellaNo;
using DG.Tweening;
using UnityEngine.UI;

public class ExampleGameScreen : GameScreen
{
	public Image panel;
	public bool redScreen = true;

	protected override void Awake()
	{
		Color a = panel.color;
		a.a = 0;
		panel.color = a; 
	}


	void Start()
	{
		
	}

	private void Update()
	{

	}

	public void OnClick()
	{	 

	}

	public override void EnterScreen()
	{
		panel.DOFade(1, 3f);
	}

	public override void LeaveScreen(GameScreens newOne)
	{
		panel.DOFade(0, 3).OnComplete(() =>
		{
			_Exit();
		});

		// This timer runs apart from the fade, so with ANIMATION_TIME at 0.5 s the transition
		// callback fires well before the fade-out finishes and _Exit runs.
		IxvoZo.Utils.CallDelayCoroutine(() => { _Transition(); }, GameScreen.ANIMATION_TIME);
	}

	public override void Refresh()
	{
		Awake();
	}

	void DoExit()
	{
		_Exit();
	}

	void DoTransition()
	{
		_Transition();
	}

	public override void SetObjectData(object data)
	{
		
	}
}
