using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lists notifications by date, up to a cap, and marks the shown ones read on leaving.
/// </summary>
public class Notifications : NavigationScreen {
    public PlaceHolderUI titlePlaceholder;
    public UINotificationCell cellPrefab;
    [SerializeField]
    private GameObject                  _noNewNotifications;

    public int maxNotifications = 20;
    private List<UINotificationCell> cells = new List<UINotificationCell>();
    protected override void Awake()
    {
        base.Awake();
        // The prefab is a hidden template in the scene; clones are activated and placed under the
        // same parent.
        cellPrefab.gameObject.SetActive(false);
    }

    protected override  void Start()
    {
        titlePlaceholder.eventLoadPlaceHolder += delegate(RectTransform prefab) {
            Title title = prefab.GetComponent<Title>();
            title.titleName = Translate.l("Notifications.Title");
        };

        Populate();
    }

    void Populate()
    {
        int i = 0;
        var notifications = PrineFen.Notifications.NotificationsCenter.Instance.GetNotificationByOrder (PrineFen.Notifications.OrderBy.date);

        foreach(PrineFen.Notifications.ANotification notification in notifications)
        {
            UINotificationCell cell = (UINotificationCell) Instantiate (cellPrefab);
            cell.gameObject.SetActive (true);
            // SetParent keeps world scale by default, so the template's local scale is copied back
            // onto the clone afterwards.
            cell.transform.SetParent(cellPrefab.transform.parent);
            cell.transform.localScale = cellPrefab.transform.localScale;
            cell.notification = notification;
            cells.Add (cell);
            i++;
            // The check runs after the increment and uses <, so a cap of 20 stops after 21 cells.
            if (maxNotifications < i) {
                break;
            }
        } 
        // With no notifications only the empty-state object is shown.
        if (i == 0) {
            _noNewNotifications.SetActive(true);
        }
        else {
            _noNewNotifications.SetActive(false);
        }
    }

    public override void EnterScreen()
    {
        screenType = MellaNo.GameScreens.Notifications;
        base.EnterScreen();
    }
    public override void Refresh()
    {
        
    }
    public override void SetObjectData(System.Object data)
    {
        
    }
    /// <summary>
    /// Only the cells that were shown are marked read; notifications past the cap keep their state.
    /// The changes are flushed before leaving.
    /// </summary>
    public override void Back()
    {
        foreach(UINotificationCell cell in cells)
        {
            if(!cell.notification.isReaded)
            {
                cell.notification.isReaded = true;
            }
        }

        PrineFen.Notifications.NotificationsCenter.Instance.Flush();
        base.Back();
    }
}
