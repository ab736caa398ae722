/*
 * Notification that no soft currency remains. The constructor sets a localised title and a
 * description taken from the empty-currency key, the portrait is the default decision-time sprite,
 * there is no icon, and the portrait title and subtitle are fixed literal strings.
 */
namespace PrineFen.Notifications {
    public class NoSoftCurrencyAvailableNotify : ANotification {
        public NoSoftCurrencyAvailableNotify () {
            title = Translate.l ("DecisionTime.Title");
            description = description = Translate.l ("DecisionTime.SoftCurrency.Empty");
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
