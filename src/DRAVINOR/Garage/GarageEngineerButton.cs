/*
 * Shows the team's engineer slot. With no engineer, only the add button is visible. With one, the
 * name, photo, info button and a livery-coloured icon replace it. Start draws the slot once, and
 * GarageMenuBar calls Refresh to redraw it.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen.TeamMembers;
using PrineFen.Teams;

namespace DRAVINOR.Garage{

	[RequireComponent(typeof(Button))]
	public class GarageEngineerButton : MonoBehaviour {

		[SerializeField]
		private Text engineerName;
		[SerializeField]
		private EngineerPhotoUI photo;
		[SerializeField]
		private GameObject _addButton;
		[SerializeField]
		private GameObject _infoButton;
		[SerializeField]
		private Image _engIcon;


		void Start(){
			Refresh();
		}

		public void Refresh(){
			IEngineer e = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer;

			_addButton.SetActive( e == null );
			photo.SetActive(e != null);
			_infoButton.SetActive(e != null);
			engineerName.gameObject.SetActive(e != null);

			if( e != null ){
				engineerName.text = e.GetFullName( true );
				photo.SetPhoto( e.Photo );
				// The icon colour follows the team's livery colour code.
				_engIcon.color = InstantiatedSingleton<TeamToolbox>.Instance.GetTeamLiveryColor(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.LiveryColorCode);
			}
		}
	}
}
