using MellaNo;
using UnityEngine;

public class SeasonView : NavigationScreen {
    public PlaceHolderUI titlePlaceholder;

	protected override void Awake(){
		base.Awake();

		// The title text can only be set once the placeholder has loaded its prefab.
		titlePlaceholder.eventLoadPlaceHolder += delegate(RectTransform prefab) {
	        Title title = prefab.GetComponent<Title>();
	        title.titleName = Translate.l("Calendar.Title");
	    };
	}

	public override void EnterScreen()
	{
		// screenType must be set before the base call finishes setting up the screen.
		screenType = GameScreens.SeasonView;
		// Call base to finish screen setup!
		base.EnterScreen ();
	}

	public override void SetObjectData (object data)
	{
		// here you can recieve the season object
	}

	public override void Back ()
	{
		// here you can return if you dont want to come back to objective screen
		base.Back ();
	}

}
