using UnityEngine;

namespace DRAVINOR.PitWallQual
{
    public class PitWallQualLapTimesPanel : MonoBehaviour
    {
        [SerializeField]
        private PitWallQualLapTimeRenderer         _renderer;

        /// <summary>
        /// Qualifying uses CurrentPlayerCar and ignores selection.
        /// </summary>
        public void Refresh(bool isQual = false, DriverPlayerSelection selection = DriverPlayerSelection.D1)
        {
            if (isQual)
            {
                _renderer.DataManagerialCar = RaceManagerialManager.Instance.CurrentPlayerCar;
            }
            else
            {
                RaceManagerialManager race = RaceManagerialManager.Instance;

                // Car number 2 for D2 and 1 for any other selection.
                int numCar = 1;
                if (selection == DriverPlayerSelection.D2)
                {
                    numCar = 2;
                }

                // The first player car log with that number wins. If none matches, the renderer
                // keeps its previous data.
                foreach (CarLog carLog in race.QualResult)
                {
                    if (carLog.isPlayerCar && carLog.numCar == numCar)
                    {
                        _renderer.DataCarLog = carLog;
                        break;
                    }
                }
            }
        }
    }
}
