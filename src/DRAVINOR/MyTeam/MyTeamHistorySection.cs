/*
 * Fills each MyTeamHistoryElement under the container with the current team's history for that
 * element's tier. It does nothing when the user has no team.
 */
using UnityEngine;

namespace DRAVINOR.MyTeam
{
	public class MyTeamHistorySection : MonoBehaviour
	{
		#region INSPECTOR
		[SerializeField]
		private GameObject historyContainer;
		#endregion
		
		#region PUBLIC
		public void Refresh()
		{
			PrineFen.Teams.ITeam team = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
			
			if (team != null)
			{
				MyTeamHistoryElement[] elements = historyContainer.GetComponentsInChildren<MyTeamHistoryElement>();
				
				foreach (MyTeamHistoryElement mthe in elements)
				{
					mthe.data = team.GetHistoryElement(mthe.Tier);
				}
			}
		}
		#endregion
	}
}
