/*
 * View data for one skill bonus of a garage component. Type and skill number are fixed at
 * construction; GetSkillBonus fills the title and formatted bonus text.
 */
using UnityEngine;

namespace PrineFen.Garage.VO
{
	public class SkillBonusVO 
	{
		

		public SkillBonusVO(ComponentType type, SkillNumber number) 
		{
			Type = type;
			Number = number;
		}
		
		
		public ComponentType Type            { get; private set; }
		public SkillNumber Number 			 { get; private set; }
		
		public bool ShowUpgrade 	{ get; set; }
		public string Title      	{ get; set; }
		public string Bonus    		{ get; set; }
	}
}
