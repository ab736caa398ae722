/*
 * Generic car attribute holding base, current and maximum values. Only the currValue setter raises
 * eventChangeValue; the constructors and protected setters change values silently. SerializedData
 * writes the three values as a JSON object with the keys baseValue, currValue and maxValue, and
 * the string constructor reads them back by the same keys.
 */
using IPMiniJSON;
using IxvoZo.Serialize;
using System.Collections.Generic;

namespace PrineFen.Cars
{
    public class CommonCarAttribute<T> : ISerializable
    {
        public delegate void ChangeValue(T value);
        public event ChangeValue eventChangeValue;

        protected T _baseValue;
        protected T _maxValue;
        protected T _currValue;

        public T baseValue
        {
            get
            {
                return _baseValue;
            }
            protected set
            {
                _baseValue = value;
            }
        }

        public T maxValue
        {
            get
            {
                return _maxValue;
            }
            protected set
            {
                _maxValue = value;
            }
        }

        public T currValue
        {
            get
            {
                return _currValue;
            }
            set
            {
                _currValue = value;
                // Fires even when the new value equals the old one.
                if (eventChangeValue != null)
                    eventChangeValue(value);
            }
        }

        public CommonCarAttribute(T baseValue, T currLevel, T maxLevel)
        {
            _baseValue = baseValue;
            _currValue = currLevel;
            _maxValue = maxLevel;
        }

        public CommonCarAttribute(string serializedData)
        {
            // A missing key throws KeyNotFoundException from the dictionary indexer.
            Dictionary<string, object> data = Json.Deserialize(serializedData) as Dictionary<string, object>;
            _baseValue = (T)data["baseValue"];
            _currValue = (T)data["currValue"];
            _maxValue = (T)data["maxValue"];
        }

        public virtual string SerializedData
        {
            get
            {
                // Builds a new JSON string on each read.
                Dictionary<string, object> valuesRun = new Dictionary<string, object>();
                valuesRun.Add("baseValue", _baseValue);
                valuesRun.Add("currValue", _currValue);
                valuesRun.Add("maxValue", _maxValue);
                return IPMiniJSON.Json.Serialize(valuesRun);
            }
        }
    }
}
