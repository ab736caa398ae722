/*
 * Binary persistence needs a path id; JSON persistence adds a setter and a JSON round-trip.
 */
namespace Persistance {
	public interface PersistanceBinaryInterface {
		string GetPathID();
	}

	public interface PersistanceJSONInterface {
		string GetPathID();
		void SetPathID(string id);
		string GetJSONString();
		void DeserializeJSON(string jsonString);
	}
}
