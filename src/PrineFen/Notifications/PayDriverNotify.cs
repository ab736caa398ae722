/*
 * Notification prompting the player to pay a driver. The constructor sets a localised title and
 * description, the portrait is the default decision-time sprite, no icon is shown, and the
 * portrait captions are fixed literal strings.
 */
namespace PrineFen.Notifications {
    public class PayDriverNotify : ANotification {
        public PayDriverNotify () {
            title = Translate.l ("DecisionTime.Title");
            description = Translate.l ("DecisionTime.PayDriver");
        }

        public override UnityEngine.Sprite portrait {
            get { return AppConfiguration.instance.defaultDecisionTimeSprite; }
        }

        public override UnityEngine.Sprite icon {
            get { return null; }
        }

        public override string portraitTitle {
            get { return "Portrait title"; }
        }

        public override string portraitSubtitle {
            get { return "Portrait subtitle"; }
        }
    }
}
