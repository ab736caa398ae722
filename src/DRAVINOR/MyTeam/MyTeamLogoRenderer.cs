/*
 * Draws one team logo button from a logo code and sends that code upward as "LogoSelect" when
 * clicked. Selection is kept in a static field shared by all logo renderers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.MyTeam
{
	[RequireComponent(typeof(Button))]
	public class MyTeamLogoRenderer : MonoBehaviour
	{
		//INSPECTOR
		[SerializeField]
		private GameObject selectionIcon;
		[SerializeField]
		private Image logoIcon;
		
		private static MyTeamLogoRenderer _selectedButton;
		
		//DATA
		private string _data;
		
		void Awake()
		{
			selectionIcon.SetActive(false);
		}
		
		#region BUTTON HANDLER
		public void ButtonClick()
		{
			Select();
			
			SendMessageUpwards("LogoSelect", _selectedButton.Data);
		}
		#endregion
		
		/// <summary>
		/// Only records this renderer as the shared selection; it does not toggle selectionIcon.
		/// </summary>
		public void Select()
		{
			if (_selectedButton == this) return;
			
			_selectedButton = this;
		}
		
		public string Data
		{
			get{ return _data; }
			set 
			{ 
				_data = value;
				// The sprite is looked up in TeamToolbox by the logo code each time Data is set.
				logoIcon.sprite = IxvoZo.InstantiatedSingleton<PrineFen.Teams.TeamToolbox>.Instance.GetTeamLogo(_data);
			}
		}
	}
}
