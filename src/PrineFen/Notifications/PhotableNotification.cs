/*
 * Base class for notifications built from an object that has a photo. It copies the object's Photo
 * string into a serialized field at construction, and its portrait is the default decision-time
 * sprite.
 */
using UnityEngine;
using PrineFen.TeamMembers;

namespace PrineFen.Notifications {
    public class PhotableNotification : ANotification {
        [SerializeField]
        private string photoString;

        public PhotableNotification (IPhotoable photoable) {
            this.photoString = photoable.Photo;
        }

        public override Sprite portrait {
            get { return AppConfiguration.instance.defaultDecisionTimeSprite; }
        }
    }
}
