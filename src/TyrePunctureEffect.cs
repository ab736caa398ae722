using UnityEngine;
using PrineFen.Garage;

/// <summary>
/// guasta le gomme
/// </summary>
public class TyrePunctureEffect:IRaceEventEffect {
	/// <summary>
	/// Punctures the fitted tyres. TyrePunctureEvent removes the effect again once the car is in
	/// the box.
	/// </summary>
	public ManagerialCar ApplyEffect(ManagerialCar c){
		c.SettedTyres.Puncture();
		return c;
	}
}
