using UnityEngine;
using PrineFen.Garage;

namespace DRAVINOR.Garage{

	/*	Estructura de datos a pasar como mensaje desde un item hasta su contenedor
	 * 	y contiene información sobre la celda pulsada. Se usará entre otros para la
	 * 	animación de la caja de mensajes.
	 */
	public struct GarageComponentData {

		public IGarageComponent component;
		public RectTransform rTransform;
		public GarageComponentRenderer renderer;

		/// <summary>
		/// Boxed when sent through SendMessageUpwards. The fields are references, so the receiver
		/// reaches the live tile and component.
		/// </summary>
		public GarageComponentData( IGarageComponent c, RectTransform t, GarageComponentRenderer r) {

			this.component = c;
			this.rTransform = t;
			this.renderer = r;

		}
	}
}
