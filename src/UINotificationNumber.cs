using UnityEngine;

public class UINotificationNumber : MonoBehaviour {

    [SerializeField]
    private GameObject          _notG;

    [SerializeField]
    private UnityEngine.UI.Text notifications;
    
	// Update is called once per frame
	void Update () {

        // The badge is hidden whenever the unread count is zero.
        if (IxvoZo.Singleton<PrineFen.Notifications.NotificationsCenter>.Instance.noReadedCounter == 0)
        {
            _notG.SetActive (false);
        }
        else
        {
            _notG.SetActive (true);

            notifications.text = "" + IxvoZo.Singleton<PrineFen.Notifications.NotificationsCenter>.Instance.noReadedCounter;
        }

        // Once the previous screen is Notifications, the unread count is zeroed on every frame.
        if (IxvoZo.Singleton<MellaNo.ScreenManager>.Instance._previousScreen == MellaNo.GameScreens.Notifications)
        {
            IxvoZo.Singleton<PrineFen.Notifications.NotificationsCenter>.Instance.noReadedCounter = 0;
        }

        // While on the Notifications screen the badge text reads 0, even if it is still visible.
        if(IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.CurrentScreen.screenType == MellaNo.GameScreens.Notifications)
        {
            notifications.text = "0";
        }
	}
}
