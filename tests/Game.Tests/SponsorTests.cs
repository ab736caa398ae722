/*
 * Tests sponsors through the UI and directly through SponsorController and SponsorState: signing
 * each slot, how the offers list is kept, the main contract's countdown over turns, objective
 * results and the season bonus. Car builds a scene object that carries only a finishing position.
 * Result opens the objective modal for a value object, returns its tree dump and dismisses it,
 * asserting that the close callback ran. State set on the singletons between GameRun commands is
 * what the screens then show, and quit with Restart checks it after a reload.
 */
using System.Collections.Generic;
using DRAVINOR.SponsorObjectiveResultModal;
using MellaNo;
using PrineFen;
using PrineFen.Sponsor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SponsorTests
    {
        [Fact]
        public void AMainAndADriversSponsorAreSignedAndShownWithTheirRoundsLeft()
        {
            CareerTests.ToDashboard();
            // The tutorial locks the Sponsor tile; the screen opens as the tile's inspector event does.
            GameRun.Do("click Dashboard/tiles/Sponsor");
            Assert.Equal(GameScreens.Dashboard, ScreenManager.Instance.CurrentScreenType);
            GameRun.Do("call Dashboard Dashboard.GoTo Sponsor");
            GameRun.Do("wait 2");

            // Leaving the offers without signing keeps the slot empty.
            GameRun.Do("call driverSponsor SecondarySponsorUI.OnFindSponsor");
            GameRun.Do("wait 1");
            Assert.Contains("_title [Text] \"Drivers sponsor\"", GameRun.Do("tree SponsorSelectionOverlay"));
            GameRun.Do("call SponsorSelectionOverlay/backButton BackButton.OnBack");
            GameRun.Do("wait 1");
            Assert.Contains("\"Find a drivers sponsor\"", GameRun.Do("tree driverSponsor"));

            GameRun.Do("call mainSponsor MainSponsorUI.OnFindSponsor");
            GameRun.Do("wait 1");
            // Signing a main offer fills SponsorState.mainSponsor, and the confirmation overlay
            // then shows its name.
            GameRun.Do("call SponsorSelectionOverlay/_content/MainSponsorOfferUI(Clone) MainSponsorOfferUI.OnSign");
            GameRun.Do("wait 1");
            var main = SponsorState.Instance.mainSponsor;
            Assert.Contains("_sponsorName [Text] \"" + main.name + "\"", GameRun.Do("tree NewSponsorOverlay"));
            GameRun.Do("call NewSponsorOverlay/backButton BackButton.OnBack");
            GameRun.Do("wait 1");
            GameRun.Do("call driverSponsor SecondarySponsorUI.OnFindSponsor");
            GameRun.Do("wait 1");
            GameRun.Do("call SponsorSelectionOverlay/_content/SecondarySponsorOfferUI(Clone) SecondarySponsorOfferUI.OnSign");
            GameRun.Do("wait 1");
            GameRun.Do("call NewSponsorOverlay/backButton BackButton.OnBack");
            GameRun.Do("wait 1");

            string screen = GameRun.Do("tree ScreenManager/_canvasRoot/Sponsor");
            Assert.Contains("_sponsorName [Text] \"" + main.name + "\"", screen);
            // Right after signing, rounds left equals the contract's duration, while the untouched
            // constructors slot still offers a search.
            Assert.Contains("_expiration [Text] \"Rounds left: " + main.duration + "\"", screen);
            Assert.Contains("_sponsorName [Text] \"" + SponsorState.Instance.secondarySponsorPilot.name + "\"", screen);
            Assert.Contains("\"Find a constructors sponsor\"", screen);

            // A turn later, and after a restart, the main sponsor has one round less.
            GameRun.Do("call Sponsor/backButton BackButton.OnBack");
            GameRun.Do("wait 2");
            // One turn is played before the reload, so the decreased count must have been stored.
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");
            GameRun.Do("quit");
            GameRun.Restart();
            GameRun.Do("call StartAppMenu StartAppMenu.ContinueBtn");
            GameRun.Do("wait 6");
            GameRun.Do("call Dashboard Dashboard.GoTo Sponsor");
            GameRun.Do("wait 2");
            Assert.Contains("_expiration [Text] \"Rounds left: " + (main.duration - 1) + "\"", GameRun.Do("tree mainSponsor"));
        }

        static ManagerialCar Car(int position)
        {
            var car = new GameObject("car").AddComponent<ManagerialCar>();
            car.Position = position;
            return car;
        }

        static string Result(SponsorObjectiveResultModalVO vo)
        {
            bool dismissed = false;
            ScreenManager.Instance.OpenModal(ModalScreens.SponsorObjectiveResultModal, vo, () => dismissed = true);
            string tree = GameRun.Do("tree SponsorObjectiveResultModal");
            GameRun.Do("call SponsorObjectiveResultModal SponsorObjectiveResultModal.DismissModal");
            GameRun.Do("wait 1");
            Assert.True(dismissed);
            return tree;
        }

        [Fact]
        public void AnObjectiveIsMetWhenACarOrDriverOrTheTeamFinishesWithinItsPosition()
        {
            CareerTests.ToDashboard();
            var controller = SponsorController.Instance;
            controller.SetMainSponsor(controller.GetMainSponsorOffers(UserState.Instance)[0]);
            controller.SetDriverSponsor(controller.GetPilotOffers(UserState.Instance)[0]);
            controller.SetConstructorSponsor(controller.GetConstructorOffers(UserState.Instance)[0]);
            // The first offer in each slot is signed and its minPos threshold read, so each result
            // below can sit at or just past it.
            int race = SponsorState.Instance.mainSponsor.raceReward.minPos;
            int drivers = SponsorState.Instance.secondarySponsorPilot.seasonReward.minPos;
            int team = SponsorState.Instance.secondarySponsorConstructor.seasonReward.minPos;

            // A car finishing at minPos meets the race objective even when the other car is three
            // places behind, while two cars past it miss. For example, with minPos 3, cars at 6
            // and 3 meet it, and cars at 4 and 5 miss.
            string met = Result(new SponsorObjectiveResultModalVO(RewardAndObjectiveType.Race, Car(race + 3), Car(race)));
            Assert.Contains("title [Text] \"Objective achieved\"", met);
            Assert.Contains("objective [Text] \"Top " + race + "\"", met);
            Assert.Contains("title [Text] \"Objective missed\"",
                Result(new SponsorObjectiveResultModalVO(RewardAndObjectiveType.Race, Car(race + 1), Car(race + 2))));

            // A list holding the threshold position meets the objective even alongside one four
            // places worse, and an empty list misses.
            Assert.Contains("\"Objective achieved\"", Result(new SponsorObjectiveResultModalVO(RewardAndObjectiveType.DriversChampionship, new List<int> { drivers + 4, drivers })));
            Assert.Contains("\"Objective missed\"", Result(new SponsorObjectiveResultModalVO(RewardAndObjectiveType.DriversChampionship, new List<int>())));
            // Exactly minPos counts as met and one place worse misses, so the bound is inclusive.
            Assert.Contains("\"Objective achieved\"", Result(new SponsorObjectiveResultModalVO(RewardAndObjectiveType.ConstructorsChampionship, team)));
            Assert.Contains("\"Objective missed\"", Result(new SponsorObjectiveResultModalVO(RewardAndObjectiveType.ConstructorsChampionship, team + 1)));
        }

        [Fact]
        public void OffersStayUntilOneIsSignedAndASignedSponsorIsNotOfferedAgain()
        {
            CareerTests.ToDashboard();
            var controller = SponsorController.Instance;
            var offers = controller.GetMainSponsorOffers(UserState.Instance);
            // There are three main offers of 16, 12 and 8 rounds, in that order. A second call
            // returns the same list object, so the offers persist until one is signed.
            Assert.Equal(new[] { 16, 12, 8 }, offers.ConvertAll(o => o.duration));
            Assert.Same(offers, controller.GetMainSponsorOffers(UserState.Instance));

            controller.SetMainSponsor(offers[1]);
            var next = controller.GetMainSponsorOffers(UserState.Instance);
            // After the 12-round offer is signed, a new list of three distinct sponsors leaves it
            // out.
            Assert.DoesNotContain(next, o => o.id == offers[1].id);
            Assert.Equal(3, new HashSet<string>(next.ConvertAll(o => o.id)).Count);

            // Signing the same sponsor again keeps its contract as it runs.
            SponsorState.Instance.mainSponsor.DecreaseTurn();
            controller.SetMainSponsor(offers[1]);
            // Worked numbers: 12 rounds minus one decrease gives 11, and signing the same offer
            // again keeps 11 and does not restart at 12.
            Assert.Equal(11, SponsorState.Instance.mainSponsor.turnsLeft);

            // A new season drops the secondary sponsors and the offers, and keeps the main sponsor.
            controller.SetDriverSponsor(controller.GetPilotOffers(UserState.Instance)[2]);
            controller.ResetSponsorNewSeason();
            Assert.False(SponsorState.Instance.IsDriverSponsorSetted);
            Assert.Equal(offers[1].id, SponsorState.Instance.mainSponsor.id);
            Assert.NotSame(next, controller.GetMainSponsorOffers(UserState.Instance));
        }

        [Fact]
        public void TheMainContractWarnsAtItsLastRoundKeepsItThroughTheRaceTurnAndThenEnds()
        {
            CareerTests.ToDashboard();
            var turns = TurnController.Instance;
            // Three turns on from the start is a FourthTurn, where the 8-round offer is signed.
            turns.SkipToTurn(turns.currTurn.numTurn + 3);
            Assert.IsType<FourthTurn>(turns.currTurn);
            var controller = SponsorController.Instance;
            controller.SetMainSponsor(controller.GetMainSponsorOffers(UserState.Instance)[2]);

            var seen = new List<string>();
            // The loop advances one turn at a time, logging each turn's type and rounds left (0
            // once the slot is empty), until the contract ends.
            while (SponsorState.Instance.IsMainSponsorSetted)
            {
                turns.SkipToTurn(turns.currTurn.numTurn + 1);
                seen.Add(turns.currTurn.GetType().Name + " " + (SponsorState.Instance.IsMainSponsorSetted ? SponsorState.Instance.mainSponsor.turnsLeft : 0));
            }
            // Trace: 8 at signing drops one per turn to 1 on ThirdTurn, stays at 1 through the
            // FourthTurn, and the following FirstTurn ends the contract.
            Assert.Equal("FirstTurn 7,SecondTurn 6,ThirdTurn 5,FourthTurn 4,FirstTurn 3,SecondTurn 2,ThirdTurn 1,FourthTurn 1,FirstTurn 0",
                string.Join(",", seen));
            // The expiry remains registered as a SponsorExpireAction under ExpireMainSponsor, and
            // after a reload the main slot stays empty.
            Assert.IsType<SponsorExpireAction>(turns.GetActionWithID("ExpireMainSponsor"));
            GameRun.Do("quit");
            GameRun.Restart();
            Assert.False(SponsorState.Instance.IsMainSponsorSetted);
        }

        [Fact]
        public void TheSeasonRewardsPayTheConstructorsSponsorBonusWhenTheTeamRanksWithinItsPosition()
        {
            CareerTests.ToDashboard();
            var controller = SponsorController.Instance;
            controller.SetConstructorSponsor(controller.GetConstructorOffers(UserState.Instance)[0]);
            int bonus = SponsorState.Instance.secondarySponsorConstructor.seasonReward.scReward;
            var team = UserState.Instance.CurrentUser.Team;
            ChampionshipController.Instance.UpdateDriverPointsPosition(team, team.FirstDriver, 1);
            // The balance is read after the driver's standing is updated and before the overlay
            // pays out.
            int sc = team.SoftCurrency;

            // The rewards overlay is opened directly for the constructors championship with no
            // other data, and it shows the bonus formatted by KiloFormat.
            ScreenManager.Instance.OpenOverlay(OverlayScreens.RewardsOverlay,
                new RewardsOverlay.RewardOverlayData(RewardAndObjectiveType.ConstructorsChampionship, null, null));
            GameRun.Do("wait 2");
            string shown = GameRun.Do("tree RewardsOverlay/softCurrencyReward");
            Assert.Contains("title [Text] \"Constructors sponsor bonus\"", shown);
            Assert.Contains("bonusValue [Text] \"+" + IxvoZo.Formatters.KiloFormat(bonus) + "\"", shown);
            // A race won puts the team first: the sponsor's bonus and the title's prize.
            Assert.True(ChampionshipController.Instance.UserHasWinConstructor);
            // The balance rises by both the sponsor's bonus and the first-place championship
            // reward.
            Assert.Equal(sc + bonus + ChampionshipController.Instance.GetChampionshipReward(team, 1), team.SoftCurrency);
        }
    }
}
