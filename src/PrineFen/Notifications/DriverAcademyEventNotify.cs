/*
 * Notification that a driver academy event is over. The constructor sets a localised title and
 * description, the portrait is the app's default decision-time sprite, there is no icon, and the
 * portrait title and subtitle are fixed literal strings.
 */
namespace PrineFen.Notifications {
    public class DriverAcademyEventNotify : ANotification {
        public DriverAcademyEventNotify () {
            title = Translate.l ("DecisionTime.Title");
            description = Translate.l ("DecisionTime.DriverAcademy.EventOver");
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
