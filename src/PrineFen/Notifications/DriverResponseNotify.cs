/*
 * Notification reporting whether a driver accepted or rejected a proposal. The result flag picks
 * the localisation keys for the title and description, and the description begins with the
 * driver's full name. The name and surname are copied into serialized fields, so the portrait
 * captions can show them without keeping the driver; the portrait itself comes from
 * PhotableNotification.
 */
using UnityEngine;
using IxvoZo;
using PrineFen.TeamMembers;

	namespace PrineFen.Notifications{

	public class DriverResponseNotify : PhotableNotification {
		[SerializeField]
		public bool result = false;
		[SerializeField]
		public string memberName;
		[SerializeField]
		public string memberSurname;

		public DriverResponseNotify(IDriver driver, bool result):base(driver)
		{
			this.result = result;
			this.memberName = driver.Name;
			this.memberSurname = driver.Surname;

			if (result) {
				title 			= Translate.l ("DecisionTime.Driver.ProposalAcceptedTitle");
				description 	= driver.GetFullName (true) + " " + Translate.l ("DecisionTime.Driver.ProposalAccepted");
			} else {
				title 			= Translate.l ("DecisionTime.Driver.ProposalRejectedTitle");
				description 	= driver.GetFullName (true) + " " + Translate.l ("DecisionTime.Driver.ProposalRejected");
			}
		}

		public override Sprite icon {
			get { return null; }
		}

		public override string portraitTitle
		{
			get { return memberName; }
		}
		
		public override string portraitSubtitle
		{
			get { return memberSurname; }
		}
	}
}
