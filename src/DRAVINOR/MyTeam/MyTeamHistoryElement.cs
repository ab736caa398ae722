/*
 * Shows one championship tier's team record (podiums, trophies, pole positions and fastest laps)
 * and dims itself when that tier is locked for the user's team. The tier is set in the Inspector,
 * and MyTeamHistorySection uses it to look up the matching history data.
 */
using UnityEngine;
using UnityEngine.UI;

using PrineFen.Teams;

namespace DRAVINOR.MyTeam
{
	[RequireComponent(typeof(CanvasGroup))]
	public class MyTeamHistoryElement : MonoBehaviour
	{
		#region INSPECTOR
		[SerializeField]
		private ChampionshipLevel tier;
		
		[SerializeField]
		private Text podiumsValue;
		[SerializeField]
		private Text trophiesValue;
		[SerializeField]
		private Text polePositionsValue;
		[SerializeField]
		private Text fastestLapsValue;
		#endregion
		
		#region INTERNAL
		private IHistoryElement _data;
		#endregion
		
		#region PROPERTIES
		public IHistoryElement data
		{
			get { return _data; }
			// A negative count shows "-", so Podiums -1 displays "-" and 3 displays "3". Alpha
			// becomes 1 when IsUnlocked accepts the current user's team and 0.1 otherwise.
			set 
			{
				_data = value;
				
				podiumsValue.text = (_data.Podiums >= 0? _data.Podiums.ToString() : "-");
				polePositionsValue.text = (_data.PolePositions >= 0? _data.PolePositions.ToString() : "-");
				trophiesValue.text = (_data.Trophies >= 0? _data.Trophies.ToString() : "-");
				fastestLapsValue.text = (_data.FastestLaps >= 0? _data.FastestLaps.ToString() : "-");
				
				if (_data.IsUnlocked(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team))
				{
					GetComponent<CanvasGroup>().alpha = 1f;
				}
				else
				{
					GetComponent<CanvasGroup>().alpha = 0.1f;
				}
			}
		} 
		
		public ChampionshipLevel Tier
		{
			get { return tier; }
		}
		#endregion
	}
}
