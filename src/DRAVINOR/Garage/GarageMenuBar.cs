/*
 * Drives the garage menu. On Start it creates four component cells, gathers the three area toggles
 * and selects the power toggle's area. Choosing a toggle changes the selected area, retitles the
 * list and refills the cells, with regular components in the first three cells and the area's
 * special component in the last. The engineer button opens the engineer info, the engineer market,
 * or a not-available modal.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrineFen.Teams;
using IxvoZo;
using PrineFen.TeamMembers;
using PrineFen.Garage;
using DradeVio.TeamMembersMarket;

namespace DRAVINOR.Garage{

	public class GarageMenuBar : MonoBehaviour {

		private const int NUM_RENDERERS = 4;

		[SerializeField]
		private GarageAODToggle powerToggle;
		[SerializeField]
		private GarageAODToggle chassisToggle;
		[SerializeField]
		private GarageAODToggle efficiencyToggle;
		[SerializeField]
		private GarageEngineerButton engineerButton;
		[SerializeField]
		private GameObject componentRenderer;
		[SerializeField]
		private Text componentsTitle;
		[SerializeField]
		private RectTransform renderersContainer;

		GarageComponentRenderer[] _renderers;
		//we gather the AoDs toggles
		private List<GarageAODToggle> _aods;

		//stores selected
		private SkillType _selectedAODType;

		void Start () {

			// Cells 0 to 2 hold regular components and cell 3 holds the special one, as
			// RefreshAODs assigns them.
			_renderers = new GarageComponentRenderer[ NUM_RENDERERS ]; {
				for( int i = 0; i < NUM_RENDERERS; i++ ){
					GameObject o = Instantiate(componentRenderer);
					// Passing false for worldPositionStays keeps the prefab's local layout under
					// the container.
					o.transform.SetParent(renderersContainer.transform, false);
					_renderers[ i ] = o.GetComponent<GarageComponentRenderer>();
				}
			}

			_aods = new List<GarageAODToggle>();
			_aods.Add( powerToggle );
			_aods.Add( chassisToggle );
			_aods.Add( efficiencyToggle );

			_selectedAODType = powerToggle.AODType;
			componentsTitle.text = Translate.l("garage.title."+_selectedAODType.ToString());

			Refresh();
		}

		IGarage Garage{
			get{ 
				return InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Garage;
			}
		}

		public void Refresh(){
			engineerButton.Refresh();
			RefreshToggles();
			RefreshAODs();
		}

		public void RefreshToggles(){
			foreach( GarageAODToggle toggle in _aods ){
				toggle.Refresh();
			}
		}

		public void EngineerClick(){
			// With an engineer hired, the info panel is requested from a parent. Otherwise the
			// market screen opens only when a market is selected and has members, and if not, a
			// modal says none are available.
			if( Engineer != null )
				SendMessageUpwards( "ShowEngineerInfo" );
			else
			{
				if (InstantiatedSingleton<EngineersMarketController>.Instance.SelectedMarket != null && InstantiatedSingleton<EngineersMarketController>.Instance.SelectedMarket.AvailableMembers.Count > 0)
					IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.ChangeScreen(MellaNo.GameScreens.MarketEngineers);
				else
				{
					DRAVINOR.GenericModalMessage.GenericModalMessageVO messageVo = new DRAVINOR.GenericModalMessage.GenericModalMessageVO(Translate.l("garage.title.engineers_not_available"),
						Translate.l("garage.text.engineers_not_available"), 
						Translate.l("Generic.OK"), null, AppConfiguration.instance.defaultDecisionTimeSprite);
					messageVo.dismissLabel = Translate.l("Generic.Close");
					IxvoZo.Singleton<MellaNo.ScreenManager>.Instance.OpenModal(MellaNo.ModalScreens.GenericMessageModal, messageVo);
				}
			}
		}

		void OnEngineerDismiss(){

		}

		IEngineer Engineer{
			get{
				return InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Engineer;
			}
		}

		public void GarageAODToggle( GarageAODToggle btn ){
			// Only a toggle that is now on changes the selection, so calls from a toggle turning
			// off are ignored.
			if( ! btn.GetComponent<Toggle>().isOn )
				return;

			_selectedAODType = btn.AODType;
			componentsTitle.text = Translate.l("garage.title."+_selectedAODType.ToString());
			RefreshAODs();
		}

		private void RefreshAODs(){
			//we get the area of development
			IAreaOfDevelopment aod = Garage.GetAOD( _selectedAODType );
			IGarageComponent[] components = aod.GetComponents().ToArray();
			IGarageComponent component;
			GarageComponentRenderer renderer;

			// The loop stops at Length - 1, filling cells 0 to 2 from components 0 to 2. The area
			// must supply at least three regular components, or the index throws.
			for(int i = 0; i < _renderers.Length -1; i++)
			{
				renderer = _renderers[i];
				component = components[i];
				renderer.Data = component;
				renderer.gameObject.name = component.Type.ToString();
			}

			component = aod.GetSpecialComponent();
			renderer = _renderers[_renderers.Length-1];
			renderer.Data = component;
			renderer.gameObject.name = component.Type.ToString();
			// The special cell is usable only with an engineer whose main area is this one or
			// None. With no engineer, or one from another area, it is disabled. Only this cell's
			// availability is set here.
			renderer.IsUnavailable = ! (Engineer != null && ( Engineer.MainAOD == aod.AreaType || Engineer.MainAOD == SkillType.None));
		}
	}
}
