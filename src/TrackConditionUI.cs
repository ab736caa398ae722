/*
 * A track wetness gauge. Awake places the first two children of _pipeContainers as markers at the
 * fraction of the container width given by the first two wet ranges' maxValue. Update copies the
 * current wet value into the slider each frame. Example: width 400 and maxValue 0.3 put a marker
 * at x = 120.
 */
using DradeVio.EventSystem;
using UnityEngine;
using UnityEngine.UI;
public class TrackConditionUI : MonoBehaviour {
	[SerializeField]
	private Slider _slider;
	[SerializeField]
	private RectTransform _pipeContainers;
	private void Awake() {
		float maxValue = MeteoEventSystem.Instance.config.wetConf.wetRanges[0].maxValue;
		float maxValue2 = MeteoEventSystem.Instance.config.wetConf.wetRanges[1].maxValue;
		RectTransform component = this._pipeContainers.transform.GetChild(0).GetComponent<RectTransform>();
		// Only x is changed, and the marker keeps its y.
		component.anchoredPosition = new Vector2(this._pipeContainers.rect.size.x * maxValue, component.anchoredPosition.y);
		RectTransform component2 = this._pipeContainers.transform.GetChild(1).GetComponent<RectTransform>();
		component2.anchoredPosition = new Vector2(this._pipeContainers.rect.size.x * maxValue2, component2.anchoredPosition.y);
		this._slider.value = 0f;
	}
	private void Start() {
	}
	private void Update() {
		this._slider.value = MeteoEventSystem.Instance.wet;
	}
}
