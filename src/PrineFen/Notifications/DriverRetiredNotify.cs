/*
 * Notification that a driver is retiring. The driver's full name is captured once at construction
 * and placed before the localised retiring text. It returns the same default decision-time sprite
 * as its base class for the portrait, shows no icon, and uses fixed literal strings for the
 * portrait title and subtitle.
 */
using UnityEngine;
using IxvoZo;
using PrineFen.TeamMembers;

namespace PrineFen.Notifications {
    public class DriverRetiredNotify : PhotableNotification {
        [SerializeField]
        public string driverName;

        public DriverRetiredNotify (IDriver driver):base(driver) {
            this.driverName = driver.GetFullName (true);

            title = Translate.l ("DecisionTime.Title");
            description = driverName + " " + Translate.l ("DecisionTime.Driver.Retiring");
        }

        public override Sprite portrait {
            get { return AppConfiguration.instance.defaultDecisionTimeSprite; }
        }

        public override Sprite icon {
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
