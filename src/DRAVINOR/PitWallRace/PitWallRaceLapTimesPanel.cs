/*
 * Refresh hands the race's current player car to the lap-time renderer, so the renderer shows that
 * car's data.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using DRAVINOR.PitWallQual;

namespace DRAVINOR.PitWallRace
{
	public class PitWallRaceLapTimesPanel : MonoBehaviour
	{

		[SerializeField]
		private PitWallQualLapTimeRenderer _renderer;

		public PitWallRaceLapTimesPanel()
		{
		}

		public void Refresh()
		{
			_renderer.DataManagerialCar = SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar;
		}
	}
}
