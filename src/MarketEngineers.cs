/*
 * A navigation screen that lists the engineers of the market currently selected in
 * EngineersMarketController and handles buying them. EnterScreen picks up that market, rebuilds
 * the renderer list when a market is set, and may show the tutorial's startup tooltip. Each
 * EngineerMarketRenderer sends its info and buy clicks up to this screen by method name. A
 * purchase charges hard currency for a Master and soft currency for any other role, then signs and
 * removes the engineer from the market, makes it the team's engineer, saves both states and moves
 * to the Garage. If funds are short, a modal offers the shop instead.
 */
using System.Collections.Generic;
using DradeVio.TeamMembersMarket;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using MellaNo;
using DRAVINOR;
using DRAVINOR.MarketEngineers;
using IxvoZo;
using Persistance;
using UnityEngine;
using GenericModalMessage = DRAVINOR.GenericModalMessage;

public class MarketEngineers : NavigationScreen
{
    #region CLASSFIELDS
    /// <summary>
    /// PopulateList reads AvailableMembers from this, so Refresh needs it to be non-null.
    /// </summary>
    private IEngineersMarket _market;
    #endregion CLASSFIELDS

    [SerializeField] private GameObject rendererPrefab;
    [SerializeField] private GameObject renderersContainer;
    [SerializeField] private GameObject noResultPrefab;

    #region METHODS FOR/FROM SUPERCLASS/INTERFACES
    protected override void Awake()
    {
        base.Awake();
    }

    void HideCar()
    {
    }

    public override void EnterScreen()
    {
        screenType = GameScreens.MarketEngineers;

        base.EnterScreen();

        _market = InstantiatedSingleton<EngineersMarketController>.Instance.SelectedMarket;
        if (_market != null)
        {
            Refresh();
        }

        // Invoke finds HideCar by its name string and calls it one second later, so the string
        // must match the method name.
        Invoke("HideCar", 1);

        StartupMessage();
    }

    private void StartupMessage()
    {
        // While the tutorial is active, this expects the screen's tooltip list to contain an entry
        // flagged Startup, whose Id is used to open the popup.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
        {

            List<TooltipPopup> tooltips = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromScreen("MarketEngineers");
            TooltipPopup tp = tooltips.Find(x => x.Startup == true);

            InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tp.Id, null, null);

        }

        // The tutorial flag is cleared and saved on every entry, so the startup tooltip can appear
        // at most once before the flag is set again elsewhere.
        InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive = false;
        InstantiatedSingleton<UserState>.Instance.SaveAll();

    }

    public override void LeaveScreen(GameScreens newOne)
    {
        // base.LeaveScreen is skipped when the ScreenManager reports Garage as the previous
        // screen.
        if (Singleton<ScreenManager>.Instance._previousScreen != GameScreens.Garage)
        {
            base.LeaveScreen(newOne);
        }
    }

    public override void Refresh()
    {
        CleanupList();
        PopulateList();
    }

    public override void SetObjectData(object data)
    { }

    public override void Back()
    {
        base.Back();
    }
    #endregion METHODS FOR/FROM SUPERCLASS/INTERFACES

    #region CUSTOM CLASS METHODS

    void CleanupList()
    {
        Transform trans = renderersContainer.transform;
        foreach (Transform child in trans)
        {
            Destroy(child.gameObject);
        }
    }

    void PopulateList()
    {
        GameObject go;
        int population = 0;

        foreach (IEngineer eng in _market.AvailableMembers)
        {
            go = Instantiate(rendererPrefab);
            go.GetComponent<EngineerMarketRenderer>().Data = eng;
            go.name = "Engineer " + eng.GetFullName(false);
            // SetParent with false keeps the prefab's local position and scale, so no scale reset
            // is needed here.
            go.transform.SetParent(renderersContainer.transform, false);
            population++;
        }

        if (population == 0)
        {
            go = Instantiate(noResultPrefab);
            go.name = "No Result";
            go.transform.SetParent(renderersContainer.transform, false);
        }
    }

    public void EngineerRendererInfoClick(IEngineer engineer)
    {
        Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.GarageInfoEngineerOverlay, engineer);
    }

    public void EngineerRendererBuyClick(IEngineer engineer)
    {
        EngineersMarketController controller = InstantiatedSingleton<EngineersMarketController>.Instance;

        // A Master is paid for with the user's hard currency; every other role is paid for with
        // the team's soft currency.
        if (engineer.Role == EngineerRole.Master)
        {
            int cost = InstantiatedSingleton<TeamMembersMarketToolbox>.Instance.GetEngineerHardCurrencyCost(engineer);

            // The check uses >=, so an exact balance is enough: a cost of 50 against 50 succeeds
            // and leaves 0.
            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.HardCurrency >= cost)
            {
                // The order is: charge, countersign, remove from the market, set as the team
                // engineer, save both states, go back, then open the Garage. The saves come after
                // every change so the stored market and user states match.
                InstantiatedSingleton<UserState>.Instance.AddHardCurrency(-cost);

                controller.CountersignContract(controller.SelectedMarket, engineer, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
                controller.PickUpTeamMember(controller.SelectedMarket, engineer);

                InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer = engineer;

                InstantiatedSingleton<MarketState>.Instance.Save();
                InstantiatedSingleton<UserState>.Instance.Save();

                Back();

                Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Garage, false, null, true);
            }
            else
            {
                // The HC modal's confirm action opens the Shop overlay; its cancel action does
                // nothing.
                Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal,
                                                            new GenericModalMessage.GenericModalMessageVO(GenericModalMessage.GenericModalPrebuiltType.HC, null),
                                                            () =>
                                                            {
                                                                Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Shop);
                                                            },
                                                            () =>
                                                            {
                                                                //do nothing
                                                            });
            }
        }
        else
        {
            // Same sequence as the Master branch, but it is checked against and charged to soft
            // currency.
            int cost = InstantiatedSingleton<TeamMembersMarketToolbox>.Instance.GetEngineerSoftCurrencyCost(engineer);

            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency >= cost)
            {
                InstantiatedSingleton<UserState>.Instance.AddSoftCurrency(-cost);
                
                controller.CountersignContract(controller.SelectedMarket, engineer, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
                controller.PickUpTeamMember(controller.SelectedMarket, engineer);

                InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer = engineer;

                InstantiatedSingleton<MarketState>.Instance.Save();
                InstantiatedSingleton<UserState>.Instance.Save();

                Back();

                Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Garage, false, null, true);
            }
            else
            {
                // The SC modal variant, with the same shop-or-dismiss choices.
                Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, 
                                                           new GenericModalMessage.GenericModalMessageVO(GenericModalMessage.GenericModalPrebuiltType.SC, null),
                                                            () =>
                                                            {
                                                                Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Shop);
                                                            },
                                                            () =>
                                                            {
                                                                //do nothing
                                                            });
            }
        }
    }
    #endregion CUSTOM CLASS METHODS
}
