/*
 * Shared base for the qualifying and race driver panels. Awake finds child UI by path, takes the
 * nearest ControlPanelQualify above it, and subscribes to the manager's car-switch event and the
 * static sector and start-line events that subclasses handle; OnDestroy removes these. Start calls
 * Init, which binds the panel to the player car picked by playerRef, fills the name, photo and
 * gap, and derives the livery and border colours. _isActive chooses the active or inactive look in
 * _Refresh and is recomputed on every car switch. Update refreshes time, position and tyre wear,
 * and LateUpdate restyles the tyre bar when the compound changes.
 */
using UnityEngine;
using PrineFen.TeamMembers;

using UnityEngine.UI;

using MellaNo;
using IxvoZo;
using PrineFen.Teams;
using PrineFen.Garage;

public abstract class DriverSessionView : FinderBaseClass {

	public DriverPlayerSelection playerRef;

	[SerializeField]
	protected Image _tyresBG;
	[SerializeField]
	protected Image _tyresFG;
	[SerializeField]
	protected Image _tyresFFG;

	[HideInInspector]
	public Color liveryColor;
	[HideInInspector]
	public Color borderActiveColor;

	protected DriverPhotoUI _driverImage;
	protected Text _driverName;
	protected Text _time;
	protected Text _gap;
	protected Text _pos;
	protected Image _dNameBg;
	protected Image _dImageBg;
	protected Image _dImageBorder;

	/// <summary>
	/// Bullet colours are read by subclasses when marking sector results.
	/// </summary>
	public Color bulletFailColor;
	public Color bulletImproveColor;
	public Color bulletBestColor;
	public Color unactiveColor;
	public Sprite activeBG;
	public Sprite unactiveBG;

	protected bool _isActive;

	protected ControlPanelQualify _controlPanel;

	protected ManagerialCar _playerCar;

	CompoundType _lastTComp;

	abstract protected void ManagerialCar_OnCarPassingSector(ManagerialCar car, int sector);

	abstract protected void ManagerialCar_OnCarPassingStart(ManagerialCar car);

	public void Init() {
		_playerCar = RaceManagerialManager.Instance.GetPlayerCar(playerRef);

		_driverName.text = _playerCar.Driver.GetFullName(true);
		_gap.text = "+0.000";
		liveryColor = AppConfiguration.instance.GetLiveryColorByCode(UserState.Instance.CurrentUser.Team.LiveryColorCode);
        // The border is the livery colour made relatively brighter and more saturated, e.g.
        // brightness 0.5 becomes 0.65 and saturation 0.6 becomes 0.66.
        HSBColor h = HSBColor.FromColor(liveryColor);
        h.b += (h.b * 0.3f);
        h.s += (h.s * 0.1f);
        borderActiveColor = HSBColor.ToColor(h);
            
		_driverImage.SetPhoto(_playerCar.Driver.Photo);

		_Refresh();
	}

	public void SetActive(bool active) {
		_isActive = active;
	}

	public virtual void OnClick() {
		// Clicking the panel of the driver already selected does nothing; clicking the other one
		// asks the manager to switch cars.
		if (RaceManagerialManager.Instance.CurrentDriverSelection != playerRef) {
			RaceManagerialManager.Instance.SwitchPlayerCar();
		}
	}

	protected virtual void Awake() {
		// These child paths must exist under the panel, or GetComponent is called on a missing
		// object.
		_driverName = getGO("DriverName/Text").GetComponent<Text>();
		_time = getGO("TimePanel/Time/Text").GetComponent<Text>();
		_gap = getGO("TimePanel/Diff/Text").GetComponent<Text>();
		_pos = getGO("DriverName/Pos/Text").GetComponent<Text>();
		_driverImage = getGO("DriverImage/BorderEx/BgEx/DriverPhoto").GetComponent<DriverPhotoUI>();
		_dNameBg = getGO("DriverName/Bg").GetComponent<Image>();
		_dImageBg = getGO("DriverImage/BorderEx/BgEx").GetComponent<Image>();
		_dImageBorder = getGO("DriverImage/BorderEx").GetComponent<Image>();

		_controlPanel = GetComponentInParent<ControlPanelQualify>();

		// Remove-then-add keeps each handler attached once even if Awake runs again.
		RaceManagerialManager.Instance.OnSwitchCar -= RaceManagerialManager_Instance_OnSwitchCar;
		RaceManagerialManager.Instance.OnSwitchCar += RaceManagerialManager_Instance_OnSwitchCar;
		ManagerialCar.OnCarPassingSector -= ManagerialCar_OnCarPassingSector;
		ManagerialCar.OnCarPassingSector += ManagerialCar_OnCarPassingSector;
		ManagerialCar.OnCarPassingStart -= ManagerialCar_OnCarPassingStart;
		ManagerialCar.OnCarPassingStart += ManagerialCar_OnCarPassingStart;
	}

	protected virtual void Start() {
		Init();
	}

	protected virtual void Update() {
		_time.text = _playerCar.TimeLap.formatTimeMillis();
		_pos.text = _playerCar.Position + "°";

		float per = 100 - _playerCar.SettedTyres.worn;
		_tyresFG.fillAmount = per / 100f;
	}

	protected void LateUpdate() {
		// Compared with the last seen compound (initially the enum's default), so sprite and
		// colour change only when the compound differs; a null colour entry keeps the previous
		// look.
		if (_lastTComp != _playerCar.SettedTyres.compound) {
			_lastTComp = _playerCar.SettedTyres.compound;

			var data = TyresConfig.Instance.GetTyresColor(_lastTComp);
			if (data != null) {
				_tyresFG.sprite = _tyresFFG.sprite = data.sprite;
				_tyresFG.color = _tyresFFG.color = data.color;
			}
		}
	}

	void RaceManagerialManager_Instance_OnSwitchCar(ManagerialCar obj) {
		// Active exactly when the manager's current selection is this panel's driver.
		_isActive = RaceManagerialManager.Instance.CurrentDriverSelection == playerRef;
		_Refresh();
	}

	protected void _Refresh() {

		if (_isActive == true) {
			_ShowActive();
		} else {
			_ShowInactive();
		}
	}

	protected void _ShowActive() {
		_dImageBg.sprite = activeBG;
		_dImageBg.color = liveryColor;
		_dImageBorder.color = borderActiveColor;
	}

	protected void _ShowInactive() {
		_dImageBg.sprite = unactiveBG;
		_dImageBg.color = unactiveColor;
		_dImageBorder.color = unactiveColor;
	}

	protected virtual void OnDestroy() {
		if (RaceManagerialManager.IsInstanced()) {
			RaceManagerialManager.Instance.OnSwitchCar -= RaceManagerialManager_Instance_OnSwitchCar;
		}

        // The car events are static, so they are removed whether or not the manager still exists.
        ManagerialCar.OnCarPassingSector -= ManagerialCar_OnCarPassingSector;
        ManagerialCar.OnCarPassingStart -= ManagerialCar_OnCarPassingStart;
    }
}
