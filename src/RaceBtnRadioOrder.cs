/*
 * A race button for one radio order. Init stores the order and builds its visuals: the cooldown
 * overlay and an instance of the RadioOrderG prefab placed behind the other children. Update then
 * sets interactability and cooldown fill every frame from the race state and the order's entry in
 * RaceRadioOrdersController. OnAction applies the order through the controller, refreshes the
 * visuals and plays the order's effect messages one after another through RowTextRO.
 */
using System.Collections.Generic;
using DG.Tweening;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
public class RaceBtnRadioOrder : FinderBaseClass {
	private ARadioOrder _ro;
	private Image _cooldown;
	private Button _b;
	[SerializeField]
	private RadioOrderG _prefab;
	[SerializeField]
	private RowTextRO _roEffect;
	private RadioOrderG _rog;
	private Queue<ROEffectData> _q = new Queue<ROEffectData>();
	public void Init(ARadioOrder ro) {
		this._ro = ro;
		// _Awake runs from Init rather than from Unity, so _b, _cooldown and _rog exist only after
		// Init. Update skips every frame until then because _ro is null.
		this._Awake();
		this._RefreshView();
	}
	private void _Awake() {
		this._cooldown = this.getGO("Cooldown").GetComponent<Image>();
		this._cooldown.fillAmount = 0f;
		this._cooldown.enabled = false;
		this._b = base.GetComponent<Button>();
		RadioOrderG radioOrderG = UnityEngine.Object.Instantiate<RadioOrderG>(this._prefab);
		radioOrderG.transform.SetParent(base.transform, false);
		// As the first sibling, the instance draws behind the button's other children.
		radioOrderG.transform.SetAsFirstSibling();
		ScalerByRatio[] componentsInChildren = radioOrderG.GetComponentsInChildren<ScalerByRatio>();
		ScalerByRatio[] array = componentsInChildren;
		for(int i = 0; i < array.Length; i++) {
			ScalerByRatio scalerByRatio = array[i];
			scalerByRatio.enabled = false;
		}
		radioOrderG.SetRO(this._ro, false);
		this._rog = radioOrderG;
		base.GetComponent<MultiInteractableButton>().ReloadInteractable();
	}
	private void Start() {
	}
	private void Update() {
		if(this._ro == null) {
			return;
		}
		ARadioOrder radioOrder = SceneSingleton<RaceRadioOrdersController>.Instance.GetRadioOrder(this._ro.Id);
		// The button is locked with a full overlay while the race is starting, once the player's
		// car has ended, or when no quantity is left and the controller has no entry for the
		// order.
		if(SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.STARTING || SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.HasEnded || (this._ro.Quantity == 0 && radioOrder == null)) {
			this._b.interactable = false;
			this._cooldown.enabled = true;
			this._cooldown.fillAmount = 1f;
			return;
		}
		// The base state is pressable only if the DFP cost fits within RaceDFP and quantity
		// remains; the branches below can still turn it off.
		this._b.interactable = (this._ro.DFP <= SceneSingleton<RaceRadioOrdersController>.Instance.RaceDFP && this._ro.Quantity > 0);
		// While the race runs and the player is not in the box, a controller entry shows its
		// cooldown fill and blocks pressing.
		if(SceneSingleton<RaceManagerialManager>.Instance.CurrentState != RaceState.PAUSED && !SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar._isOnBox) {
			if(radioOrder != null) {
				this._cooldown.enabled = true;
				this._cooldown.fillAmount = radioOrder.NormalizedCoolDown;
				this._b.interactable = false;
			}
			else {
				this._cooldown.enabled = false;
			}
		}
		else {
			// When paused or in the box, the button is never pressable. An entry in action keeps
			// its cooldown fill; otherwise the overlay is full.
			this._b.interactable = false;
			if(radioOrder != null && radioOrder.IsInAction) {
				this._cooldown.fillAmount = radioOrder.NormalizedCoolDown;
			}
			else {
				this._cooldown.enabled = true;
				this._cooldown.fillAmount = 1f;
			}
		}
	}
	public void OnAction() {
		SceneSingleton<RaceRadioOrdersController>.Instance.ApplyRadioOrder(this._ro.Id);
		this._RefreshView();
		this._ShowEffect();
	}
	private void _RefreshView() {
		this._rog.Refresh();
	}
	private void _ShowEffect() {
		IList<ROEffectData> effectsInfos = this._ro.GetEffectsInfos();
		if(effectsInfos != null) {
			// A fresh queue replaces any pending messages. If GetEffectsInfos returns null, the
			// old queue is kept.
			this._q = new Queue<ROEffectData>();
			foreach(ROEffectData current in effectsInfos) {
				this._q.Enqueue(current);
			}
		}
		this._ConsumeMessage();
	}
	private void _ConsumeMessage() {
		if(this._q != null && this._q.Count > 0) {
			ROEffectData data = this._q.Dequeue();
			this._roEffect.SetData(data);
			this._roEffect.ResetAnim();
			// Show calls this back after the fade-in and hold, so the next message plays and the
			// chain stops when the queue is empty.
			this._roEffect.Show(delegate {
				this._ConsumeMessage();
			});
		}
	}
}
