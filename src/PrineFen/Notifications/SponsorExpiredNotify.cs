/*
 * Notification built from a sponsor, with a localized title and text. The sponsor's name is copied
 * at construction and shown as the portrait subtitle under the fixed title Sponsor. A null sponsor
 * makes the constructor throw.
 */
using UnityEngine;
using PrineFen.Sponsor;

namespace PrineFen.Notifications
{
	public class SponsorExpiredNotify : ANotification
	{
		[SerializeField]
		public string sponsorName;
		[SerializeField]
		public string photo;

		public SponsorExpiredNotify(GenericSponsor sponsor)
		{
			title = Translate.l("DecisionTime.Title");
			description = Translate.l("DecisionTime.Sponsor.ExpiredContract");
			sponsorName = sponsor.name;			
		}

		public override Sprite portrait
		{
			get {
				return AppConfiguration.instance.defaultDecisionTimeSprite;
			}
		}

		public override Sprite icon
		{
			get {
				return null;
			}
		}

		public override string portraitTitle
		{
			get {
				return "Sponsor";
			}
		}

		public override string portraitSubtitle
		{
			get {
				return sponsorName;
			}
		}

	}
}
