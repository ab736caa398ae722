/*
 * Notification with a localized title and a radio-orders message. The portrait is the app's
 * default decision-time sprite, the icon is null, and both portrait captions are fixed English
 * strings.
 */
using UnityEngine;

namespace PrineFen.Notifications
{
	public class RadioOrdersNotAvailableNotify : ANotification
	{
		public RadioOrdersNotAvailableNotify()
		{
			title = Translate.l("DecisionTime.Title");
			description = Translate.l("DecisionTime.RadioOrders.Over");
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
