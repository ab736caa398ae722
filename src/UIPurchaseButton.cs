using DRAVINOR.GenericModalMessage;
using UnityEngine;
using UnityEngine.UI;


using IxvoZo;
using MellaNo;
using PrineFen.Shop;

/// <summary>
/// item must be assigned before the button is clicked. A successful purchase is followed by a
/// confirmation call.
/// </summary>
[RequireComponent(typeof(Button))]
public class UIPurchaseButton : MonoBehaviour {

	[HideInInspector]
	public ShopItem item;

    void Awake () {

		// Get button and add event to on click
		Button btn = GetComponent<Button>();
		btn.onClick.AddListener(() => {
			InstantiatedSingleton<ShopController>.Instance.Purchase(item,
											 // OnSuccess: Purchase completed. Execute confirmation purchase
				itemP => {
					InstantiatedSingleton<ShopController>.Instance.ConfirmPurchase(itemP);
				},
				// OnError: Purchase error. Handle here...
				error => {
					Debug.LogError("[ERROR] => Error on purchase item " + error.ToString());
                    // La mayoría de errores mostrarian el mensaje de "No se ha podido realizar la compra por problemas con el servidor, porfavor contacte..."
                    switch (error) {
                        // Lacking hard currency opens its own prebuilt modal. Any other error
                        // opens the shop error modal with the error's name.
                        case PurchaseErrors.NoHC:
                            Singleton<ScreenManager>.Instance.OpenModal(
                                ModalScreens.GenericMessageModal,
                                new GenericModalMessageVO(GenericModalPrebuiltType.HC));
                            break;
                        default:
                            Singleton<ScreenManager>.Instance.OpenModal(
                                    ModalScreens.GenericMessageModal,
                                    new GenericModalMessageVO(GenericModalPrebuiltType.ShopError,
                                                              new SubMessage(error.ToString())));
                            break;
                    }
				});
		});
    }
}
