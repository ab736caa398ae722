/*
 * Navigation screen for sponsors. Awake hooks the title placeholder so the loaded title reads
 * "Sponsor", and EnterScreen tags the screen type before the base entry logic runs.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen.Sponsor;

public class Sponsor : NavigationScreen {

	public PlaceHolderUI titlePlaceholder;

	protected override void Awake()
	{
		base.Awake();
		titlePlaceholder.eventLoadPlaceHolder += (RectTransform prefab) =>
		{
			Title t = prefab.GetComponent<Title>();
			t.titleName = "Sponsor";
		};
	}
	
	public override void EnterScreen()
	{
		screenType = MellaNo.GameScreens.Sponsor;
		
		base.EnterScreen();
	}
	
	public override void LeaveScreen(MellaNo.GameScreens newOne)
	{
		base.LeaveScreen(newOne);
	}
	
	public override void Refresh()
	{
		
	}
}
