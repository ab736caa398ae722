/*
 * The start-lights sequence. StartLights fades the panel in over 0.5 s. A coroutine then waits 1
 * s, fires each light column with the red sound 1 s apart, turns all lights off, plays the green
 * sound and fades out over 0.3 s before calling onComplete. With 5 columns, the lights go off
 * about 6.5 s after the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public struct LightCol {
	public Image c1;
	public Image c2;
	/// <summary>
	/// Fire fades both images to full alpha over 0.5 s without enabling them. TurnOff disables the
	/// images rather than fading them.
	/// </summary>
	public void Fire() {
		ShortcutExtensions.DOFade(this.c1, 1f, 0.5f);
		ShortcutExtensions.DOFade(this.c2, 1f, 0.5f);
	}
	public void TurnOff() {
		this.c1.enabled = false;
		this.c2.enabled = false;
	}
}
public class TrafficLightUI : MonoBehaviour {
	[SerializeField]
	private List<LightCol> _ligths;
	private CanvasGroup _cg;
	private void Awake() {
		this._cg = base.GetComponent<CanvasGroup>();
	}
	public void StartLights(Action onComplete) {
		this._cg.DOFade(1f, 0.5f).OnComplete(delegate {
			base.StartCoroutine(this._AnimLight(onComplete));
		});
	}
	private IEnumerator _AnimLight(Action onComplete) {
		yield return new WaitForSeconds(1f);
		for(int i = 0; i < this._ligths.Count; i++) {
			this._ligths[i].Fire();
			AudioConfiguration.instance.startLightRed.Play();
			yield return new WaitForSeconds(1f);
		}
		this._TurnOffAll();
		AudioConfiguration.instance.startLightGreen.Play();
		this._cg.DOFade(0f, 0.3f).OnComplete(delegate {
			if(onComplete != null) {
				onComplete();
			}
		});
		yield break;
	}
	private void _TurnOffAll() {
		for(int i = 0; i < this._ligths.Count; i++) {
			this._ligths[i].TurnOff();
		}
	}
}
