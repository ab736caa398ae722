namespace IxvoZo.Serialize
{
	/// <summary>
	/// FromSerializedData returns void, so it acts on the instance it is called on.
	/// </summary>
	public interface IUnserializable
	{
		// questo metodo serve per creare una istanza di questa classe da una stringa serializzata
		void FromSerializedData( string data );

	}
}
