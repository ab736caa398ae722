/*
 * Keeps the player's notifications in a capped list, ordered by insertion and paired with an id
 * index, and persists both as JSON. Sending a notification stamps its time, evicts the oldest
 * entry when the cap is reached, saves, tells listeners, and queues the notification's turn action
 * if it has one. The list holds varied ANotification subclasses, so saving merges each
 * notification's own JSON into the center's JSON, and loading rebuilds each entry from its stored
 * type name. Every add and remove here changes the list and the index together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using IPMiniJSON;
using IxvoZo;
using Persistance;
using UnityEngine;

namespace PrineFen.Notifications
{
    [Serializable]
    public class NotificationsCenter : Singleton<NotificationsCenter>, PersistanceJSONInterface
    {
        [SerializeField]
        private int _noReadedCounter;

        public int maxNumberOfNotifications = 30;


        /// <summary>
        /// Lookup by idNotification. Dictionary.Add throws on a repeated id, so ids must be unique.
        /// </summary>
        private Dictionary<string, ANotification> indexIdNotification = new Dictionary<string, ANotification>();


        /// <summary>
        /// Oldest first, since sends append to the end. JsonUtility does not serialize this list,
        /// which is why GetJSONString writes it out by hand.
        /// </summary>
        private List<ANotification> notifications = new List<ANotification>();


        public delegate void ListenNotification(ANotification Notification);

        public event ListenNotification listeners;

        public int noReadedCounter
        {
            get { return _noReadedCounter; }
            set
            {
                // Negative values are stored as 0, so decrementing from 0 leaves 0.
                _noReadedCounter = value;
                if (_noReadedCounter < 0)
                {
                    _noReadedCounter = 0;
                }
            }
        }

        public List<ANotification> GetNotReaded()
        {
            return notifications.Where(s => !(s.isReaded == true)).ToList();
        }

        public List<ANotification> GetReaded()
        {
            return notifications.Where(s => s.isReaded == true).ToList();
        }

        public void Flush()
        {
            this.Save();
        }

        /// <summary>
        /// With no list given it sorts the held notifications. Either way it returns a new list and
        /// leaves the source order as it was. For notReaded, descending puts read entries first and
        /// ascending puts unread ones first. Unknown OrderBy values return null.
        /// </summary>
        public List<ANotification> GetNotificationByOrder(OrderBy orderBy, bool desc = true,
            List<ANotification> list = null)
        {
            if (list == null)
            {
                list = this.notifications;
            }

            switch (orderBy)
            {
                case OrderBy.date:
                    if (desc)
                    {
                        // sendTime holds the text of DateTime.Now.ToString(), so this compares
                        // those strings.
                        return list.OrderByDescending(o => o.sendTime).ToList();
                    }
                    return list.OrderBy(o => o.sendTime).ToList();
                case OrderBy.notReaded:
                    if (desc)
                    {
                        return list.OrderByDescending(o => o.isReaded).ToList();
                    }
                    return list.OrderBy(o => o.isReaded).ToList();
                default:
                    return null;
            }
        }

        public string SendNotification(ANotification notification)
        {
            // Already-sent notifications are skipped, but their id is still returned.
            if (!notification.isSended)
            {
                // At the cap the oldest entry is removed first: with 30 held under the default
                // cap, sending one more leaves 30.
                if (this.notifications.Count >= this.maxNumberOfNotifications && this.notifications.Count > 0)
                {
                    RemoveNotification(this.notifications[0]);
                }

                notification.sendTime = DateTime.Now.ToString();
                this.notifications.Add(notification);
                this.indexIdNotification.Add(notification.idNotification, notification);

                // Saved before the listeners run and saved again by Flush after them, so changes
                // the listeners make to the center are also persisted.
                this.Save();

                if (this.listeners != null)
                {
                    this.listeners(notification);
                }


                Flush();
                TurnEventAction turnEventAction = notification.GetTurnEventAction();
                if (turnEventAction != null)
                {
                    TurnController.Instance.AddTurnAction(turnEventAction);
                }
            }

            return notification.idNotification;
        }

        public void RemoveNotification(ANotification notification)
        {
            this.RemoveNotificationsWithID(notification.idNotification);
        }

        public void RemoveNotificationsWithID(string idNotification)
        {
            // Unknown ids are ignored. A match is removed from both the list and the index, and
            // the change is persisted.
            if (this.indexIdNotification.ContainsKey(idNotification))
            {
                this.notifications.Remove(this.indexIdNotification[idNotification]);
                this.indexIdNotification.Remove(idNotification);
                Flush();
            }
        }

        public ANotification GetNotificationWithID(string id)
        {
            if (this.indexIdNotification.ContainsKey(id))
            {
                return this.indexIdNotification[id];
            }

            return null;
        }


        private void Awake()
        {
            if (!Singleton<NotificationsCenter>.IsInstanced())
            {
                this.Load();
            }
        }

        #region PersistanceJSONInterface

        /// <summary>
        /// Path for json relative to Resources or persistanceDataPath folders. Depends on entityPackageConfig.
        /// </summary>
        /// <returns>Relative path to file</returns>
        public string GetPathID()
        {
            return "NotificationsState";
        }

        public void SetPathID(string id)
        {
            throw new Exception("method not implemented!");
        }

        /// <summary>
        /// Returns the string representation of the object
        /// </summary>
        /// <returns>String representation of the object</returns>
        public string GetJSONString()
        {
            // hack for deserialize generics
            string jsonStr = JsonUtility.ToJson(this,true);
            // revisamos que no sea una notificación ya que esta tiene un campo genrico que no va ha ser serializado

            Dictionary<string, object> dict = Json.Deserialize(jsonStr) as Dictionary<string, object>;
            // The notifications key is filled with each notification's own JSON, parsed into a
            // dictionary so that Json.Serialize writes the whole result once.
            List<object> l = new List<object>();
            dict["notifications"] = l;
            foreach (ANotification notification in this.notifications)
            {
                string strJ = notification.GetJSONString();
                l.Add(Json.Deserialize(strJ) as Dictionary<string, object>);
            }

            return Json.Serialize(dict);
        }

        /// <summary>
        /// Fills the object with the json string
        /// </summary>
        /// <param name="jsonString">string to deserialize</param>
        public void DeserializeJSON(string jsonString)
        {
            // Restores the serialized fields, which include the unread counter and the cap.
            JsonUtility.FromJsonOverwrite(jsonString, this);

           

            int tmp = this.noReadedCounter;
            Dictionary<string, object> myPlayerDict = Json.Deserialize(jsonString) as Dictionary<string, object>;
            List<object> l = myPlayerDict["notifications"] as List<object>;
            foreach (object item in l)
            {
                var data = item as Dictionary<string, object>;
                // Each entry must carry a type name that Type.GetType can resolve. Outside the
                // calling assembly and mscorlib, that means an assembly-qualified name.
                string type = data["type"] as string;
                ANotification notificationSend = null;
                // Only a public parameterless constructor is found here. Without one, the object
                // is created without running any constructor or field initializer, so Init must
                // set it up.
                var ctor = Type.GetType(type).GetConstructor(Type.EmptyTypes);
                if (ctor == null)
                {
                    notificationSend = (ANotification)FormatterServices.GetUninitializedObject(Type.GetType(type));
                    notificationSend.Init();
                }
                else
                {
                    notificationSend = (ANotification)Activator.CreateInstance(Type.GetType(type));
                }

                notificationSend.DeserializeJSON(Json.Serialize(data));
                // Entries are appended to whatever the center already holds rather than replacing
                // it.
                this.notifications.Add(notificationSend);
                this.indexIdNotification.Add(notificationSend.idNotification, notificationSend);
            }
            this.noReadedCounter = tmp;
        }

        public void Clear(bool delete = false)
        {
            this.notifications.Clear();
            this.indexIdNotification.Clear();
            // With delete set, the stored file is removed; otherwise the empty state is saved.
            _noReadedCounter = 0;
            if (delete)
            {
                this.Delete();
            }
            else
            {
                this.Save();
            }
        }

        #endregion
    }
}
