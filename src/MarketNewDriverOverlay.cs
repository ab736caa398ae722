/*
 * A celebration overlay for a newly signed driver. It shows the driver's name, talent stars and
 * photo along with the user's team name, and plays the podium applause. SetObjectData supplies the
 * driver and must run before EnterScreen, which reads it at once. Back, from IBackable, closes the
 * overlay.
 */
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using MellaNo;
using DRAVINOR.Common;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class MarketNewDriverOverlay : OverlayScreen, IBackable
{
    #region CLASSFIELDS

    [SerializeField] private StarRating starRating;
    [SerializeField] private DriverPhotoUI driverPhoto;
    [SerializeField] private Text driverName;
    [SerializeField] private Text teamName;

    private IDriver _driver;
    #endregion CLASSFIELDS

    #region METHODS FOR/FROM SUPERCLASS/INTERFACES
    public override void EnterScreen()
    {
        screenType = OverlayScreens.MarketNewDriverOverlay;
        driverName.text = _driver.GetFullName(true);
        starRating.Talent = _driver.Talent;
        teamName.text = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Name;
        driverPhoto.SetPhoto(_driver.Photo);

        // The applause plays again on every entry.
        AudioConfiguration.instance.podiumApplause.Play();
    }

    public override void SetObjectData(object data)
    {
        // Data that is not an IDriver leaves _driver null, so the next EnterScreen fails on its
        // first read.
        _driver = data as IDriver;
    }


    public override void LeaveScreen()
    {

    }
    #endregion METHODS FOR/FROM SUPERCLASS/INTERFACES

    #region CUSTOM CLASS METHODS

    public void ShareClick()
    {
    }

    public void Back()
    {
        CloseOverlay();
    }
    #endregion CUSTOM CLASS METHODS
}
