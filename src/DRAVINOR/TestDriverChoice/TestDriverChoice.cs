/*
 * Offers the player two generated test drivers and adds the chosen one to the current user's team.
 * One is a rookie taken for free and the other a pro unlocked by watching a rewarded video ad.
 * TestDriver is a card that fills its UI whenever its Data is assigned. TestDriverChoice creates
 * both drivers on entering the screen and hands each to a card. On a click it places the pick in
 * the team's first or second test driver slot, then goes back.
 */
using DradeVio.Teams;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using MellaNo;
using DRAVINOR.GenericModalMessage;
using DRAVINOR.TestDriverChoice;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.TestDriverChoice
{
    public class TestDriver : MonoBehaviour
    {
        [SerializeField]
        private DriverPhotoUI photo;
        [SerializeField]
        private Text driverName;
        [SerializeField]
        private Text age;
        [SerializeField]
        private Drivers.RankingDriver ranking;
        [SerializeField]
        private Drivers.CountryDriver country;

        private IDriver _driver;
        /// <summary>
        /// Assigning Data pushes every shown field into the card's UI at once; reading it returns
        /// the last assigned driver.
        /// </summary>
        public IDriver Data
        {
            get { return _driver; }
            set
            {
                _driver = value;

                TeamMemberToolbox toolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;

                photo.SetPhoto(_driver.Photo);
                driverName.text = _driver.GetFullName(true);
                age.text = Translate.l("Drivers.Age") + ": " + _driver.Age;
                ranking.rank = _driver.Talent;
                // Country name and flag come from TeamMemberToolbox rather than from the driver
                // itself.
                country.countryName.text = toolbox.GetLocalizedCountry(_driver);
                country.iconCountry.sprite = toolbox.GetFlag(_driver);
            }
        }
    }
}
public class TestDriverChoice : NavigationScreen
{
    [SerializeField]
    private Text position;
    [SerializeField]
    private TestDriver adsDriver;
    [SerializeField]
    private TestDriver freeDriver;

    private IDriver _adsDriver;
    private IDriver _freeDriver;

    public override void EnterScreen()
    {
        screenType = GameScreens.TestDriverChoice;

        // A fresh pair is generated on every entry, both at the team's current tier.
        _freeDriver = InstantiatedSingleton<TeamToolbox>.Instance.GenerateTestDriver(ExperienceType.Rookie, UserState.Instance.CurrentUser.Team.Tier);
        _adsDriver = InstantiatedSingleton<TeamToolbox>.Instance.GenerateTestDriver(ExperienceType.Pro, UserState.Instance.CurrentUser.Team.Tier);

        ITeam t = UserState.Instance.CurrentUser.Team;

        adsDriver.Data = _adsDriver;
        freeDriver.Data = _freeDriver;

        // The label shows the first slot while it has neither a driver nor a test driver.
        if (t.FirstDriver == null && t.FirstTestDriver == null)
        {
            position.text = Translate.l("DecisionTime.Position1");
        }
        else
        {
            position.text = Translate.l("DecisionTime.Position2");
        }

        base.EnterScreen();
    }
    public override void LeaveScreen(GameScreens newOne)
    {
        base.LeaveScreen(newOne);
    }
    public override void Refresh()
    {
    }
    public override void SetObjectData(object data)
    {
    }

    public void ViewAdsClick()
    {
        // The first callback runs once the video rewards the player and adds the pro driver. The
        // second shows an error modal and leaves this screen open, so the player can still choose.
        InstantiatedSingleton<IPAdsManager>.Instance.ShowRewardedVideo(() =>
        {
            _AddTestDriver(_adsDriver);
            Back();
        },
        () =>
        {
            ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal,
                new GenericModalMessageVO(Translate.l("Generic.Error"),
                    Translate.l("Ads.Error"),
                    Translate.l("Generic.OK"),
                    null,
                    AppConfiguration.instance.defaultDecisionTimeSprite));
        });
    }

    public void FreeClick()
    {
        _AddTestDriver(_freeDriver);
        Back();
    }

    /// <summary>
    /// Uses the same test as the position label in EnterScreen. The first slot is taken when it has
    /// no driver and no test driver; otherwise the second slot is taken when it is empty in the
    /// same way. If both are taken nothing is added, yet both callers still go back.
    /// </summary>
    private void _AddTestDriver(IDriver d)
    {
        ITeam t = UserState.Instance.CurrentUser.Team;
        TeamsController c = InstantiatedSingleton<TeamsController>.Instance;

        if (t.FirstDriver == null && t.FirstTestDriver == null)
        {
            InstantiatedSingleton<TeamsController>.Instance.AddFirstTestDriver(t, d);
        }
        else
        {
            if (t.SecondDriver == null && t.SecondTestDriver == null)
            {
                InstantiatedSingleton<TeamsController>.Instance.AddSecondTestDriver(t, d);
            }
        }
    }
}
