/*
 * Shows the current and next weather icons and the minutes left before the change. Nothing updates
 * on its own: Refresh re-reads MeteoEventSystem each time its owner calls it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DradeVio.EventSystem;
using IxvoZo;

namespace DRAVINOR.PitWallRace
{
	public class PitWallRaceInfoPanel : MonoBehaviour
	{
		[SerializeField]
		private Image currentMeteo;
		[SerializeField]
		private Image nextMeteo;
		[SerializeField]
		private Text nextMin;

		public PitWallRaceInfoPanel()
		{
		}

		public void Refresh()
		{
			MeteoEvent currEvent = MeteoEventSystem.Instance.currEvent;
			// The path uses the lower-cased event name, so an event named Rain loads
			// Sprites/UI/rain-icon from SpritesCache.
			string urlCurrSprite = String.Format("Sprites/UI/{0}-icon", MeteoEventSystem.Instance.currEvent.eventName.ToLower());
			Sprite spriteCurr = SpritesCache.Instance.GetItemWithKey(urlCurrSprite);
			currentMeteo.sprite = spriteCurr;

			currEvent = MeteoEventSystem.Instance.currEvent.nextEvent as MeteoEvent;
			string url = String.Format ("Sprites/UI/{0}-icon",currEvent.eventName.ToLower());
			Sprite sprite = SpritesCache.Instance.GetItemWithKey (url);
			nextMeteo.sprite = sprite;

			nextMin.text = Translate.lf("pitwallqual.next_meteo", _FormatTimeMinutes(MeteoEventSystem.Instance.currEvent.timeLeft));
		}


		/// <summary>
		/// Gives whole minutes, truncated, except that anything above zero and under a minute shows
		/// 1: 30s gives 0.5 and shows 1, 150s gives 2.5 and shows 2, 0 shows 0.
		/// </summary>
		private string _FormatTimeMinutes(float time)
		{
			float res = (time/60f);
			return (res > 0 && res < 1 ? 1 : (int)res).ToString();
		}
	}
}
