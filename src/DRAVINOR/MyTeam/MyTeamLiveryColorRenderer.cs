/*
 * Draws one livery color button. Across all instances, a single static selection keeps exactly one
 * selection icon visible. A click selects this button and sends its color data upward as
 * "LiveryColorClick".
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.MyTeam
{
	[RequireComponent(typeof(Button))]
	public class MyTeamLiveryColorRenderer : MonoBehaviour
	{
		//INSPECTOR
		[SerializeField]
		private GameObject selectionIcon;
		[SerializeField]
		private Image colorIcon;

        /// <summary>
        /// The field is static, so selecting any renderer replaces the previous selection for every
        /// color renderer.
        /// </summary>
        private static MyTeamLiveryColorRenderer _selectedButton;

		//DATA
		private LiveryColorData _data;

		void Awake()
		{
			selectionIcon.SetActive(false);
		}

		#region BUTTON HANDLER
		public void ButtonClick()
		{
			Select();

			// After Select, _selectedButton is this renderer, so the data sent is this button's
			// own color.
			SendMessageUpwards("LiveryColorClick", _selectedButton.Data);
		}
        #endregion

        public void Select()
        {
            // Hides the old selection's icon before showing this one, and does nothing if this
            // renderer is already selected.
            if (_selectedButton == this) return;

            if( _selectedButton != null) _selectedButton.selectionIcon.SetActive(false);
            
            _selectedButton = this;
            
            _selectedButton.selectionIcon.SetActive(true);
        }

        public LiveryColorData Data
        {
            get{ return _data; }
            set 
            { 
                _data = value;
                colorIcon.color = _data.color;
            }
        }
	}
}
