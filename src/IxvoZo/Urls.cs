/*
 * Folder path prefixes for sprite groups: garage components, country flags and radio orders.
 */
namespace IxvoZo {
	public class Urls {
		public const string GARAGE_COMPONENTS = "Sprites/GarageComponents/";
	    public const string COUNTRY_FLAGS = "Sprites/Flags/";
	    public const string RADIO_ORDERS = "Sprites/RadioOrders/";
	}
}
