using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.PitWallQual
{
    public class PitWallQualRaceInfoPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject     qualPanel;
        [SerializeField]
        private GameObject     racePanel;
        [SerializeField]
        private Image          currentMeteo;
        [SerializeField]
        private Image          currentMeteoQual;
        [SerializeField]
        private Image          nextMeteo;
        [SerializeField]
        private Text           nextMin;

        /// <summary>
        /// Exactly one of the two panels is active.
        /// </summary>
        public void Refresh(bool isQual = false)
        {
            qualPanel.SetActive(isQual);
            racePanel.SetActive(!isQual);

            var currMeteo = DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent;

            // Icon path is the lowercased event name, e.g. an event named Rain gives
            // "Sprites/UI/rain-icon".
            string meteoSpritePath = string.Format("Sprites/UI/{0}-icon", DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.eventName.ToLower ());
            Sprite meteoImage = IxvoZo.SpritesCache.Instance.GetItemWithKey(meteoSpritePath);

            currentMeteo.sprite = meteoImage;
            // Both panels show the same current-weather icon.
            currentMeteoQual.sprite = meteoImage;

            // nextEvent must be a MeteoEvent; otherwise currMeteo is null here.
            currMeteo = DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.nextEvent as MeteoEvent;
            meteoSpritePath = string.Format("Sprites/UI/{0}-icon", currMeteo.eventName.ToLower ());
            meteoImage = IxvoZo.SpritesCache.Instance.GetItemWithKey(meteoSpritePath);
            nextMeteo.sprite = meteoImage;

            // The minutes shown are the time left in the current event.
            nextMin.text = Translate.lf("pitwallqual.next_meteo", _FormatTimeMinutes(DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.timeLeft));
        }
        /// <summary>
        /// Whole minutes rounded down, except anything between 0 and 1 minute shows 1. For example,
        /// 30 s gives 1, 150 s gives 2 and 0 gives 0.
        /// </summary>
        private string _FormatTimeMinutes(float time)
        {
            float minutes = time / 60;
            int formated = (minutes > 0 && minutes < 1) ? 1 : (int)minutes;
            return formated.ToString();
        }
    }
}
