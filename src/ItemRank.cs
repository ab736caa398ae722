/*
 * Base for one row of a ranking list, bound by Init to the car carried in ItemRankInitData. Each
 * frame Update asks the subclass to Select the row if it is force-selected or is the manager's
 * current player car, and to Unselect it otherwise. It also fills the tyre bar from wear.
 * LateUpdate applies the compound's sprite and colour, and _Refresh tints the team colour from the
 * car's livery code.
 */
using UnityEngine;
using PrineFen.Teams;
using IxvoZo;
using UnityEngine.UI;
using PrineFen.Garage;

public class ItemRankInitData {
    
    public ManagerialCar car;

    public ItemRankInitData(ManagerialCar c) {
        car = c;
    }
}

public abstract class ItemRank : MonoBehaviour {

    protected Image _higlight;
    
    protected ManagerialCar _car;

    protected bool _forceSelected;

    [SerializeField]
    protected Image _teamColor;

    [SerializeField]
    protected Image _tyresBG;
    [SerializeField]
    protected Image _tyresFG;
    [SerializeField]
    protected Image _tyresFFG;

    public abstract void Select();
    public abstract void Unselect();

    public virtual void Init(ItemRankInitData data) {
        _car = data.car;
    }

    public void SetForceSelected(bool f) {
        _forceSelected = f;
    }

    protected virtual void Awake() {
        _higlight = GetComponent<Image>();
        // The highlight starts fully transparent; rows without an Image on the same object skip
        // this.
        if (_higlight != null) {
            _higlight.color = new Color(1, 1, 1, 0);
        }
    }

    protected virtual void Update() {
        // Select or Unselect is called on every frame, not only on change, so subclasses must
        // tolerate repeated calls.
        if (_forceSelected == true || RaceManagerialManager.Instance.CurrentPlayerCar == _car) {
            Select();
        } else {
            Unselect();
        }

        // Rows without a tyre bar skip the fill; e.g. worn 25 fills it to 0.75.
        if (_tyresFG != null) {
            float per = 100 - _car.SettedTyres.worn;
            _tyresFG.fillAmount = per / 100f;
        }
    }

    protected virtual void LateUpdate() {
        // The colour entry is looked up every frame, and both tyre images are set together only
        // when an entry exists.
        var data = TyresConfig.Instance.GetTyresColor(_car.SettedTyres.compound);
        if (data != null && _tyresFG != null) {
            _tyresFG.sprite = _tyresFFG.sprite = data.sprite;
            _tyresFG.color = _tyresFFG.color = data.color;
        }
    }

	protected virtual void OnDestroy() {
	}
    protected virtual void _Refresh() {
        _teamColor.color = TeamToolbox.Instance.GetTeamLiveryColor(_car.TeamRef.LiveryColorCode);
    }
}
