using UnityEngine;

namespace IxvoZo {
	/***************************************************
	 *  ENUMERAZIONI GENERALI
	 ***************************************************/
	public enum Choices
	{
		/// <summary>
		/// AsDefault is a third option beside Yes and No.
		/// </summary>
		Yes, No, AsDefault
	};

	public enum EnumLanguages
	{
		IT, EN
	};

	// questa struttura serve semplicemente per effettuare degli swap di valori ABCD in altri formati (o viceversa)
	internal struct ABCDStruct
	{
		/// <summary>
		/// Four 32-bit unsigned fields, sixteen bytes together under default sequential layout.
		/// </summary>
		public uint A;
		public uint B;
		public uint C;
		public uint D;
	};
}
