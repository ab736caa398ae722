namespace IxvoZo.Serialize
{
	/// <summary>
	/// Read-only; restoring goes through IUnserializable, which this interface does not include.
	/// </summary>
	public interface ISerializable
	{
		// se la classe é serializable deve implementare questa property che serializza tutta la classe
		string SerializedData { get; }
	}
}
