/*
 * Draws one garage component as a clickable cell. Setting Data fills in the name, image, level,
 * upgrade and skip costs and rounds left. It then shows the upgrade, install or skip section
 * according to the component's status, or a max-level badge when none of them applies.
 * Refresh(true) does the same work but tweens the level change with DOTween and reveals the badge
 * only after the tween ends. ItemClick passes the component, its image RectTransform and this cell
 * upwards as a GarageComponentData message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using DG.Tweening;
using IxvoZo;
using DradeVio.Garage;
using PrineFen.Garage;
using PrineFen.Garage.VO;

namespace DRAVINOR.Garage{
	/// <summary>
	/// Both attributes ensure that the GetComponent&lt;Button&gt; and
	/// GetComponent&lt;CanvasGroup&gt; calls below find a component.
	/// </summary>
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(CanvasGroup))]
	public class GarageComponentRenderer : MonoBehaviour {

		[SerializeField]
		private Image image;
		[SerializeField]
		private GameObject _maxLevel;
		[SerializeField]
		private CanvasGroup _levelGroup;
		[SerializeField]
		private Text level;
		[SerializeField]
		private Text componentName;
		[SerializeField]
		private Color normalColor;
		[SerializeField]
		private Color noSCColor;
		[SerializeField]
		private Image _arrows;

		[Space, Header("Upgrade Section")]
		[SerializeField]
		private GameObject upgradeSection;
		[SerializeField]
		private Text upgradeCost;

		[Space, Header("Skip Section")]
		[SerializeField]
		private GameObject skipSection;
		[SerializeField]
		private Text skipCost;
		[SerializeField]
		private Text roundsLeft;

		[Space, Header("Install Section")]
		[SerializeField]
		private GameObject installSection;

		private IGarageComponent _data;

		private bool _isUnavailable;

		//el componente del que contendra información esta celda
		public IGarageComponent Data{
			get{
				return _data;
			}

			set{
				_data = value;

				// Each assignment redraws at once through the non-animated path.
				Refresh();
			}
		}

		public bool IsUnavailable {
			get {
				return _isUnavailable;
			}
			set {
				_isUnavailable = value;
				// An unavailable cell cannot be clicked and renders at half opacity. ItemClick
				// also checks interactable, so it sends nothing while this is true.
				GetComponent<Button> ().interactable = !value;
				if( value )
					GetComponent<CanvasGroup> ().alpha = 0.5f;
				else
					GetComponent<CanvasGroup> ().alpha = 1;
			}
		}


		public void ItemClick(){
			// A component at or above the toolbox's max level sends no message, so its info panel
			// never opens from this cell.
			if(_data.Level >= InstantiatedSingleton<GarageToolbox>.Instance.ComponentMaxLevel)
				return;

			if( GetComponent<Button>().IsInteractable() )
				SendMessageUpwards( "ShowComponentInfo", new GarageComponentData( Data, image.GetComponent<RectTransform>(), this ) );
		}

		public void Refresh( bool animation = false) {
			if( animation )
				_RefreshAnim();
			else
				_Refresh();
		}
		void _Refresh(){

			GarageToolbox toolbox = InstantiatedSingleton<GarageToolbox>.Instance;
			PrineFen.Teams.ITeam team = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
			PrineFen.Garage.VO.ComponentInfoVO info = toolbox.GetComponentInfo(_data);

			componentName.text = info.Name;
			image.sprite = info.Image;

			level.text = _data.Level.ToString();

			//calculamos el coste de mejora y lo mostramos en texto
			int upgCost = toolbox.GetComponentUpgradeCost( _data.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team );
			upgradeCost.text = Formatters.KiloFormat( upgCost );
			// A cost the team's soft currency covers, including an exact match, shows in
			// normalColor, and otherwise in noSCColor. For example, a cost of 500 with 500 owned
			// is normal, but with 499 owned it turns noSCColor.
			if( upgCost <= InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency )
				upgradeCost.color = normalColor;
			else
				upgradeCost.color = noSCColor;

			//calculamos el coste de skip
			skipCost.text = toolbox.GetComponentSkipCost( _data.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team ).ToString();

			//rounds remaining
			roundsLeft.text = info.RoundsLeft;

			//dependiendo del estado enseñamos un botón u otro
			upgradeSection.SetActive( _data.Status == ComponentStatus.Developed &&
				_data.Level < toolbox.ComponentMaxLevel );
			
			skipSection.SetActive( _data.Status == ComponentStatus.InDevelopment &&
				_data.Level < toolbox.ComponentMaxLevel );
			
			// Upgrade and install share the same condition, so they always appear or hide
			// together. Skip appears only while the component is in development.
			installSection.SetActive( _data.Status == ComponentStatus.Developed &&
				_data.Level < toolbox.ComponentMaxLevel ); 
			
			// activeInHierarchy sees the SetActive calls just made. It is also false for every
			// section while this cell or a parent is inactive, and in that case the badge is
			// shown.
			if(!upgradeSection.activeInHierarchy && !skipSection.activeInHierarchy && !installSection.activeInHierarchy)
			{
				_maxLevel.SetActive(true);
				_maxLevel.GetComponent<CanvasGroup>().alpha = 1;
				_maxLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2 (-3.4f, _maxLevel.GetComponent<RectTransform> ().anchoredPosition.y);
				_maxLevel.SetActive(true);
			}
			else {
				_maxLevel.SetActive(false);
				// A hidden badge is parked at x 36, so the animated path later slides it from
				// there to -3.4.
				_maxLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2 (36, _maxLevel.GetComponent<RectTransform> ().anchoredPosition.y);
			}

		}
		void _RefreshAnim(){

			GarageToolbox toolbox = InstantiatedSingleton<GarageToolbox>.Instance;
			PrineFen.Teams.ITeam team = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
			PrineFen.Garage.VO.ComponentInfoVO info = toolbox.GetComponentInfo(_data);

			componentName.text = info.Name;
			image.sprite = info.Image;		

			// The timeline waits 0.3s, fades the level out from 0.3 to 0.6s, swaps the text at
			// 0.6s and fades it back in by 0.9s. The arrows fade in from 0 to 0.3s, move to
			// mirrored y from 0.6 to 1.2s and fade out from 0.9 to 1.2s. The closing callback then
			// runs at 1.2s.
			Sequence seq = DOTween.Sequence();
				seq.AppendInterval(.3f);
				seq.Append(_levelGroup.DOFade(0, 0.3f));
			seq.AppendCallback( delegate(){level.text = _data.Level.ToString();} );
				seq.Append(_levelGroup.DOFade(1, 0.3f));
				seq.Insert(0, _arrows.DOFade( 1, 0.3f ) );
				seq.Append( _arrows.DOFade( 0, 0.3f ) );
				seq.Insert(0.6f, _arrows.GetComponent<RectTransform>().DOAnchorPos( new Vector2(_arrows.GetComponent<RectTransform> ().anchoredPosition.x, _arrows.GetComponent<RectTransform> ().anchoredPosition.y*-1), 0.6f ));

				seq.AppendCallback( delegate(){

				// Negating y again puts the arrows back where they started, so 20 moved to -20
				// returns to 20, and the next animation flips them the same way.
				_arrows.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (_arrows.GetComponent<RectTransform> ().anchoredPosition.x, _arrows.GetComponent<RectTransform> ().anchoredPosition.y * -1);      

					// The sections are set synchronously further down, well before this callback
					// runs, so this check sees the new state.
					if(!upgradeSection.activeInHierarchy && !skipSection.activeInHierarchy && !installSection.activeInHierarchy)
					{

						// The badge starts invisible, then slides from its current x to -3.4 while
						// fading in over 0.3s.
						_maxLevel.GetComponent<CanvasGroup>().alpha = 0;
						_maxLevel.SetActive(true);
						_maxLevel.GetComponent<RectTransform>().DOAnchorPos( new Vector2 (-3.4f, _maxLevel.GetComponent<RectTransform> ().anchoredPosition.y), 0.3f );
						_maxLevel.GetComponent<CanvasGroup>().DOFade(1,0.3f);

					} else
						_maxLevel.SetActive (false);

				} );



			//calculamos el coste de mejora y lo mostramos en texto
			int upgCost = toolbox.GetComponentUpgradeCost( _data.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team );
			upgradeCost.text = Formatters.KiloFormat( upgCost );
			if( upgCost <= InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SoftCurrency )
				upgradeCost.color = normalColor;
			else
				upgradeCost.color = noSCColor;

			//calculamos el coste de skip
			skipCost.text = toolbox.GetComponentSkipCost( _data.Type, InstantiatedSingleton<UserState>.Instance.CurrentUser.Team ).ToString();

			//rounds remaining
			roundsLeft.text = info.RoundsLeft;

			//dependiendo del estado enseñamos un botón u otro
			upgradeSection.SetActive( _data.Status == ComponentStatus.Developed &&
				_data.Level < toolbox.ComponentMaxLevel );

			skipSection.SetActive( _data.Status == ComponentStatus.InDevelopment &&
				_data.Level < toolbox.ComponentMaxLevel );

			installSection.SetActive( _data.Status == ComponentStatus.Developed &&
				_data.Level < toolbox.ComponentMaxLevel ); 
		}
		void ShowLevel(){
			level.text = _data.Level.ToString();
		}
		/// <summary>
		/// Repeats the closing callback of _RefreshAnim: it restores the arrow y, then reveals or
		/// hides the max-level badge.
		/// </summary>
		void ResetArrowsAndShowMaxLevel(){
			_arrows.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (_arrows.GetComponent<RectTransform> ().anchoredPosition.x, _arrows.GetComponent<RectTransform> ().anchoredPosition.y * -1);
			
			if(!upgradeSection.activeInHierarchy && !skipSection.activeInHierarchy && !installSection.activeInHierarchy)
			{
				
				_maxLevel.GetComponent<CanvasGroup>().alpha = 0;
				_maxLevel.SetActive(true);
				_maxLevel.GetComponent<RectTransform>().DOAnchorPos( new Vector2 (-3.4f, _maxLevel.GetComponent<RectTransform> ().anchoredPosition.y), 0.3f );
				_maxLevel.GetComponent<CanvasGroup>().DOFade(1,0.3f);
				
			} else
				_maxLevel.SetActive (false);
		}
	}
}
