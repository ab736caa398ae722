/*
 * Scales a UI element's anchored position and size by ScreenManager's aspect-ratio factor once in
 * Start, plus an optional per-axis scaler.
 */
using UnityEngine;
using MellaNo;

namespace MellaNo
{
	public class ScalerByRatio : MonoBehaviour
	{
		RectTransform _myR;

		bool _scaled;

		bool _sizeScaled;

		Vector2 _sizeScaler = Vector2.one;

		void Awake()
		{
			_myR = GetComponent<RectTransform>();
		}

		void Start()
		{
			_myR.anchoredPosition = new Vector2(_myR.anchoredPosition.x * ScreenManager.Instance.AspectRatioFactor * _sizeScaler.x, _myR.anchoredPosition.y * ScreenManager.Instance.AspectRatioFactor * _sizeScaler.y);
			_myR.sizeDelta = new Vector2(_myR.sizeDelta.x * ScreenManager.Instance.AspectRatioFactor * _sizeScaler.x, _myR.sizeDelta.y * ScreenManager.Instance.AspectRatioFactor * _sizeScaler.y);

			_scaled = true;
		}

		void Update()
		{

		}

		public void SetSizeScaler(Vector2 v)
		{
			_sizeScaler = v;

			// If the scaler arrives before Start, Start folds it into the first scaling; after
			// Start it is applied once on its own. With a factor of 1.2, a scaler x of 2 and
			// position x of 100, both paths give 240 (100×1.2×2, or 120×2).
			if (_scaled && !_sizeScaled)
			{
				_myR.anchoredPosition = new Vector2(_myR.anchoredPosition.x * _sizeScaler.x, _myR.anchoredPosition.y * _sizeScaler.y);
				_myR.sizeDelta = new Vector2(_myR.sizeDelta.x * _sizeScaler.x, _myR.sizeDelta.y * _sizeScaler.y);
				_sizeScaled = true;
			}
		}
	}
}
