using UnityEngine;
using PrineFen.TeamMembers;
using PrineFen.Garage;
using IxvoZo;
using UnityEngine.UI;
using DradeVio.Teams;
using PrineFen.Teams;
using UnityEngine.UI.Extensions;
using DRAVINOR.Garage;

/// <summary>
/// Engineer profile overlay. The carousel is pinned to the page of the engineer's main area, except
/// for Master engineers, whose view stays free to scroll.
/// </summary>
public class GarageInfoEngineerOverlay : MellaNo.OverlayScreen {

    [SerializeField]
    EngineerPhotoUI engineerPhoto;
    [SerializeField]
    Text engineerName;

    [SerializeField]
    Text upgradeDiscount;

    [SerializeField]
    GarageSkillBonus powerSkill1;
    [SerializeField]
    GarageSkillBonus powerSkill2;

    [SerializeField]
    GarageSkillBonus chassisSkill1;
    [SerializeField]
    GarageSkillBonus chassisSkill2;

    [SerializeField]
    GarageSkillBonus efficiencySkill1;
    [SerializeField]
    GarageSkillBonus efficiencySkill2;

    [SerializeField]
    Toggle toggle1;
    [SerializeField]
    Toggle toggle2;
    [SerializeField]
    Toggle toggle3;

    [SerializeField]
    Image upgradedComponent1;
    [SerializeField]
    Image upgradedComponent2;
    [SerializeField]
    Image upgradedComponent3;

    [SerializeField]
    Text upgradedComponentText1;
    [SerializeField]
    Text upgradedComponentText2;
    [SerializeField]
    Text upgradedComponentText3;

    [SerializeField]
    HorizontalScrollSnap horizontalScrollSnap;
    [SerializeField]
    ScrollRect horizontalScrollRect;

    [SerializeField]
    Image _backgroundEngineerImage;

    bool scrollRectDisabled = false;

    IEngineer _engineer;

    void Awake() {
     
    }

	void Start () {

	}
	
	void Update () {

	}

    #region Overrided
    public override void EnterScreen() {
        this.screenType = MellaNo.OverlayScreens.GarageInfoEngineerOverlay;

        this.Refresh();
    }

    /// <summary>
    /// Scrolling is re-enabled on every refresh, because an earlier refresh may have locked it.
    /// </summary>
    void Refresh() {
        TeamMemberToolbox toolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;
        GarageToolbox gtoolbox = InstantiatedSingleton<GarageToolbox>.Instance;

        engineerPhoto.SetPhoto(Engineer.Photo);
        engineerName.text = Engineer.GetFullName(true);

        upgradeDiscount.text = gtoolbox.GetUpgradeDiscountValue(Engineer).ToString() + "%";

        // The toggles only display state, and the player cannot change them here.
        toggle1.interactable = false;
        toggle2.interactable = false;
        toggle3.interactable = false;

        Color c = Color.white;
        c.a = 0.2f;

        horizontalScrollRect.enabled = true;

        upgradedComponent1.enabled = true;
        upgradedComponentText1.enabled = true;
        upgradedComponent2.enabled = true;
        upgradedComponentText2.enabled = true;
        upgradedComponent3.enabled = true;
        upgradedComponentText3.enabled = true;
        horizontalScrollSnap.Pagination.SetActive(true);

        // Master engineers skip all of this, so pagination, scrolling and the component images
        // keep the defaults set above.
        if (Engineer.Role != EngineerRole.Master) {
            if (Engineer.MainAOD == SkillType.Power) {
                // The jump waits three frames in a coroutine on this object and only then disables
                // the ScrollRect, so the snap happens before swiping is locked. Pages are 0 Power,
                // 1 Chassis, 2 Efficiency.
                Utils.CallWaitFrameCoroutine(() => {
                    horizontalScrollSnap.GoToScreen(0);
                    horizontalScrollRect.enabled = false;
                }, 3, this);                

                // Only the image and label of the component matching the main area stay enabled.
                upgradedComponent1.enabled = true;
                upgradedComponentText1.enabled = true;

                upgradedComponent2.enabled = false;
                upgradedComponentText2.enabled = false;

                upgradedComponent3.enabled = false;
                upgradedComponentText3.enabled = false;
            }
            else if (Engineer.MainAOD == SkillType.Chassis) {
                Utils.CallWaitFrameCoroutine(() => {
                    horizontalScrollSnap.GoToScreen(1);
                    horizontalScrollRect.enabled = false;
                }, 3, this);

                upgradedComponent2.enabled = true;
                upgradedComponentText2.enabled = true;

                upgradedComponent1.enabled = false;
                upgradedComponentText1.enabled = false;

                upgradedComponent3.enabled = false;
                upgradedComponentText3.enabled = false;
            }
            else if (Engineer.MainAOD == SkillType.Efficiency) {
                Utils.CallWaitFrameCoroutine(() => {
                    horizontalScrollSnap.GoToScreen(2);
                    horizontalScrollRect.enabled = false;
                }, 3, this);

                upgradedComponent3.enabled = true;
                upgradedComponentText3.enabled = true;

                upgradedComponent1.enabled = false;
                upgradedComponentText1.enabled = false;

                upgradedComponent2.enabled = false;
                upgradedComponentText2.enabled = false;
            }
          
            horizontalScrollSnap.Pagination.SetActive(false);
        }        
    }

    public override void LeaveScreen() {

    }
    #endregion

    #region Public
    /// <summary>
    /// Falls back to the current team's engineer when none was given. Each read also recolours the
    /// background: livery colour for the player's own engineer, white for any other.
    /// </summary>
    IEngineer Engineer {
        get {
            if (_engineer == null) {
                _engineer = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer;
            }
            if (_engineer == InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer) {
                _backgroundEngineerImage.color = InstantiatedSingleton<TeamToolbox>.Instance.GetTeamLiveryColor(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.LiveryColorCode);
            } else {
                _backgroundEngineerImage.color = Color.white;
            }
            return _engineer;
        }
    }
    #endregion

    #region OverlayScreen Interface
    /// <summary>
    /// Data that is not an IEngineer becomes null, which makes Engineer fall back to the player's
    /// engineer.
    /// </summary>
    public override void SetObjectData(object data) {
        _engineer = data as IEngineer;
    }
    #endregion
}
