/*
 * Base leaderboard panel. Awake hides it and registers with RaceManagerialManager: cars-loaded
 * builds the rows in the subclass, and OnRankChange keeps the latest ranking list. Show fades in
 * and starts a loop that runs the subclass's CheckCarPosition, then waits a frame, for as long as
 * _onView is true. Close fades out and deactivates the object at the end of the fade unless Show
 * ran in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DradeVio.EventSystem;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;
public abstract class TimeTableWidget : MonoBehaviour {
	private Tweener _animTween;
	[SerializeField]
	protected GameObject _itemPrefab;
	[SerializeField]
	protected Transform _rankList;
	protected bool _onView;
	protected List<ManagerialCar> _rankCar;
	protected List<ItemRank> _ranks = new List<ItemRank>();
	public bool IsOnView {
		get {
			return this._onView;
		}
	}
	public void Show() {
		this._onView = true;
		base.gameObject.SetActive(true);
		// Completing a pending Close tween fires its callback, which now sees _onView true and
		// keeps the object active.
		if(this._animTween != null) {
			this._animTween.Complete();
		}
		this._animTween = base.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
		if(!base.gameObject.active) {
			base.gameObject.SetActive(true);
		}
		base.StartCoroutine(this._PollingCarsPosition());
	}
	public void Close() {
		this._onView = false;
		if(this._animTween != null) {
			this._animTween.Complete();
		}
		this._animTween = base.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(delegate {
			// _onView is read when the fade ends, so a Show during the fade-out keeps the panel
			// visible.
			base.gameObject.SetActive(this._onView);
		});
	}
	public void Toggle() {
		// Stopping all coroutines first leaves at most one polling loop after a Show.
		base.StopAllCoroutines();
		if(this._onView) {
			this.Close();
		}
		else {
			this.Show();
		}
	}
	protected virtual void Awake() {
		base.GetComponent<CanvasGroup>().alpha = 0f;
		this._onView = false;
		this._rankCar = new List<ManagerialCar>();
		SceneSingleton<RaceManagerialManager>.Instance.AddCarsLoadedListener(new System.Action<List<ManagerialCar>>(this.RaceManagerialManager_Instance_OnCarsLoaded));
		SceneSingleton<RaceManagerialManager>.Instance.OnRankChange -= this._OnRankChange;
		SceneSingleton<RaceManagerialManager>.Instance.OnRankChange += this._OnRankChange;
	}
	protected void _OnRankChange(List<ManagerialCar> r) {
		// The list reference is stored as given, and the next poll reads it.
		this._rankCar = r;
	}
	protected virtual void OnDestroy() {
		// The singleton may already be gone at teardown, in which case no listener is removed.
		if(SceneSingleton<RaceManagerialManager>.IsInstanced()) {
			SceneSingleton<RaceManagerialManager>.Instance.OnRankChange -= this._OnRankChange;
			SceneSingleton<RaceManagerialManager>.Instance.RemoveCarsLoadedListener(new System.Action<List<ManagerialCar>>(this.RaceManagerialManager_Instance_OnCarsLoaded));
		}
		base.StopAllCoroutines();
	}
	private IEnumerator _PollingCarsPosition() {
		while(this._onView) {
			// A full CheckCarPosition pass finishes before the frame wait. The loop exits at its
			// next check after Close sets _onView false.
			yield return base.StartCoroutine(this.CheckCarPosition());
			yield return new WaitForEndOfFrame();
		}
		yield return null;
		yield break;
	}
	protected abstract IEnumerator CheckCarPosition();
	protected abstract void RaceManagerialManager_Instance_OnCarsLoaded(List<ManagerialCar> cars);
}
