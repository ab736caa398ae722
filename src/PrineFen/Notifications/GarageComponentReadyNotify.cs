/*
 * Notification that a garage upgrade has finished. Unlike its sibling notifications, it passes
 * true as a second argument to Translate.l for the description. The portrait is the default
 * decision-time sprite, there is no icon, and the captions are fixed literal strings.
 */
namespace PrineFen.Notifications {
    public class GarageComponentReadyNotify : ANotification {
        public GarageComponentReadyNotify () {
            title = Translate.l ("DecisionTime.Title");
            description = Translate.l ("DecisionTime.Garage.UpgradeReady", true);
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
