using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using IxvoZo;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using PrineFen.Cars;

namespace DRAVINOR.Garage {
	public class GarageGraph : MonoBehaviour {

		/// <summary>
		/// One vertex per stat. The six index fields must be distinct values from 0 to 5.
		/// </summary>
		private const int NUM_SIDES = 6;
		private const int BORDER_THICKNESS = 6;

		[SerializeField]
		private int polygonPow = 5;

		[SerializeField]
		private int AccIndex;
		[SerializeField]
		private int RelIndex = 1;
		[SerializeField]
		private int DurIndex = 2;
		[SerializeField]
		private int BrkIndex = 3;
		[SerializeField]
		private int GriIndex = 4;
		[SerializeField]
		private int SpdIndex = 5;
		[SerializeField]
		private Text graphValue;
		[SerializeField]
		private Text pitStopTime;
		[SerializeField]
		private Text upgradeValue;
		[SerializeField]
		private UIPolygon polygonFill;
		[SerializeField]
		private UIPolygon polygonBorder;
		[SerializeField]
		private UIPolygon polygonUpgradeFill;
		[SerializeField]
		private UIPolygon polygonUpgradeBorder;

		ICar _car;
		ICar _upgradedCar;

		// Use this for initialization
		void Start () {

			polygonFill.sides = polygonBorder.sides = polygonUpgradeFill.sides = polygonUpgradeBorder.sides = NUM_SIDES;
			polygonBorder.thickness = polygonUpgradeBorder.thickness = (float)BORDER_THICKNESS;
			HidePreviewUpgradePolygon();
            // Invoked by name after 0.2s, so renaming Refresh silently stops the first draw.
            Invoke("Refresh", 0.2f);
        }

		public void Refresh(){
			ITeam team = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
			ICar car = InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.GetUpgradedCar( team );
			UpdatePolygon( car );
		}

		private void UpdatePolygon( ICar car ){

			// A stat at its base value draws at 30% of the radius, and one at its max draws at
			// full radius.
			float offset = 0.30f; //porcentaje del radio máximo por el que empezara la mínima

			//primero controlamos la aceleración
			float percent = Mathf.Pow( ( ( car.acceleration.currValue - car.acceleration.baseValue ) / ( car.acceleration.maxValue - car.acceleration.baseValue ) ), polygonPow );
  			// Caps at 1 so a stat above its max never draws past the outer radius.
  			float aux  = ( percent < 1 )? percent: 1;
			polygonFill.VerticesDistances[ AccIndex ] = polygonBorder.VerticesDistances[ AccIndex ] = offset + ( aux * (1f - offset) );

			//abordamos segundo la fiabilidad
			percent = Mathf.Pow( ( ( car.reliability.currValue - car.reliability.baseValue ) / ( car.reliability.maxValue - car.reliability.baseValue ) ), polygonPow );
			aux  = ( percent < 1 )? percent: 1;
			polygonFill.VerticesDistances[ RelIndex ] = polygonBorder.VerticesDistances[ RelIndex ] = offset + ( aux * (1f - offset) );

			//abordamos tercero la durabilidad
			percent = Mathf.Pow( ( ( car.tyreWear.currValue - car.tyreWear.baseValue ) / ( car.tyreWear.maxValue - car.tyreWear.baseValue ) ), polygonPow );
			aux  = ( percent < 1 )? percent: 1;
			polygonFill.VerticesDistances[ DurIndex ] = polygonBorder.VerticesDistances[ DurIndex ] = offset + ( aux * (1f - offset) );

			//pasamos a los frenos
			percent = Mathf.Pow( ( ( car.breaking.currValue - car.breaking.baseValue ) / ( car.breaking.maxValue - car.breaking.baseValue ) ), polygonPow );
			aux  = ( percent < 1 )? percent: 1;
			polygonFill.VerticesDistances[ BrkIndex ] = polygonBorder.VerticesDistances[ BrkIndex ] = offset + ( aux * (1f - offset) );

			//al agarre
			percent = Mathf.Pow( ( ( car.grip.currValue - car.grip.baseValue ) / ( car.grip.maxValue - car.grip.baseValue ) ), polygonPow );
			aux  = ( percent < 1 )? percent: 1;
			polygonFill.VerticesDistances[ GriIndex ] = polygonBorder.VerticesDistances[ GriIndex ] = offset + ( aux * (1f - offset) );

			//por último a la velocidad máxima
			percent = Mathf.Pow( ( ( car.maxSpeed.currValue - car.maxSpeed.baseValue ) / ( car.maxSpeed.maxValue - car.maxSpeed.baseValue ) ), polygonPow );
			aux  = ( percent < 1 )? percent: 1;
			polygonFill.VerticesDistances[ SpdIndex ] = polygonBorder.VerticesDistances[ SpdIndex ] = offset + ( aux * (1f - offset) );

			//actualizamos el polígono del fondo
			polygonFill.DrawPolygon( NUM_SIDES, polygonFill.VerticesDistances );

			//actualizamos el estado del fondo
			polygonFill.SetAllDirty();

			//actualizamos el borde del polígono disminuido
			polygonBorder.DrawPolygon( NUM_SIDES, polygonBorder.VerticesDistances );

			//actualizamos el estado del fondo
			polygonBorder.SetAllDirty();

			//el texto con el porcentaje general pondrá de máximo 100 el coche con todas las estadísticas al máximo
			//no se calculará con los nuevos pivotes.

			//sumamos los deltas de cada estadística del coche actual
			float deltaMax = car.acceleration.maxValue + car.reliability.maxValue + car.breaking.maxValue + car.grip.maxValue + car.maxSpeed.maxValue
				- ( car.acceleration.baseValue + car.reliability.baseValue + car.breaking.baseValue + car.grip.baseValue + car.maxSpeed.baseValue );
			float deltaCurrent = car.acceleration.currValue + car.reliability.currValue + car.breaking.currValue + car.grip.currValue + car.maxSpeed.currValue
				- ( car.acceleration.baseValue + car.reliability.baseValue + car.breaking.baseValue + car.grip.baseValue + car.maxSpeed.baseValue );;

			graphValue.text = ((int)Mathf.Round( deltaCurrent * 100 / deltaMax )).ToString();

			// Shown as stored, with no rounding.
			pitStopTime.text = car.pitStopTime.currValue + "s";
		}

		/*	Ocultamos el polígono previo al upgrade y el valor drentro del gráfico
		 */
		public void HidePreviewUpgradePolygon(){
			polygonUpgradeFill.gameObject.SetActive( false );
			polygonUpgradeBorder.gameObject.SetActive( false );
			graphValue.gameObject.SetActive( true );
			upgradeValue.gameObject.SetActive( false );
		
		}
	}
}
