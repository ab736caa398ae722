/*
 * Shows one driver's details and runs the contract actions for that driver, either from the market
 * or from the team's own drivers. On entering, the previous screen decides where the driver comes
 * from: the market controller's selected driver or the driver picked through DriverCell. The
 * driver's ContractStatus then decides which panels receive it. The sign and speed sections call
 * CountersignContract, RejectContract and ShowSpeedUpPanel by message, and each opens a modal or
 * overlay. Most of their callbacks refresh the view and go back a screen.
 */
using DradeVio.Teams;
using DradeVio.TeamMembersMarket;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using PrineFen.Teams;
using MellaNo;
using DRAVINOR.GenericModalMessage;
using IxvoZo;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.Drivers
{
    public class InfoDriver : NavigationScreen
    {
        public PlaceHolderUI titlePlaceholder;

        /// <summary>
        /// Holds the shown driver and the price panel, whose SettedPrice and SettedMonths feed
        /// MakeOffer. Refresh is forwarded to it.
        /// </summary>
        public CellInfoDriver info;

        /// <summary>
        /// Gets a driver only for drivers owned by the user, or for market drivers that are not in
        /// evaluation, signed or rejected.
        /// </summary>
        public ContractInfo contractInfo;

        protected override void Awake()
        {
            base.Awake();
            // Sets the translated title each time the placeholder loads its Title prefab.
            titlePlaceholder.eventLoadPlaceHolder += new PlaceHolderUI.LoadPlaceHolder((RectTransform prefab) =>
            {
                Title component = prefab.GetComponent<Title>();
                component.titleName = Translate.l("InfoDriver.Title", false);
            });
        }

        public override void EnterScreen()
        {
            this.screenType = GameScreens.InfoDriver;
            base.EnterScreen();
            // Arriving from the Market loads the market's selected driver. Every other route loads
            // the driver picked through DriverCell.
            if (Singleton<ScreenManager>.Instance._previousScreen == GameScreens.Market)
            {
                this.StartDriverMarketInfo();
            }
            else
            {
                this.StartDriverInfo();
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            this.info.Refresh();
        }

        public void MakeOffer()
        {
            // The currency checks run before any offer. For example, with 500 SC, a Contractable
            // driver with BaseValue 800 gets the shop prompt. An owned driver skips the base
            // check, but with SettedPrice 600 the second check still opens the shop prompt.
            if (this.info.driver.ContractStatus != ContractStatus.OwnedByUser && UserState.Instance.CurrentUser.Team.SoftCurrency < this.info.driver.BaseValue)
            {
                Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(GenericModalPrebuiltType.SC, (SubMessage)null), delegate
                {
                    Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Shop);
                }, delegate
                {
                });
            }
            else if (UserState.Instance.CurrentUser.Team.SoftCurrency < this.info.price.SettedPrice)
            {
                Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(GenericModalPrebuiltType.SC, (SubMessage)null), delegate
                {
                    Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Shop);
                }, delegate
                {
                });
            }
            else
            {
                // Only Contractable and OwnedByUser make an offer. Any other status passes both
                // currency checks and then does nothing.
                switch (this.info.driver.ContractStatus)
                {
                    case ContractStatus.Contractable:
                    case ContractStatus.OwnedByUser:
                        // A driver below the rejection limit gets the offer and a refresh. A
                        // driver at the limit gets a modal whose OK goes back a screen.
                        if (this.info.driver.NumRejectedContracts < TeamMemberToolbox.Instance.MaxDriverRejectedContracts)
                        {
                            int settedPrice = this.info.price.SettedPrice;
                            int settedMonths = this.info.price.SettedMonths;
                            IDriversMarket selectedMarket = DriversMarketController.Instance.SelectedMarket;
                            // Without a selected market the offer is dropped and the view is not
                            // refreshed.
                            if (selectedMarket == null)
                            {
                                return;
                            }
                            DriversMarketController.Instance.MakeOffer(selectedMarket, this.info.driver, UserState.Instance.CurrentUser.Team, settedPrice, settedMonths);
                            this.Refresh();
                        }
                        else
                        {
                            Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l("market.modal.contract_rejected.subtitle", false), Translate.l("market.modal.contract_rejected.message_removed", false), Translate.l("Generic.OK", false), null, AppConfiguration.instance.defaultDecisionTimeSprite, string.Empty), delegate
                            {
                                this.Back();
                            }, null);
                        }
                        break;
                }
            }
        }

        public void ShowSpeedUpPanel()
        {
            // The driver goes to the overlay as its data, and OnSpeedUpPanelClose runs when the
            // overlay closes.
            Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.MarketSpeedUpOverlay, null, null, new Action(this.OnSpeedUpPanelClose), this.info.driver, null);
        }

        private void OnSpeedUpPanelClose()
        {
            // The status is read again after the overlay closes, so the branch follows whatever
            // the speed-up changed.
            ContractStatus contractStatus = this.info.driver.ContractStatus;
            switch (contractStatus)
            {
                case ContractStatus.SignedContract:
                    // When the reserve drivers already equal the maximum, the accepted overlay is
                    // skipped and the screen only refreshes and goes back.
                    if (UserState.Instance.CurrentUser.Team.ReserveDrivers.Count == TeamToolbox.Instance.MaxNumReserveDrivers)
                    {
                        this.Refresh();
                        this.Back();
                    }
                    else
                    {
                        Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.ContractResponseOverlay, null, null, new Action(() =>
                        {
                            this.Refresh();
                            this.Back();
                        }), new ContractResponseOverlay.ContractResponseOverlayData(this.info.driver, ContractResponseOverlay.ContractSatus.ACCEPTED), null);
                    }
                    break;
                case ContractStatus.RejectedContract:
                    Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.ContractResponseOverlay, null, null, new Action(() =>
                    {
                        this.Refresh();
                        this.Back();
                    }), new ContractResponseOverlay.ContractResponseOverlayData(this.info.driver, ContractResponseOverlay.ContractSatus.REJECTED), null);
                    break;
                case ContractStatus.OwnedByUser:
                    this.Refresh();
                    this.Back();
                    break;
                // Any other status, such as a driver still in evaluation, refreshes and stays on
                // this screen.
                default:
                    this.Refresh();
                    break;
            }
        }

        public void CountersignContract()
        {
            DriversMarketController instance = DriversMarketController.Instance;
            // A true result shows the new-driver overlay. A false result opens the no-slot modal.
            if (instance.CountersignContract(instance.SelectedMarket, this.info.driver, UserState.Instance.CurrentUser.Team))
            {
                Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.MarketNewDriverOverlay, null, null, new Action(() =>
                {
                    this.Refresh();
                    this.Back();
                }), this.info.driver, null);
            }
            else
            {
                // The confirm button goes back and then opens the Drivers screen. The "later"
                // button has no callback, so this screen stays open.
                Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l("market.modal.title.no_driver_slot", false), Translate.l("market.modal.text.no_driver_slot", false), Translate.l("market.modal.button.to_drivers", false), null, null, Translate.l("market.modal.button.later", false)), delegate
                {
                    this.Refresh();
                    this.Back();
                    Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Drivers, false, null, true);
                }, null);
            }
        }

        public void RejectContract()
        {
            DriversMarketController instance = DriversMarketController.Instance;
            // The rejection is applied before the modal opens, so the modal only confirms it.
            instance.RejectContract(instance.SelectedMarket, this.info.driver, UserState.Instance.CurrentUser.Team);
            Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l("market.modal.title.contract_rejected", false), Translate.l("market.modal.text.contract_rejected", false), Translate.l("Generic.OK", false), null, null, null), delegate
            {
                this.Back();
            }, null);
        }

        private void StartDriverInfo()
        {
            this.info.driver = DriverCell.GetDriverSelected();
            // This writes to the driver itself: a Contractable driver reached through this route
            // becomes OwnedByUser, so the contract panel opens.
            if (this.info.driver.ContractStatus == ContractStatus.Contractable)
            {
                this.info.driver.ContractStatus = ContractStatus.OwnedByUser;
            }
            if (this.info.driver.ContractStatus == ContractStatus.OwnedByUser)
            {
                this.info.ShowContractInfoPanel();
                this.contractInfo.driver = DriverCell.GetDriverSelected();
            }
        }

        private void StartDriverMarketInfo()
        {
            IDriver selectedDriver = DriversMarketController.Instance.SelectedDriver;
            this.info.driver = selectedDriver;
            ContractStatus contractStatus = selectedDriver.ContractStatus;
            // Drivers in evaluation or with a signed contract only set info.driver and leave
            // contractInfo unchanged.
            if (contractStatus != ContractStatus.InEvaluation)
            {
                if (contractStatus != ContractStatus.SignedContract)
                {
                    if (contractStatus != ContractStatus.RejectedContract)
                    {
                        this.contractInfo.driver = (selectedDriver as IDriver);
                    }
                    else
                    {
                        // The status is reset before the overlay opens, so the rejected overlay
                        // shows once for each rejection.
                        selectedDriver.ContractStatus = ContractStatus.Contractable;
                        Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.ContractResponseOverlay, null, null, new Action(() => {
                            this.Refresh();
                            this.Back();
                        }), new ContractResponseOverlay.ContractResponseOverlayData(this.info.driver, ContractResponseOverlay.ContractSatus.REJECTED), null);
                    }
                }
            }
        }

        public void CompareDrivers()
        {
            // Comparison is offered only when the screen was opened from the Market.
            if (Singleton<ScreenManager>.Instance._previousScreen == GameScreens.Market)
            {
                Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.MarketCompareOverlay, this.info.driver);
            }
        }

        public void ShowSellDriverDialog()
        {
            // The modal shows FinancialValue as the selling price. Confirm sells, and cancel does
            // nothing.
            Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l("Drivers.Sell", false), Translate.l("Drivers.SellWarning", false), Translate.l("Generic.Confirm", false), new SubMessage(Translate.l("Drivers.SellingPrice", false), "SC", this.info.driver.FinancialValue), AppConfiguration.instance.defaultDecisionTimeSprite, Translate.l("Generic.Cancel", false)), delegate
            {
                this.SellDriver();
            }, delegate
            {
            });
        }

        private void SellDriver()
        {
            IDriver sold = TeamsController.Instance.SellDriver(UserState.Instance.CurrentUser.Team, this.info.driver);
            // A null result leaves this screen open. A sold driver switches to the Drivers screen.
            if (sold != null)
            {
                Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Drivers, true, null, true);
            }
        }

        private void LoadTT()
        {
            List<TooltipPopup> list = TooltipController.Instance.GetTTPPFromScreen("InfoDriver");
            // Turns are counted after the preseason. The pu8 tooltip is created only when that
            // count is exactly 12, and it is attached to the object named "TT" plus the tooltip
            // id.
            int numGPsPassed = TurnController.Instance.TotalTurns - ChampionshipController.Instance.numTurnsPreseason;
            if (numGPsPassed == 12)
            {
                TooltipPopup tooltipPopup = list.Find((TooltipPopup x) => x.Id == "pu8");
                TooltipController.Instance.CreatePopup(tooltipPopup.Id, GameObject.Find("TT" + tooltipPopup.Id), null);
            }
        }
    }
}
