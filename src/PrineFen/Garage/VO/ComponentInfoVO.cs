/*
 * Display-ready data for one garage component. The type is fixed at construction; GetComponentInfo
 * fills the localised text fields and the sprite.
 */
using UnityEngine;

namespace PrineFen.Garage.VO
{
	public class ComponentInfoVO 
	{
		

		public ComponentInfoVO(ComponentType type) 
		{
			Type = type;
		}
		
		public ComponentType Type            { get; private set; }
		public string Name      { get; set; }
		public string Level    	{ get; set; }
		public string NextLevel { get; set; }
		public string Title     { get; set; }
		public string Description { get; set; }
		public string RoundsLeft { get; set; }
		public Sprite Image { get; set; }

		
	}
}
