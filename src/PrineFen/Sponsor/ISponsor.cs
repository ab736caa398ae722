/*
 * Read-only sponsor data: duration, turns left, name, photo and icon strings.
 */
using UnityEngine;

namespace PrineFen.Sponsor
{
	public interface ISponsor
	{
		int duration{ get;}
		int turnsLeft{ get;}
		string name{ get;}
		string photo{ get;}
		string icon{ get;}
		
	}
	
}
