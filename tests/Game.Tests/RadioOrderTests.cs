/*
 * Tests radio orders from purchase to use: the orders screen that QualifyingOverview.LoadRO opens,
 * its info overlay for buying, the preset slots, and the session's order buttons and
 * RaceRadioOrdersController. The tests check prices against the team's soft currency and the
 * user's hard currency, the refusal modal when funds run out, tier locks, and the driver points
 * (RaceDFP) that every applied order draws from during a session. SendOut puts a car on track and
 * Owned reads the user's stock of one order, so counts can be checked after buying and using.
 */
using MellaNo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RadioOrderTests
    {
        /// <summary>
        /// Path prefix of the session's radio order buttons; a button name such as RO1 is appended
        /// to it.
        /// </summary>
        const string Buttons = "ControlPanelQualify/DriversControls/ROPanel/ROS/";

        // From the overview into qualifying, the selected car sent out for a lap.
        static void SendOut(string pitstop)
        {
            GameRun.Do("call ControlPanelQualify ControlPanelQualify." + pitstop);
            GameRun.Do("wait 1");
            GameRun.Do("call PitWallQual/_lapsItems_1 LapItemButton.OnClick");
            GameRun.Do("call PitWallQual PitWallQual.Confirm");
            // The 12-second wait puts the car on track before orders are used; the last test
            // relies on car 1 being out of its box.
            GameRun.Do("wait 12");
        }

        static ARadioOrder Owned(string id)
        {
            // Gives null for an order the user does not own, as the locked push lap shows.
            return UserState.Instance.CurrentUser.GetRadioOrder(id);
        }

        [Fact]
        public void AnOrderIsBoughtPutInAPresetAndUsedInQualifying()
        {
            QualifyingTests.ToQualifyingOverview();
            GameRun.Do("call QualifyingOverview QualifyingOverview.LoadRO");
            GameRun.Do("wait 2");

            // Buy one more top speed boost (soft currency) from its preset slot's info.
            GameRun.Do("call RTS1 RoPresetItem.OnInfo");
            GameRun.Do("wait 1");
            // The price of 1500 is shown as "1.50k"; the stock goes from 3 to 4, and 50000 − 1500
            // = 48500 credits remain.
            Assert.Contains("_roInfoItemPrice [Text] \"1.50k\"", GameRun.Do("tree RadioOrderInfoOverlay/buyButton"));
            GameRun.Do("call RadioOrderInfoOverlay RadioOrderInfoOverlay.RadioOrderOverlayBuy");
            Assert.Contains("_qnt [Text] \"4\"", GameRun.Do("tree RadioOrderInfoOverlay/_roInfo"));
            Assert.Equal(50000 - 1500, UserState.Instance.CurrentUser.Team.SoftCurrency);
            GameRun.Do("call RadioOrderInfoOverlay RadioOrderInfoOverlay.Back");
            GameRun.Do("wait 1");

            // The DFP boost, given at tier 1, goes into the attack order's slot of preset 1.
            GameRun.Do("call RO_DB1 ROListItem.OnClick");
            Assert.Contains("_name [Text] \"DFP boost\"", GameRun.Do("tree _selectedRO"));
            GameRun.Do("call _selectedRO SelectedROWidget.UseClick");
            GameRun.Do("call RadioOrdersPreset/_p1/RAT1 RoPresetItem.OnClick");
            GameRun.Do("wait 1");
            // Preset 1's orders by slot, with the DFP boost now in the fourth.
            Assert.Equal(new[] { "TS1", "CS1", "LB1", "DB1" }, System.Array.ConvertAll(UserState.Instance.CurrentUser.PresetRadioOrders(1), r => r.Id));
            Assert.Contains("_uiText [Text] \"Attack\"", GameRun.Do("tree RadioOrders/_ownedROs"));
            GameRun.Do("call RadioOrders RadioOrders.Back");
            GameRun.Do("wait 2");

            // The tutorial keeps the session's radio buttons off until the second race; past it, they work.
            UserState.Instance.CurrentUser.TutorialActive = false;
            GameRun.Do("call QualifyingOverview QualifyingOverview.GoToQual");
            GameRun.Do("wait 3");
            SendOut("OnPitstopD1");
            var car = RaceManagerialManager.Instance.PlayerCar1;
            float before = car.maxSpeed;
            GameRun.Do("call " + Buttons + "RO1 RaceBtnRadioOrder.OnAction");
            // Using the top speed boost takes 2 of the 10 points, leaving 8, and one from the
            // stock, 4 to 3.
            Assert.Equal(8, RaceRadioOrdersController.Instance.RaceDFP);
            GameRun.Do("wait 0.1");
            Assert.Equal(3, Owned("TS1").Quantity);
            Assert.Contains("_qnt [Text] \"3\"", GameRun.Do("tree " + Buttons + "RO1"));
            Assert.True(car.CarRadioOrders["TS1"].IsInAction);
            // The car's top speed rises by roughly a tenth while the order is in action.
            Assert.InRange(car.maxSpeed / before, 1.08f, 1.12f);
        }

        [Fact]
        public void ShortCurrencyOpensTheShopModalAndALockedOrderOnlyTellsItsTier()
        {
            QualifyingTests.ToQualifyingOverview();
            GameRun.Do("call QualifyingOverview QualifyingOverview.LoadRO");
            GameRun.Do("wait 2");

            // The DFP boost costs 5 hard currency out of 50: the eleventh purchase is refused.
            GameRun.Do("call RO_DB1 ROListItem.OnInfo");
            GameRun.Do("wait 1");
            // Ten buys at 5 spend all 50 gold and the eleventh opens the modal; the stock starts
            // at the one given at tier 1, so 1 + 10 = 11.
            for (int i = 0; i < 11; i++)
                GameRun.Do("call RadioOrderInfoOverlay RadioOrderInfoOverlay.RadioOrderOverlayBuy");
            Assert.Equal((0, 11), (UserState.Instance.CurrentUser.HardCurrency, Owned("DB1").Quantity));
            Assert.IsType<GenericMessageModal>(ScreenManager.Instance.CurrentModal);
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            GameRun.Do("call RadioOrderInfoOverlay RadioOrderInfoOverlay.Back");
            GameRun.Do("wait 1");

            // Soft currency: 50k buys 33 top speed boosts at 1.5k, not a 34th.
            GameRun.Do("call RTS1 RoPresetItem.OnInfo");
            GameRun.Do("wait 1");
            // 33 × 1500 = 49500 leaves 500 credits, too few for the 34th; the stock of 3 becomes 3
            // + 33 = 36.
            for (int i = 0; i < 34; i++)
                GameRun.Do("call RadioOrderInfoOverlay RadioOrderInfoOverlay.RadioOrderOverlayBuy");
            Assert.Equal((500, 36), (UserState.Instance.CurrentUser.Team.SoftCurrency, Owned("TS1").Quantity));
            Assert.IsType<GenericMessageModal>(ScreenManager.Instance.CurrentModal);
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            GameRun.Do("call RadioOrderInfoOverlay RadioOrderInfoOverlay.Back");
            GameRun.Do("wait 1");

            // The push lap unlocks at tier 2: a tap names the tier and selects nothing.
            Assert.Contains("Text [Text] \"Locked\"", GameRun.Do("tree RO_FL1"));
            // Tapping a locked order only opens the message: the user gains no FL1, and no
            // selection widget appears.
            GameRun.Do("call RO_FL1 ROListItem.OnClick");
            Assert.Contains("message [Text] \"Push lap unlocks in Tier 2.\"", GameRun.Do("tree GenericMessageModal"));
            Assert.Null(Owned("FL1"));
            Assert.Null(GameObject.Find("_selectedRO"));
        }

        [Fact]
        public void AnOrderCostingMoreThanTheDriverPointsLeftIsNotApplied()
        {
            QualifyingTests.ToQualifyingOverview();
            GameRun.Do("call QualifyingOverview QualifyingOverview.GoToQual");
            GameRun.Do("wait 3");
            SendOut("OnPitstopD1");
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnSwitchDriver");
            SendOut("OnPitstopD2");

            // Car 2 spends 2 + 2 + 2 + 3 of the 10 points; car 1's top speed boost then costs 2 of the 1 left.
            foreach (var id in new[] { "TS1", "CS1", "LB1", "AT1" })
                GameRun.Do("call RaceRadioOrdersController RaceRadioOrdersController.ApplyRadioOrder " + id);
            // 10 − (2 + 2 + 2 + 3) = 1 point left.
            Assert.Equal(1, RaceRadioOrdersController.Instance.RaceDFP);
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnSwitchDriver");
            // The switch selects car 1 again, whose TS1 needs 2 points.
            GameRun.Do("call RaceRadioOrdersController RaceRadioOrdersController.ApplyRadioOrder TS1");

            var manager = RaceManagerialManager.Instance;
            Assert.Equal(1, RaceRadioOrdersController.Instance.RaceDFP);
            // Car 1 is on track, so the refusal comes from points, not from the box; only car 2
            // holds TS1, and the stock fell by one, 3 to 2.
            Assert.False(manager.PlayerCar1._isOnBox);
            Assert.False(manager.PlayerCar1.CarRadioOrders.ContainsKey("TS1"));
            Assert.True(manager.PlayerCar2.CarRadioOrders.ContainsKey("TS1"));
            Assert.Equal(2, Owned("TS1").Quantity);
        }
    }
}
