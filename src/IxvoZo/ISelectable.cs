/*
 * Contract for objects that can be selected, unselected and queried.
 */
using IxvoZo.Serialize;

namespace IxvoZo
{
	public interface ISelectable
	{
		void Select();
		void Unselect();
		bool IsSelected{ get; }
	}

	
}
