/*
 * Builds the championship list for the player's current tier as rows of buttons, closing a row
 * after each essential championship. It then scrolls to and animates the last won championship,
 * and adds a next-tier panel for tiers below 5. Showing a button in the info overlay stores it in
 * selected, and OnClickChampionBtn loads a scene while _LoadChampAsync resets the championship,
 * ranks the player's team and generated opponents, rebuilds the drivers market and starts the
 * season. BuyNextTier charges the upgrade cost, and unlockNextTier moves the team to the next
 * tier, picks its first championship and rebuilds the screen through Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using PrineFen.Teams;
using DRAVINOR.GenericModalMessage;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DradeVio.Teams;

public class ChampionshipSelection : NavigationScreen
{
	public Image titChampionLogo;

	public GameObject ChampionshipRow;
	public GameObject rowSeperator;

	public Transform _content;
	public ChampionButton btnPrefab;

	public VerticalLayoutGroup grid;

	public GameObject NextTierPanel;

	public GameObject prefabNextCar;
	private GameObject sCamera;

	public GameObject overlay;

	public Text champSelName;
	public Text champSelRaces;
	public Text champSelTeams;
	public Text champSelPrize;

	/// <summary>
	/// Set by PopulateOverlay; _LoadChampAsync reads its champInfo, so a button must have been
	/// shown in the overlay before OnClickChampionBtn runs.
	/// </summary>
	private ChampionButton selected;

	private CanvasGroup _cg;

	[SerializeField] private Animator _infoAnim;

	[SerializeField] private RectTransform _viewport;

	[SerializeField] private ScrollRect _scrollView;

	[SerializeField] private RectTransform _header;

	/// <summary>
	/// Assigned in Awake only after PopulateGrid has run, so it does not yet point at this screen
	/// during the first grid build.
	/// </summary>
	public static ChampionshipSelection Instance;

	/// <summary>
	/// Overrides the base Start with an empty body, so nothing runs at Start on this screen.
	/// </summary>
	protected override void Start()
	{

	}

	protected override void Awake()
	{
		base.Awake();
		PopulateGrid();
		Instance = this;
		if (UserState.Instance.CurrentUser.FirstLaunch && UserState.Instance.CurrentUser.TutorialActive)
		{
			StartupMessage();
		}

	}

	private void StartupMessage()
	{
		// Takes the tip flagged as Startup for this screen and anchors its popup to the scene
		// object named "TT" plus the tip's Id.
		var startupTips = TooltipController.Instance.GetTTPPFromScreen("ChampionshipSelection");
		var startupTip = startupTips.Find(x => x.Startup == true);
		TooltipController.Instance.CreatePopup(startupTip.Id, GameObject.Find("TT" + startupTip.Id));
	}

	public override void EnterScreen()
	{
		screenType = GameScreens.ChampionshipSelection;
		base.EnterScreen();
	}

	public void PopulateGrid()
	{
		var tier = ChampionshipController.Instance.tier;
		var maxTier = 5;
		titChampionLogo.sprite = Resources.Load<Sprite>("Sprites/Tiers/Tier" + tier);
		var counter = 0;
		var rowNum = 0;
		var targetChamp = 0;

		var row = Instantiate(ChampionshipRow);
		row.name = "ChampionshipRow_" + rowNum;
		row.transform.SetParent(_content, false);

		var champs = GetChampFromTier(tier);

		// endOfEssential is the list index of the player's last essential championship, or -1 if
		// it is not in this tier. endOfUnlocked extends it to the next essential one, or stays
		// equal to it if none follows. Example: essential flags [no, yes, no, yes, no] with the
		// last essential at index 1 leave a remainder of three items whose first essential sits at
		// 1, so endOfUnlocked = 1 + 1 + 1 = 3 and only index 4 gets the extra flag below.
		var endOfEssential = champs.FindIndex(a => a.id == UserState.Instance.CurrentUser.LastEssentialChamp);
		var itemsComingNotUnlocked = champs.GetRange(endOfEssential+1,(champs.Count - (endOfEssential+1)));
		var endOfUnlocked = endOfEssential + 1 + itemsComingNotUnlocked.FindIndex(b => b.essential == true);
		
		ChampionButton champToAnimate = null;
		
		foreach (var ci in champs)
		{
			var champ = Instantiate(btnPrefab);
			champ.gameObject.SetActive(true);
			champ.transform.SetParent(row.transform, false);
			champ.name = "ChampionshipItem_" + ci.id;
			
			champ.GetComponent<IPScrollViewOptimizeItemUI>().Viewport = _viewport;

			// targetChamp is the number of rows closed so far plus 4; it is later counted back
			// from the end of the content's children to place the scroll.
			if (ci.id == ChampionshipController.Instance.LastChampionshipIdWin)
			{
				champToAnimate = champ;
				targetChamp = rowNum + 4;
			}
			
			// Indices up to endOfUnlocked get the same call, and later ones pass true as the extra
			// argument. A won championship is shown as won unless it is the one just won, which
			// instead gets AnimateWon after the scroll.
			if (counter <= endOfEssential)
			{
				champ.SetBtnInfo(ci.essential, (UserState.Instance.CurrentUser.HasWinChampionship(ci.id) && ci.id != ChampionshipController.Instance.LastChampionshipIdWin), ci.name);
				
			}
			else if (counter <= endOfUnlocked)
			{
				champ.SetBtnInfo(ci.essential, (UserState.Instance.CurrentUser.HasWinChampionship(ci.id) && ci.id != ChampionshipController.Instance.LastChampionshipIdWin), ci.name);
			}
			else
			{
				champ.SetBtnInfo(ci.essential, (UserState.Instance.CurrentUser.HasWinChampionship(ci.id) && ci.id != ChampionshipController.Instance.LastChampionshipIdWin), ci.name, true);
			}
			champ.champInfo = ci;
			counter++;

			// An essential championship closes the current row: a separator and a fresh row are
			// appended to _content. Each row therefore ends with an essential item, and the last
			// row may be empty.
			if (ci.essential)
			{
				rowNum++;
				var seperator = Instantiate(rowSeperator);
				seperator.transform.SetParent(_content, false);
				row = Instantiate(ChampionshipRow);
				row.name = "ChampionshipRow_" + rowNum;
				row.transform.SetParent(_content, false);
			}
		}

		if (champToAnimate != null)
		{
			// Fraction of the content's children counted from the end; with 10 children and
			// targetChamp 6 the target is (10 - 6) / 10 = 0.4.
			float toPos = (((float) _scrollView.content.transform.childCount - targetChamp)) / (float)_scrollView.content.transform.childCount;
			
			// Cancels any running scroll so only this one moves the view and then calls
			// AnimateWon.
			StopAllCoroutines();
			StartCoroutine(_MoveScroll(toPos, () => { champToAnimate.AnimateWon(); }));
		}

		ChampionshipController.Instance.ResetCurrentChampionshipWin();
		
		if (tier < maxTier)
		{
			LoadNextTierButton(tier);
		}
	}

	private void LoadNextTierButton(int tierUser)
	{
		var nextTier = tierUser + 1;
		var maxTier = 5;
		if (nextTier > maxTier)
		{
			nextTier = maxTier;
		}

		// The next-car object is created once and reused across rebuilds; only its car is updated
		// each time.
		if (sCamera == null)
		{
			sCamera = Instantiate(prefabNextCar);
		}

		sCamera.GetComponentInChildren<Car3DUIFixed>().SetCar(nextTier);
		var nTP = Instantiate(NextTierPanel);
		nTP.transform.SetParent(_content, false);

		nTP.GetComponent<NextTierPanelUI>().Init((ChampionshipLevel) nextTier, BuyNextTier);

		var totalCHamps = GetChampFromTier(tierUser).Count;
		// Builds the id of this tier's last championship; for example, tier 2 with 12
		// championships gives "t02_c12". The panel is shown active only when the player's last
		// essential championship equals it.
		var ccompare = String.Format("t{0}_c{1}", tierUser.ToString("00"), totalCHamps.ToString("00"));
		
		if (UserState.Instance.CurrentUser.LastEssentialChamp != ccompare)
		{
			nTP.GetComponent<NextTierPanelUI>().ShowDisabled();
		}
		else
		{
			// Stopping coroutines here cancels any scroll started in PopulateGrid, so the view
			// goes to the bottom (0) instead. The header then slides back to y 0 once the panel
			// shows active.
			StopAllCoroutines();
			StartCoroutine(_MoveScroll(0f, () =>
			{
				nTP.GetComponent<NextTierPanelUI>().ShowActive(() => { _header.DOAnchorPos(new Vector3(_header.anchoredPosition.x, 0f), .7f); });
			}));
		
		}

	}

	public void BuyNextTier()
	{
		var tier = ChampionshipController.Instance.tier;
		var nextTier = tier + 1;
		var maxTier = 5;
		if (nextTier > maxTier)
		{
			nextTier = maxTier;
		}

		// The cost is that of the tier being bought, clamped to 5 as in the other tier helpers.
		var cost = TiersDataConfigurator.Instance.GetTierCostUpgrade((ChampionshipLevel) nextTier);
		var currency = "SC";
		if (currency == "HC")
		{
			if (UserState.Instance.CurrentUser.HardCurrency >= cost)
			{
				UserState.Instance.AddHardCurrency(-1 * cost);
				_header.DOAnchorPos(new Vector3(_header.anchoredPosition.x, _header.rect.height), .7f);
				unlockNextTier();
			}
			else
			{
				ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal,
					new GenericModalMessageVO(GenericModalPrebuiltType.HC), () =>
					{
						ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
					}, () =>
					{
					
					});
			}
		}
		else
		{
			// Paying deducts soft currency, records it as an outgoing cash movement, slides the
			// header up by its own height and unlocks the tier. Without enough currency a modal
			// appears whose confirm opens the shop and whose cancel does nothing.
			if (UserState.Instance.CurrentUser.Team.SoftCurrency >= cost)
			{
				UserState.Instance.AddSoftCurrency(-1 * cost);
				DradeVio.Finance.FinanceController.Instance.AddCashMovement(CashMovementAction.OtherOut(cost));
				_header.DOAnchorPos(new Vector3(_header.anchoredPosition.x, _header.rect.height), .7f);
				unlockNextTier();
			}
			else
			{
				ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal,
					new GenericModalMessageVO(GenericModalPrebuiltType.SC), () =>
					{
						ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
					}, () =>
					{
					
					});
			}
		}

	}

	private void unlockNextTier()
	{
		var tier = ChampionshipController.Instance.tier;
		var nextTier = tier + 1;
		var maxTier = 5;
		if (nextTier > maxTier)
		{
			nextTier = maxTier;
		}

		// Maps the clamped tier number to the enum; any value outside 1 to 5 keeps Tier1.
		var t1 = ChampionshipLevel.Tier1;

		switch (nextTier)
		{
			case 1:
				t1 = ChampionshipLevel.Tier1;
				break;
			case 2:
				t1 = ChampionshipLevel.Tier2;
				break;
			case 3:
				t1 = ChampionshipLevel.Tier3;
				break;
			case 4:
				t1 = ChampionshipLevel.Tier4;
				break;
			case 5:
				t1 = ChampionshipLevel.Tier5;
				break;
		}

		// First() throws on a tier with no championships, so the data must hold at least one for
		// every tier reached.
		var champsTier = GetChampFromTier(nextTier);
		// Team tier and ChampionshipId are set before _MakeMarket, which generates the market for
		// Team.Tier and stores ChampionshipId as its MarketId.
		UserState.Instance.CurrentUser.Team.Tier = t1;
		ChampionshipController.Instance.ResetChampionship();
		SponsorController.Instance.ResetSponsorNewSeason();
		ChampionshipController.Instance.championShipID = champsTier.First().id;
		UserState.Instance.CurrentUser.setCurrChamp(champsTier.First().id);
		UserState.Instance.CurrentUser.Team.ChampionshipId = ChampionshipController.Instance.championShipID;
		GarageToolbox.Instance.ResetComponentsLevel(UserState.Instance.CurrentUser.Team);
		// Refresh clears the list and schedules PopulateGrid two frames later.
		Refresh();
		// The player's team enters the rank at position 1 with 0 points.
		ChampionshipController.Instance.AddNewTeamToRank(new TeamRank(UserState.Instance.CurrentUser.Team, 1, 0));

		_MakeMarket();

		// State is saved before the new-car overlay opens with the tier number.
		AppController.Instance.SaveStates();
		ScreenManager.Instance.OpenOverlay(OverlayScreens.ChampionshipNewCarOverlay,nextTier);
	}

	/// <summary>
	/// Linear filter over all championship rows that keeps data order; a tier with no rows gives an
	/// empty list.
	/// </summary>
	public List<ChampInfo> GetChampFromTier(int tier)
	{
		var champsTier = new List<ChampInfo>();
		foreach (var ci in ChampsData.Instance.champInfoRows)
		{
			if (ci.tier == tier)
			{
				champsTier.Add(ci);
			}
		}

		return champsTier;
	}

	public void PopulateOverlay(ChampionButton data)
	{
		overlay.gameObject.SetActive(true);
		champSelName.text = data.champInfo.name;
		champSelRaces.text = data.champInfo.numRaces.ToString();
		champSelTeams.text = data.champInfo.numTeams.ToString();
		champSelPrize.text = Formatters.KiloFormat(data.champInfo.reward);
		selected = data;
		_infoAnim.SetTrigger("Enter");
	}

	public void CloseOverlayInfo()
	{
		_infoAnim.SetTrigger("Exit");
	}

	public override void LeaveScreen(GameScreens newOne)
	{
		base.LeaveScreen(newOne);
	}

	public override void Refresh()
	{
		// Keeps the first three children of _content and destroys the rest. Destroy only takes
		// effect after the current frame, so waiting two frames lets the old items disappear
		// before the grid is rebuilt.
		for (var i = 3; i < _content.transform.childCount; i++)
		{
			Destroy(_content.GetChild(i).gameObject);
		}

		Utils.CallWaitFrameCoroutine(() =>
		{
			PopulateGrid();
		}, 2);

		Car3DUI.Instance.SetCar(ChampionshipController.Instance.tier);
	}

	public void OnClickChampionBtn()
	{
		if (UserState.Instance.CurrentUser.TutorialActive && UserState.Instance.CurrentUser.FirstLaunch)
		{
			// During the first-launch tutorial the championship loads into the Qualify scene,
			// otherwise into the Dashboard. Both paths run the setup coroutine, a save and the
			// sprite cache load.
			LoadingScreenManager.LoadScene(SceneIndexMap.Qualify, new[] {_LoadChampAsync(), AppController.Instance.SaveStateAsync(), AppController.Instance.LoadNeededSpritesToCache()});
		}
		else
		{
			LoadingScreenManager.LoadScene(SceneIndexMap.Dashboard, new[] {_LoadChampAsync(), AppController.Instance.SaveStateAsync(), AppController.Instance.LoadNeededSpritesToCache()});
		}
		
	}

	/// <summary>
	/// Yields a frame between groups of steps. The championship and sponsors are reset before the
	/// new id is set, the player's team enters the rank before the opponents, and the market exists
	/// before the season-start calls on markets and teams.
	/// </summary>
	private IEnumerator _LoadChampAsync()
	{
		//Configurando todos os controladores
		yield return new WaitForEndOfFrame();
		ChampionshipController.Instance.ResetChampionship();
		yield return new WaitForEndOfFrame();
		SponsorController.Instance.ResetSponsorNewSeason();
		yield return new WaitForEndOfFrame();
		ChampionshipController.Instance.championShipID = selected.champInfo.id;
		UserState.Instance.CurrentUser.setCurrChamp(selected.champInfo.id);
		UserState.Instance.CurrentUser.Team.ChampionshipId = ChampionshipController.Instance.championShipID;
		ChampionshipController.Instance.AddNewTeamToRank(new TeamRank(UserState.Instance.CurrentUser.Team, 1, 0));
		_MakeOpponentsTeams();

		yield return new WaitForEndOfFrame();
		_MakeMarket();

		yield return new WaitForEndOfFrame();
		// SeasonStarting is called on engineers, drivers and teams before any SeasonStarts call.
		DradeVio.TeamMembersMarket.EngineersMarketController.Instance.SeasonStarting(DradeVio.TeamMembersMarket.EngineersMarketController.Instance.SelectedMarket);
		DradeVio.TeamMembersMarket.DriversMarketController.Instance.SeasonStarting(DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket);
		DradeVio.Teams.TeamsController.Instance.SeasonStarting(UserState.Instance.CurrentUser.Team);

		DradeVio.TeamMembersMarket.EngineersMarketController.Instance.SeasonStarts(DradeVio.TeamMembersMarket.EngineersMarketController.Instance.SelectedMarket);
		DradeVio.TeamMembersMarket.DriversMarketController.Instance.SeasonStarts(DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket);
		DradeVio.Teams.TeamsController.Instance.SeasonStarts(UserState.Instance.CurrentUser.Team);

		if (UserState.Instance.CurrentUser.TutorialActive && UserState.Instance.CurrentUser.FirstLaunch)
		{
			// Tutorial runs jump to four turns past the preseason and preset the next track and
			// its laps.
			TurnController.Instance.SkipToTurn(ChampionshipController.Instance.numTurnsPreseason + 4);
			RaceManagerialManager.Set( ChampionshipController.Instance.NextTrack,ChampionshipController.Instance.NextTrackLaps);
		}
	}

	private void _MakeMarket()
	{
		//Market
		var oldDrivers = new List<IDriver>();
		// Drivers in evaluation or under contract are kept from the old market and added to the
		// newly generated one; with no previous market the list stays empty.
		if (DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket != null)
		{
			oldDrivers = DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket.AvailableMembers.FindAll(d => d.ContractStatus == ContractStatus.InEvaluation || d.ContractStatus == ContractStatus.SignedContract);
		}

		DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket = TeamMembersMarketToolbox.Instance.GenerateDriversMarket(UserState.Instance.CurrentUser.Team.Tier);
		if (oldDrivers.Count > 0)
		{
			DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket.AddDrivers(oldDrivers);
		}

		MarketState.Instance.DriversMarket = DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket;
		MarketState.Instance.MarketId = UserState.Instance.CurrentUser.Team.ChampionshipId;
		DradeVio.TeamMembersMarket.DriversMarketController.Instance.AddTurnableElement(DradeVio.TeamMembersMarket.DriversMarketController.Instance.SelectedMarket);
	}

	private void _MakeOpponentsTeams()
	{
		// Asks for numTeams - 1 opponents, and the player's team fills the remaining slot.
		// Opponent ranks start at 2 because the player holds 1.
		var teams = TeamToolbox.Instance.GenerateChampionshipTeams(UserState.Instance.CurrentUser.Team.Tier, ChampionshipController.Instance.numTeams - 1, UserState.Instance.CurrentUser.Team, ChampionshipController.Instance.IsEssential);

		var p = 2;
		foreach (var t in teams)
		{
			ChampionshipController.Instance.AddNewTeamToRank(new TeamRank(t, p, 0));
			p++;
		}
	}

	/// <summary>
	/// Only hides the select marker on buttons whose id differs; the matching button's marker is
	/// left as it is.
	/// </summary>
	public void CheckIfSelected(string id)
	{
		foreach (ChampionButton btn in gameObject.GetComponentsInChildren<ChampionButton>())
		{
			if (btn.champInfo.id != id)
				btn.ButtonSelect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Waits one second, then eases verticalNormalizedPosition (1 top, 0 bottom) from its current
	/// value to the target with SmoothStep over about 0.7 seconds, one step per frame. It runs
	/// onComplete afterwards if one was given.
	/// </summary>
	private IEnumerator _MoveScroll(float toNormalized, Action onComplete)
	{
		yield return new WaitForSeconds(1f);
		var start = _scrollView.verticalNormalizedPosition;
		var t = 0f;
		while (t <= 1f)
		{
			_scrollView.verticalNormalizedPosition = Mathf.SmoothStep(start, toNormalized, t);
			t += Time.deltaTime / .7f;
			yield return new WaitForEndOfFrame();
		}
		if (onComplete != null)
		{
			onComplete();
		}
		
		yield return null;
	}
}
