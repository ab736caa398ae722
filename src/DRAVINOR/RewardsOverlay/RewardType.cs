/*
 * Five reward kinds: two currencies, radio order, driver and reputation.
 */
using UnityEngine;

namespace DRAVINOR.RewardsOverlay {
	public enum RewardType{
		SoftCurrency,
		HardCurrency,
		RadioOrder,
		Driver,
		Reputation
	}
}
