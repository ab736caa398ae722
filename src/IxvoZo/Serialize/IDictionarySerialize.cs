/*
 * Contract for converting an object to and from a string-keyed object dictionary.
 */
using System.Collections.Generic;

namespace IxvoZo.Serialize {
	public interface IDictionarySerialize {
		Dictionary<string, object> ToDictionary();

		void FromDictionary( Dictionary<string, object> data);
	}
}
