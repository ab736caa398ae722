using UnityEngine;
using UnityEngine.UI;
using PrineFen.Garage;
using PrineFen.Garage.VO;
using IxvoZo;
using DG.Tweening;
using System;
using PrineFen.TeamMembers;
using DradeVio.Teams;
using DRAVINOR.Garage;

/// <summary>
/// Garage overlay for one car component. Which action section shows depends on the component's
/// status, and at max level no section and no skill bonus appears.
/// </summary>
public class GarageInfoComponentOverlay : MellaNo.OverlayScreen {

    [SerializeField]
    Image image;
    [SerializeField]
    Text componentName;
    [SerializeField]
    Text level;
    [SerializeField]
    Text levelBack;
    [SerializeField]
    Text title;
    [SerializeField]
    Text description;

    [SerializeField]
    GarageSkillBonus skill1;
    [SerializeField]
    GarageSkillBonus skill2;

    [SerializeField, Header("Upgrade Section"), Space]
    GameObject upgradeSection;
    [SerializeField]
    Text upgradeCost;

    int _componentCost;

    [Space, Header("Skip Section"), SerializeField]
    GameObject skipSection;
    [SerializeField]
    Text skipCost;
    [SerializeField]
    Text roundsLeft;

    [SerializeField, Header("Install Section"), Space]
    GameObject installSection;

    /// <summary>
    /// Assigning SelectedComponent redraws at once, so it must never be null: Refresh dereferences
    /// it immediately.
    /// </summary>
    IGarageComponent _selectedComponent;
    public IGarageComponent SelectedComponent {
        get {
            return _selectedComponent;
        }
        set {
            _selectedComponent = value;
            this.Refresh();
        }
    }

    void Awake() {
    }

    #region Public
    public void Refresh() {
        GarageToolbox toolbox = InstantiatedSingleton<GarageToolbox>.Instance;
        // Skill bonuses preview the next level, so at ComponentMaxLevel both are hidden instead of
        // filled.
        if (_selectedComponent.Level < toolbox.ComponentMaxLevel) {
            skill1.gameObject.SetActive(true);
            skill2.gameObject.SetActive(true);
            skill1.BonusVO = toolbox.GetSkillBonus(_selectedComponent, SkillNumber.First);
            skill2.BonusVO = toolbox.GetSkillBonus(_selectedComponent, SkillNumber.Second);
        } else {
            skill1.gameObject.SetActive(false);
            skill2.gameObject.SetActive(false);
        }
        
        ComponentInfoVO infoVO = toolbox.GetComponentInfo(_selectedComponent);

        image.sprite = infoVO.Image;
        componentName.text = infoVO.Name;

        // Below max level, level shows the next level and levelBack the current one. At max level
        // only level is written.
        if (SelectedComponent.Level < InstantiatedSingleton<GarageToolbox>.Instance.ComponentMaxLevel) {
            level.text = infoVO.NextLevel;
            levelBack.text = infoVO.Level;
        } else {
            level.text = infoVO.Level;
        }

        title.text = infoVO.Title;
        description.text = infoVO.Description;

        _componentCost = toolbox.GetComponentUpgradeCost(_selectedComponent.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
        upgradeCost.text = Formatters.KiloFormat(toolbox.GetComponentUpgradeCost(SelectedComponent.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team));

        // Red marks an unaffordable upgrade. Equal funds count as affordable, matching the strict
        // less-than check in UpgradeClick.
        if (_componentCost > InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency) {
            upgradeCost.color = Color.red;
        } else {
            upgradeCost.color = Color.white;
        }

        skipCost.text = Formatters.KiloFormat(toolbox.GetComponentSkipCost(SelectedComponent.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team));
        roundsLeft.text = infoVO.RoundsLeft;

        // At most one section is visible: Installed allows upgrading, InDevelopment allows paying
        // to skip, and Developed allows installing.
        upgradeSection.SetActive(SelectedComponent.Status == ComponentStatus.Installed && SelectedComponent.Level < toolbox.ComponentMaxLevel);
        skipSection.SetActive(SelectedComponent.Status == ComponentStatus.InDevelopment && SelectedComponent.Level < toolbox.ComponentMaxLevel);
        installSection.SetActive(SelectedComponent.Status == ComponentStatus.Developed && SelectedComponent.Level < toolbox.ComponentMaxLevel);
    }
    #endregion

    #region ScreenBase Interface
    public override void EnterScreen() {
        screenType = MellaNo.OverlayScreens.GarageInfoComponentOverlay;
    }
    public override void LeaveScreen() {

    }
    /// <summary>
    /// Data that is not an IGarageComponent becomes null here, and Refresh then throws.
    /// </summary>
    public override void SetObjectData(object data) {
        SelectedComponent = data as IGarageComponent;
    }
    #endregion

    #region Buttons
    public void UpgradeClick() {

        GarageToolbox toolbox = InstantiatedSingleton<GarageToolbox>.Instance;
        // The cost is read before UpgradeComponent runs, so the amount charged and logged is the
        // one the player was shown.
        int cost = toolbox.GetComponentUpgradeCost(SelectedComponent.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);

        // Upgrades spend the team's soft currency, while skipping spends the user's hard currency.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency < cost) {
            // For SC prompts the modal opens the shop itself and never calls the OK callback. The
            // empty cancel callback still matters, because the cancel button only shows when a
            // cancel handler exists.
            Singleton<MellaNo.ScreenManager>.Instance.OpenModal(
                MellaNo.ModalScreens.GenericMessageModal,
                new DRAVINOR.GenericModalMessage.GenericModalMessageVO(DRAVINOR.GenericModalMessage.GenericModalPrebuiltType.SC,null), 
                () => {
                    Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.Shop);
                },
                () => { });            
        } else {
            InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(cost * -1);
            InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.CarDevelopmentOut(cost));
            // Upgrade Component
            InstantiatedSingleton<TeamsController>.Instance.UpgradeComponent(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, SelectedComponent.Type);            
            // Recomputes level text, bonuses and costs for the upgraded level.
            Refresh();
        }
    }

    public void InstallClick() {
        // Installing has no cost check, and the overlay closes instead of refreshing.
        InstantiatedSingleton<TeamsController>.Instance.InstallComponent(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, SelectedComponent.Type);
        CloseOverlay();
    }

    public void SkipClick() {
        GarageToolbox toolbox = InstantiatedSingleton<GarageToolbox>.Instance;
        int cost = toolbox.GetComponentSkipCost(SelectedComponent.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);

        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency < cost) {
            Singleton<MellaNo.ScreenManager>.Instance.OpenModal(
                MellaNo.ModalScreens.GenericMessageModal,
                 new DRAVINOR.GenericModalMessage.GenericModalMessageVO(DRAVINOR.GenericModalMessage.GenericModalPrebuiltType.HC, null),
                () => {
                    Singleton<MellaNo.ScreenManager>.Instance.OpenOverlay(MellaNo.OverlayScreens.Shop);
                },
                () => { });
        } else {
            InstantiatedSingleton<UserState>.Instance.AddHardCurrency(cost * -1);            
            // Refresh afterwards redraws the sections from the component's new status.
            InstantiatedSingleton<TeamsController>.Instance.CompleteComponentDevelopmentTime(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team, SelectedComponent.Type);
            Refresh();
        }
    }
    #endregion

}
