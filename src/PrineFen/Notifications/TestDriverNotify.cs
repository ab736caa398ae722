/*
 * Notification about a driver. The base class receives the driver, and the description is a fixed
 * English greeting followed by the driver's full name, copied at construction.
 */
using UnityEngine;
using PrineFen.TeamMembers;

namespace PrineFen.Notifications
{
	public class TestDriverNotify : PhotableNotification
	{
		[SerializeField]
		public string driverName;


		public TestDriverNotify(IDriver driver) : base(driver)
		{
			title = Translate.l("DecisionTime.Title");
			driverName = driver.GetFullName(true);
			description = "Hi, I'm: " + driverName;
		}


		public override string portraitTitle
		{
			get {
				return "Portrait title";
			}
		}

		public override string portraitSubtitle
		{
			get {
				return "Portrait subtitle";
			}
		}

	}
}
