/*
 * Lists the selected market's drivers as renderer rows, with evaluating and bookmarked filters and
 * two counters. Awake subscribes to the market's added and removed events, and those events
 * refresh the list once EnterScreen or SetMarket has set a market. Refresh first removes
 * contractable drivers at the rejection limit, then rebuilds the rows in a coroutine that reuses
 * existing rows, waits a frame for each visible row and locks the toggles until it finishes.
 * Selecting a row stores the driver and the market in DriversMarketController and opens
 * InfoDriver.
 */
using DradeVio.Teams;
using DradeVio.TeamMembersMarket;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using MellaNo;
using DRAVINOR.Market;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Market : NavigationScreen
{
    private IDriversMarket _market;
    private bool _alreadyLoaded;

    [SerializeField]
    private GameObject rendererPrefab;
    [SerializeField]
    private GameObject noResultPrefab;

    [SerializeField]
    private GameObject renderersContainer;
    [SerializeField]
    private Text evaluatingDrivers;
    [SerializeField]
    private Text bookmarkedDrivers;
    
    [SerializeField]
    private Toggle evaluatingToggle;
    [SerializeField]
    private Toggle bookmarkedToggle;

    [SerializeField]
    private RectTransform viewport;

    /// <summary>
    /// Blocks RefreshList until the list rebuild it started has finished.
    /// </summary>
    private bool _animationIn=false;
    /// <summary>
    /// Stops a second rebuild coroutine. A Refresh during a rebuild still updates the counters.
    /// </summary>
    private bool _isPopulating = false;
    private GameObject _noResult;
    /// <summary>
    /// Remembers the market subscribed in Awake, so OnDestroy unsubscribes from that market even if
    /// SelectedMarket has changed.
    /// </summary>
    private IDriversMarket _subscribedMarket;

    /// <summary>
    /// Rows in the same order as AvailableMembers, reused by index on each rebuild.
    /// </summary>
    private List<DriverMarketRenderer> _dList = new List<DriverMarketRenderer>();

    protected override void Awake()
    {
        base.Awake();
        _dList = new List<DriverMarketRenderer>();
        _subscribedMarket = DriversMarketController.Instance.SelectedMarket;
        // Removing the handler before adding it keeps exactly one subscription if Awake subscribes
        // again.
        DriversMarketController.Instance.SelectedMarket.OnDriversAdded -= DriversMarketController_Instance_SelectedMarket_OnDriversAdded;
        DriversMarketController.Instance.SelectedMarket.OnDriversAdded += DriversMarketController_Instance_SelectedMarket_OnDriversAdded;
        DriversMarketController.Instance.SelectedMarket.OnDriversRemoved -= DriversMarketController_Instance_SelectedMarket_OnDriversRemoved;
        DriversMarketController.Instance.SelectedMarket.OnDriversRemoved += DriversMarketController_Instance_SelectedMarket_OnDriversRemoved;
    }

    private void DriversMarketController_Instance_SelectedMarket_OnDriversRemoved(IList<IDriver> obj)
    {
        // _market stays null until the screen is entered or given a market, so earlier events are
        // ignored.
        if (_market != null)
            Refresh();
    }

    private void DriversMarketController_Instance_SelectedMarket_OnDriversAdded(IList<IDriver> obj)
    {
        if (_market != null)
            Refresh();
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void EnterScreen()
    {
        screenType = GameScreens.Market;
        base.EnterScreen();
        _market = DriversMarketController.Instance.SelectedMarket;
        if(_market!=null)
            Refresh();
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        base.LeaveScreen(newOne);
    }

    public override void Refresh()
    {
        // Rejected drivers are removed before the rebuild, so they get no row. The counters are
        // read while the rebuild coroutine may still be running.
        RemoveRejections();
        PopulateList();
        int bookmarked = DriversMarketController.Instance.GetBookmarkedDrivers(_market);
        int evaluating = DriversMarketController.Instance.GetEvaluatingDrivers(_market);
        // A counter's parent object is hidden when its count is zero.
        if (bookmarked > 0)
        {
            bookmarkedDrivers.transform.parent.gameObject.SetActive(true);
            bookmarkedDrivers.text = bookmarked.ToString();
        }
        else
        {
            bookmarkedDrivers.transform.parent.gameObject.SetActive(false);
        }
        if (evaluating > 0)
        {
            evaluatingDrivers.transform.parent.gameObject.SetActive(true);
            evaluatingDrivers.text = evaluating.ToString();
        }
        else
        {
            evaluatingDrivers.transform.parent.gameObject.SetActive(false);
        }
    }

    public void RefreshList()
    {
        if (_animationIn) return;
        _animationIn = true;
        _alreadyLoaded = false;
        Refresh();
    }

    public void SetMarket(IDriversMarket market)
    {
        _market = market;
        Refresh();
    }

    private void CleanupList()
    {
        // Destroys every child of the container, the no-result placeholder included, and starts an
        // empty row list.
        foreach (Transform child in renderersContainer.transform)
        {
            Destroy(child.gameObject);
        }
        _dList = new List<DriverMarketRenderer>();
    }

    private void RemoveRejections()
    {
        // Drivers are collected first and picked up in a second loop, so AvailableMembers is not
        // being enumerated during PickUpTeamMember. For example, with a limit of 3, a Contractable
        // driver with 3 rejections is removed and one in evaluation is kept.
        List<IDriver> ldel = new List<IDriver>();
        foreach(IDriver d in _market.AvailableMembers)
        {
            if(d.NumRejectedContracts >= TeamMemberToolbox.Instance.MaxDriverRejectedContracts && d.ContractStatus == ContractStatus.Contractable)
            {
                ldel.Add(d);
            }
        }
        foreach(IDriver d in ldel)
        {
            DriversMarketController.Instance.PickUpTeamMember(_market,d);
        }
    }

    private void PopulateList()
    {
        if (_isPopulating) return;
        _isPopulating = true;
        StartCoroutine(_PopulateListAsync());
    }

    IEnumerator _PopulateListAsync()
    {
        // The toggles stay locked during the rebuild, so the filter cannot change partway through.
        evaluatingToggle.interactable = false;
        bookmarkedToggle.interactable = false;
        int count = 0;
        // Surplus rows are trimmed from the front. With 10 rows and 7 drivers, the first 3 are
        // destroyed and the other 7 are reused. The rows are destroyed through _dList before
        // they are removed from it.
        if (_market.AvailableMembers.Count < _dList.Count)
        {
            int nDel = _dList.Count - _market.AvailableMembers.Count;
            for (int i = 0; i < nDel; i++)
            {
                Destroy(_dList[i].gameObject);
            }
            _dList.RemoveRange(0, nDel);
        }
        for (int i = 0; i < _market.AvailableMembers.Count; i++)
        {
            IDriver d = _market.AvailableMembers[i];
            if (i < _dList.Count)//update current renderer;
            {
                _dList[i].ViewPort = viewport;
                _dList[i].Data = d;
                _dList[i].name = "Driver " + d.GetFullName();
                // With the evaluating toggle on, only drivers in evaluation or with a signed
                // contract are shown. With the bookmarked toggle on, only bookmarked drivers are
                // shown. With both on, a driver must meet both conditions.
                if ( (evaluatingToggle.isOn && (d.ContractStatus != ContractStatus.InEvaluation && d.ContractStatus != ContractStatus.SignedContract))
                    || (bookmarkedToggle.isOn && !d.Bookmarked))
                {
                    _dList[i].gameObject.SetActive(false);
                }
                else
                {
                    _dList[i].gameObject.SetActive(true);
                    count++;
                    // Each visible row waits one frame, so 20 visible rows take about 20 frames.
                    // Hidden rows neither wait nor count.
                    yield return new WaitForEndOfFrame();
                }
            }
            else//add new renderer;
            {
                // Missing rows are created from the prefab and appended, keeping _dList aligned
                // with the driver index.
                GameObject go = Instantiate(rendererPrefab);
                go.transform.SetParent(renderersContainer.transform, false);
                DriverMarketRenderer dd = go.GetComponent<DriverMarketRenderer>();
                dd.ViewPort = viewport;
                dd.Data = d;
                dd.name = "Driver " + d.GetFullName();
                _dList.Add(dd);
                if ((evaluatingToggle.isOn && (d.ContractStatus != ContractStatus.InEvaluation && d.ContractStatus != ContractStatus.SignedContract)) || (bookmarkedToggle.isOn && !d.Bookmarked))
                {
                    dd.gameObject.SetActive(false);
                }
                else
                {
                    dd.gameObject.SetActive(true);
                    count++;
                    yield return new WaitForEndOfFrame();
                }
                 
            }
        }
        if(count == 0)
        {
            // The placeholder is created once and then reused, shown only when no row is visible.
            if (_noResult == null)
            {
                _noResult = Instantiate(noResultPrefab);
                _noResult.name = "No Result";
                _noResult.transform.SetParent(renderersContainer.transform, false);
            }
            _noResult.SetActive(true);
        }
        else if(_noResult != null)
        {
            _noResult.SetActive(false);
        }
        // Clearing the flags and unlocking the toggles only after the loop lets the next refresh
        // or filter change start.
        _animationIn = false;
        _isPopulating = false;
        bookmarkedToggle.interactable = true;
        evaluatingToggle.interactable = true;
    }

    /// <summary>
    /// Passes through to the controller, which is where InfoDriver reads the driver when it opens
    /// from the market.
    /// </summary>
    public IDriver SelectedDriver
    {
        get
        {
            return IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SelectedDriver;
        }
        set
        {
            IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SelectedDriver=value;
        }
    }

    public void DriverSelect(IDriver data)
    {
        SelectedDriver = data;
        // The market is stored as well, because the offer and contract actions on the InfoDriver
        // screen use the controller's SelectedMarket.
        IxvoZo.InstantiatedSingleton<DriversMarketController>.Instance.SelectedMarket = _market;
        IxvoZo.Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.InfoDriver, true, null, true);
    }

    private void OnDestroy()
    {
        // Unsubscribes only while the controller still exists.
        if (DriversMarketController.IsInstanced())
        {
            _subscribedMarket.OnDriversAdded -= DriversMarketController_Instance_SelectedMarket_OnDriversAdded;
            _subscribedMarket.OnDriversRemoved -= DriversMarketController_Instance_SelectedMarket_OnDriversRemoved;
        }
    }

}
