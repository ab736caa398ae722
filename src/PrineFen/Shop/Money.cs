/*
 * Price amount plus unit, with the display text chosen per unit.
 */
using UnityEngine;
using IxvoZo;

namespace PrineFen.Shop
{
	[System.Serializable]
	public class Money
	{
		public PriceUnit unit;
		public float qta;

		/// <summary>
		/// Store the value of the price retrieved from InApp store
		/// </summary>
		private string _storeQnt;

		public Money()
		{
		}
		
		public int IntQta
		{
			get {
				return (int)qta;
			}
		}

		public string QtaString
		{
			get {
				switch (unit) {
				case PriceUnit.hardCurrency:
					// Hard currency drops the fraction, so 12.9 shows as 12.
					return IntQta.ToString();
				case PriceUnit.realCurrency:
					if( !string.IsNullOrEmpty( _storeQnt ) ) {
						return _storeQnt;
					}
					return qta.ToString();
				case PriceUnit.softCurrency:
					return Formatters.KiloFormat(IntQta);
				default:
					return qta.ToString();

				}
			}
			set {
				// The setter stores only the store-supplied text and leaves qta unchanged. That
				// text is read back only for real currency.
				_storeQnt = value;
			}
		}
	}

}
