/*
 * Plays one animated effect line. SetData fills the text and icon. ResetAnim returns the line to
 * its start position with zero alpha. Show fades in while sliding to y 302 over 0.5 s, holds for
 * 0.5 s, calls onComplete, then fades out over 0.3 s. RaceBtnRadioOrder calls these three in that
 * order for each message.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class RowTextRO : MonoBehaviour {
	[SerializeField]
	private Text _txt;
	[SerializeField]
	private Image _ico;
	private Vector3 _startPosEffect;
	private RectTransform _t;
	private CanvasGroup _cg;
	private Canvas _canvas;
	private void Awake() {
		this._t = base.GetComponent<RectTransform>();
		this._cg = base.GetComponent<CanvasGroup>();
		// The start position is captured once in Awake, and ResetAnim returns to it.
		this._startPosEffect = this._t.anchoredPosition;
		this._canvas = base.GetComponent<Canvas>();
	}
	private void Start() {
		this._canvas.sortingOrder++;
		this._canvas.sortingOrder--;
	}
	public void SetData(ROEffectData effect) {
		this._txt.text = effect.EffectText;
		this._ico.sprite = effect.EffectIcon;
	}
	public void ResetAnim() {
		this._t.anchoredPosition = this._startPosEffect;
		this._cg.alpha = 0f;
	}
	public void Show(Action onComplete) {
		Sequence sequence = DOTween.Sequence();
		sequence.Append(this._cg.DOFade(1f, 0.5f)).
			Insert(0f, this._t.DOAnchorPos(new Vector2(this._startPosEffect.x, 302f), 0.5f, false)).
			AppendInterval(0.5f).
			AppendCallback(delegate {
			if(onComplete != null) {
				onComplete();
			}
		});
		sequence.Append(this._cg.DOFade(0f, 0.3f));
	}
}
