using UnityEngine;
using System;
using IxvoZo;
using Persistance;
using System.IO;

namespace PrineFen.Notifications{
    /// <summary>
    /// Base class for notices. Its constructor calls Init, which assigns a unique id and counts the
    /// notice as unread in NotificationsCenter.
    /// </summary>
    public class ANotification : PersistanceJSONInterface {

		public const string FILE_ICON_PATH = "Sprites/Notifications";

        [SerializeField]
        private string _idNotification;
        [SerializeField]
        private bool _isReaded;
        [SerializeField]
        private string _title;
        [SerializeField]
        private string _description;
        [SerializeField]
        private string _sendTime;
        [SerializeField]
        public string type;
        private Sprite _icon;

        protected ANotification() {

            Init();
        }

        [NonSerialized]
        private bool _initializated;
    
    
        private static int uniqueIdCounter = 0;
        /// <summary>
        /// The id is milliseconds since the Unix epoch, a dot, and a counter. The counter restarts
        /// each run, so only the time part separates runs.
        /// </summary>
        private static string GetUniqueID() {
            uniqueIdCounter++;
            return (string.Empty + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString() + "." + uniqueIdCounter;
        }

        public string idNotification {
            get { return _idNotification; }
            protected set{ _idNotification = value; }
        }

        /// <summary>
        /// Keeps NotificationsCenter's unread counter in step. Only a real change moves it: +1 when
        /// marked unread, -1 when marked read.
        /// </summary>
        public bool isReaded {
            get { return _isReaded; }
            set
            { 
                if(_isReaded != value){
                    if(!value) {
                        NotificationsCenter.Instance.noReadedCounter++;    
                    } else {
                        NotificationsCenter.Instance.noReadedCounter--;    
                    }
                }
                _isReaded = value;
            }
        }
        /// <summary>
        /// True once NotificationsCenter holds a notice with this id.
        /// </summary>
        public bool isSended {
            get { return NotificationsCenter.Instance.GetNotificationWithID(idNotification) != null; }
        }

        public string title {
            get { return _title; }
            protected set{ _title = value; }
        }
        public string description {
            get { return _description; }
            protected set { _description = value; }
        }
        public string sendTime {
            get { return _sendTime; }
            set { _sendTime = value; }
        }

        public virtual TurnEventAction GetTurnEventAction() {
            return null;
        }
        
        /// <summary>
        /// The icon name is the runtime class name, looked up under Sprites/Notifications. A loaded
        /// sprite is cached, and a null result is retried on the next read.
        /// </summary>
        public string iconFile {
            get { return this.GetType().Name.ToString(); }
        }
        public virtual Sprite icon {
            get {
                if(_icon == null){
                    _icon =  Resources.Load<Sprite>(FILE_ICON_PATH+Path.DirectorySeparatorChar+iconFile);
                }
                return _icon;
            }
        }

        public virtual Sprite portrait
        {
            get { return null;  }
        }

        public virtual string portraitTitle
        {
            get { return "Portrait title"; }
        }

        public virtual string portraitSubtitle
        {
            get { return "Portrait subtitle"; }
        }

        /// <summary>
        /// _initializated makes this run once per instance, so the id and the unread count are set
        /// only once.
        /// </summary>
        public void Init() {
            if(!_initializated) {
                idNotification = GetUniqueID();
                type = this.GetType().ToString();
                NotificationsCenter.Instance.noReadedCounter++;
                _isReaded = false;
                OnInit();
                _initializated = true;
            }
        }

        protected virtual void OnInit() {
        
        }

        public void Send() {
            NotificationsCenter.Instance.SendNotification(this);
        }
          
        public string GetPathID()
        {
            throw new Exception ("method not implemented!");
        }
          
        public void SetPathID(string id)
        {
            throw new Exception ("method not implemented!");
        }

        /// <summary>
        /// JsonUtility covers only the [SerializeField] fields and the public type. Loading writes
        /// _isReaded directly, so the unread counter is not adjusted.
        /// </summary>
        public virtual string GetJSONString() {
            return JsonUtility.ToJson(this);
        }

        public virtual void DeserializeJSON(string jsonString) {
            JsonUtility.FromJsonOverwrite(jsonString, this);
        }
    }
}
