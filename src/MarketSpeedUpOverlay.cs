/*
 * Offers two paid ways to speed up a driver's contract evaluation in the market: an agent phone
 * call and an agent dinner. SetObjectData supplies the driver, and EnterScreen then reads the two
 * hard-currency costs for that driver from TeamMembersMarketToolbox. Both actions first check the
 * balance and open a modal that can lead to the shop if it is too low. Otherwise they deduct the
 * cost, save the user state and ask DriversMarketController to speed up the evaluation for the
 * selected market. Each action then opens a ContractResponseOverlay whose close callback refreshes
 * the current screen and closes this overlay.
 */
using UnityEngine;
using UnityEngine.UI;

using DRAVINOR.GenericModalMessage;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using DradeVio.TeamMembersMarket;

public class MarketSpeedUpOverlay : MellaNo.OverlayScreen
{
	[SerializeField]
	private Text phoneCallCost;
	[SerializeField]
	private Text dinnerCost;

	/// <summary>
	/// Set by SetObjectData; EnterScreen and both actions read it, so it has to be set first.
	/// </summary>
	private IDriver _driver;

	public override void EnterScreen ()
	{
		screenType = MellaNo.OverlayScreens.MarketSpeedUpOverlay;

		TeamMembersMarketToolbox tmmt = IxvoZo.InstantiatedSingleton<TeamMembersMarketToolbox>.Instance;

		phoneCallCost.text = tmmt.GetAgentPhoneCallCost (_driver).ToString ();
		dinnerCost.text = tmmt.GetAgentDinnerCost (_driver).ToString ();
	}

	public override void LeaveScreen ()
	{
	}

	public void AgentPhoneCall()
	{
		TeamMembersMarketToolbox tmmt = IxvoZo.InstantiatedSingleton<TeamMembersMarketToolbox>.Instance;

		int cost = tmmt.GetAgentPhoneCallCost (_driver);

		// The check only fails when the balance is strictly lower, so a balance of 50 with a cost
		// of 50 goes ahead and leaves 0.
		if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency < cost) {
			// The first callback opens the shop overlay and the second does nothing.
			IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenModal(MellaNo.ModalScreens.GenericMessageModal, new GenericModalMessageVO (GenericModalPrebuiltType.HC), () => { IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.Shop); }, () => { return; });
		} else {
			// Passing the negated cost subtracts it. The state is saved before the evaluation
			// runs, so the spend persists whatever the outcome.
			IxvoZo.InstantiatedSingleton<UserState>.Instance.AddHardCurrency (cost * -1);
			IxvoZo.InstantiatedSingleton<UserState>.Instance.SaveAll();

			// With the flag false, the offer is evaluated only when SpeedUpEvaluation returns
			// true.
			if (IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SpeedUpEvaluation(IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SelectedMarket, _driver, IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, false))
			{
				IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.EvaluateOffer (IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SelectedMarket, _driver, IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
			}

			// The driver's contract status after evaluation picks the ACCEPTED or REJECTED
			// response.
			if (_driver.ContractStatus == ContractStatus.SignedContract) {
				IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay (MellaNo.OverlayScreens.ContractResponseOverlay, null, null, OnCloseOverlay, new ContractResponseOverlay.ContractResponseOverlayData(_driver, ContractResponseOverlay.ContractSatus.ACCEPTED), null);
			} else {
				// On rejection the driver goes back to Contractable before the response is shown.
				_driver.ContractStatus = ContractStatus.Contractable;

				IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay (MellaNo.OverlayScreens.ContractResponseOverlay, null, null, OnCloseOverlay, new ContractResponseOverlay.ContractResponseOverlayData(_driver, ContractResponseOverlay.ContractSatus.REJECTED), null);
			}
		}
	}
	
	public void AgentDinner()
	{
		TeamMembersMarketToolbox tmmt = IxvoZo.InstantiatedSingleton<TeamMembersMarketToolbox>.Instance;

		int cost = tmmt.GetAgentDinnerCost (_driver);

		if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency < cost) {
			IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenModal(MellaNo.ModalScreens.GenericMessageModal, new GenericModalMessageVO (GenericModalPrebuiltType.HC), () => { IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.Shop); }, () => { return; });
			return;
		}

		IxvoZo.InstantiatedSingleton<UserState>.Instance.AddHardCurrency (cost * -1);
		IxvoZo.InstantiatedSingleton<UserState>.Instance.SaveAll();
	
		// Unlike the phone call, this passes true, ignores the returned value and shows ACCEPTED
		// without checking the contract status.
		IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SpeedUpEvaluation(IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SelectedMarket, _driver, IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, true);

		IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay (MellaNo.OverlayScreens.ContractResponseOverlay, null, null, OnCloseOverlay, new ContractResponseOverlay.ContractResponseOverlayData(_driver, ContractResponseOverlay.ContractSatus.ACCEPTED), null);
	}

	/// <summary>
	/// Given to each response overlay as its close callback: it refreshes the screen underneath,
	/// then closes this overlay.
	/// </summary>
	private void OnCloseOverlay()
	{
		IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.CurrentScreen.Refresh ();
		CloseOverlay ();
	}
	
	public override void SetObjectData (object data)
	{
		// The as cast leaves _driver null when the data is not an IDriver.
		_driver = data as IDriver;
	}
}
