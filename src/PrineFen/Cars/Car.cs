/*
 * Car model made of a ChampionshipLevel and seven float attributes. ToDictionary saves the level
 * as its enum name and each attribute as the JSON string of its SerializedData. FromDictionary
 * parses the level and rebuilds every attribute from its string with the matching constructor. The
 * string constructor hands the whole serialized text to FromSerializedData of
 * JsonSerializableModel, and ToString lists current values.
 */
using IxvoZo.Serialize;
using PrineFen.Teams;
using System.Collections.Generic;
using IPMiniJSON;

namespace PrineFen.Cars
{
    public class Car : JsonSerializableModel, ISerializable, IUnserializable, ICar
    {
        #region PROPIETATS

        /// <summary>
        /// Attribute objects are held by reference, and the setters are protected, so outside code
        /// changes them through each attribute's currValue.
        /// </summary>
        private ChampionshipLevel _level;
        private MaxSpeed _maxSpeed;
        private Acceleration _acceleration;
        private Grip _grip;
        private Reliability _reliability;
        private Breaking _breaking;
        private PitStopTime _pitStopTime;
        private TyreWear _tyreWear;

        #endregion

        #region GETTERS - SETTERS


        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public ChampionshipLevel level
        {
            get
            {
                return _level;
            }
            protected set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public MaxSpeed maxSpeed
        {
            get
            {
                return _maxSpeed;
            }
            protected set
            {
                _maxSpeed = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public Acceleration acceleration
        {
            get
            {
                return _acceleration;
            }
            protected set
            {
                _acceleration = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public Grip grip
        {
            get
            {
                return _grip;
            }
            protected set
            {
                _grip = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public Reliability reliability
        {
            get
            {
                return _reliability;
            }
            protected set
            {
                _reliability = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public Breaking breaking
        {
            get
            {
                return _breaking;
            }
            protected set
            {
                _breaking = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public PitStopTime pitStopTime
        {
            get
            {
                return _pitStopTime;
            }
            protected set
            {
                _pitStopTime = value;
            }
        }

        /// <summary>
        /// Propietats Base del cotxe
        /// </summary>
        public TyreWear tyreWear
        {
            get
            {
                return _tyreWear;
            }
            protected set
            {
                _tyreWear = value;
            }
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Stores the given attribute objects as they are, without copying them.
        /// </summary>
        public Car(ChampionshipLevel level_, MaxSpeed maxspeed_, Acceleration acceleration_, Grip grip_,
            Reliability reliability_, Breaking breaking_, PitStopTime pistopTime_, TyreWear tyreWear_)
        {
            _level = level_;
            _maxSpeed = maxspeed_;
            _acceleration = acceleration_;
            _grip = grip_;
            _reliability = reliability_;
            _breaking = breaking_;
            _pitStopTime = pistopTime_;
            _tyreWear = tyreWear_;
        }

        public Car(string serializedData)
        {
            FromSerializedData(serializedData);
        }

        #endregion

        #region METODES

        /// <summary>
        /// Passes the same attribute objects to the new Car, so the original and the clone share
        /// them: setting currValue on one car's grip changes the other's.
        /// </summary>
        public ICar Clone()
        {
            return new Car(level, maxSpeed, acceleration, grip, reliability, breaking, pitStopTime, tyreWear);
        }

        /// <summary>
        /// Builds a car of the given level whose every attribute has base, current and maximum
        /// values of 0.
        /// </summary>
        public static Car ZeroCar(ChampionshipLevel level)
        {
            return new Car(level, new MaxSpeed(0, 0, 0), new Acceleration(0, 0, 0),
                new Grip(0, 0, 0), new Reliability(0, 0, 0), new Breaking(0, 0, 0), new PitStopTime(0, 0, 0),
                new TyreWear(0, 0, 0));
        }

        /// <summary>
        /// Returns a fresh dictionary on each call; attribute values are nested JSON strings, not
        /// nested dictionaries, so a reader must parse them again.
        /// </summary>
        public override Dictionary<string, object> ToDictionary()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            // The key spellings here must match FromDictionary exactly, including
            // champioshipLevel.
            data.Add("champioshipLevel", _level.ToString());
            data.Add("maxSpeed", _maxSpeed.SerializedData);
            data.Add("acceleration", _acceleration.SerializedData);
            data.Add("grip", _grip.SerializedData);
            data.Add("reliability", _reliability.SerializedData);
            data.Add("breaking", _breaking.SerializedData);
            data.Add("pitStopTime", _pitStopTime.SerializedData);
            data.Add("tyreWear", _tyreWear.SerializedData);
            return data;
        }

        public override void FromDictionary(Dictionary<string, object> data)
        {
            // Enum.Parse throws if the stored name is not a ChampionshipLevel member, and the
            // indexer throws KeyNotFoundException for any missing key, so partial data fails
            // rather than leaving defaults.
            _level = (ChampionshipLevel)System.Enum.Parse(typeof(ChampionshipLevel), data["champioshipLevel"] as string);
            // Each attribute is replaced by a new object, so handlers on the old attributes'
            // eventChangeValue are not carried over.
            _maxSpeed = new MaxSpeed(data["maxSpeed"] as string);
            _acceleration = new Acceleration(data["acceleration"] as string);
            _grip = new Grip(data["grip"] as string);
            _reliability = new Reliability(data["reliability"] as string);
            _breaking = new Breaking(data["breaking"] as string);
            _pitStopTime = new PitStopTime(data["pitStopTime"] as string);
            _tyreWear = new TyreWear(data["tyreWear"] as string);
        }

        /// <summary>
        /// Shows only the currValue of each attribute, not the base or maximum values.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "Car level: {0};\nMaxSpeed: {1};\nAcc: {2};\nGrip: {3};\nRel: {4};\nBreak: {5};\nPit: {6};\nTyre Wear: {7}",
                new object[]
                {
                    _level.ToString(),
                    _maxSpeed.currValue.ToString(),
                    _acceleration.currValue.ToString(),
                    _grip.currValue.ToString(),
                    _reliability.currValue.ToString(),
                    _breaking.currValue.ToString(),
                    _pitStopTime.currValue.ToString(),
                    _tyreWear.currValue.ToString()
                });
        }
        #endregion
    }

}
