/*
 * Base for models that round-trip through JSON text. Subclasses supply ToDictionary and
 * FromDictionary. SerializedData and FromSerializedData convert between those dictionaries and a
 * JSON string with Json.Serialize and Json.Deserialize.
 */
using UnityEngine;
using IxvoZo;
using System.Collections.Generic;
using IPMiniJSON;

public abstract class JsonSerializableModel : IxvoZo.Serialize.ISerializable, IxvoZo.Serialize.IUnserializable 
{
    public string SerializedData {
        get	{
            var data = ToDictionary();
            string serialized = Json.Serialize(data);
            return serialized;
        }
    }

    public abstract Dictionary<string, object> ToDictionary();
    
    public void FromSerializedData(string data)
    {
        // The direct cast needs the JSON root to be an object; a root such as an array makes this
        // cast throw before FromDictionary runs.
        var deserialized = (Dictionary<string, object>) Json.Deserialize(data);
        FromDictionary(deserialized);
    }

    public abstract void FromDictionary(Dictionary<string, object> data);
}
