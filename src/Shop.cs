/*
 * Shop overlay. Awake shows a loading image and asks ShopController for the shop data; the
 * callback passes the data to UIContentSections, which builds the section panels, and then hides
 * the image.
 */
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
using PrineFen.Shop;

public class Shop : MellaNo.OverlayScreen, MellaNo.IBackable
{
    public UIContentSections content;

	public Image loadingScreen;

	void Awake()
	{
		// Waiting loading overlay
		loadingScreen.gameObject.SetActive(true);

		// Load shop, populate screen and hide waiting loading overlay!
		InstantiatedSingleton<ShopController>.Instance.LoadShop(data =>
																{
			PopulateShop(data);
			loadingScreen.gameObject.SetActive(false);
		});
	}

	void Start()
	{
	}

	public override void EnterScreen()
	{
		screenType = MellaNo.OverlayScreens.Shop;
	}

	public override void LeaveScreen()
	{
        StopAllCoroutines();
        // On leaving, coroutines stop and an EndMonthReport found in the scene, if there is one,
        // is refreshed.
        EndMonthReport report = FindObjectOfType<EndMonthReport>();
        if(report != null){
            report.Refresh();
        }
	}

    public void PopulateShop(ShopData shopData) {
        content.shopData = shopData;
    }

	#region IBackable implementation

	public void Back()
	{
		CloseOverlay();
	}

	#endregion

}
