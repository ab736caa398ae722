/*
 * Describes one circuit and maps it to and from a dictionary for JSON. numCurves travels under the
 * key circuitBends and circuitJsonFile under circuitRef.
 */
using IPMiniJSON;
using System.Collections.Generic;
using System;

namespace PrineFen.Circuit
{

    public class CircuitInfo : JsonSerializableModel
    {
        public string circuitName;

        public float lengthCircuitInMeter;
        public float lengthBoxInMeter;
        public int numCurves;
        public float lengthStraightInMeter;
        public float lengthCurvesInMeter;
        public int numLaps;

        public string circuitJsonFile;

        public string circuitEnvObjFile;

        public int round;

        public CircuitInfo ()
        {

        }

        /// <summary>
        /// round is written neither here nor read in FromDictionary, so it does not survive the
        /// dictionary round trip.
        /// </summary>
        public override Dictionary<string, object> ToDictionary ()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();

            d["circuitName"] = circuitName;
            d["lengthCircuitInMeter"] = lengthCircuitInMeter;
            d["lengthBoxInMeter"] = lengthBoxInMeter;
            d["circuitBends"] = numCurves;
            d["lengthStraightInMeter"] = lengthStraightInMeter;
            d["lengthCurvesInMeter"] = lengthCurvesInMeter;
            d["numLaps"] = numLaps;
            d["circuitRef"] = circuitJsonFile;
            d["circuitEnvObjFile"] = circuitEnvObjFile;

            return d;
        }

        public override void FromDictionary (Dictionary<string, object> data)
        {
            // circuitName, circuitBends and circuitRef are required and throw KeyNotFoundException
            // when absent. The lengths and the lap count default to 0 when their keys are missing.
            this.circuitName = Convert.ToString(data["circuitName"].ToString());
            this.lengthCircuitInMeter = data.ContainsKey("lengthCircuitInMeter") ? Convert.ToSingle(data["lengthCircuitInMeter"]) : 0;
            this.lengthBoxInMeter = data.ContainsKey("lengthBoxInMeter") ? Convert.ToSingle(data["lengthBoxInMeter"]) : 0;
            this.numCurves = Convert.ToInt32(data["circuitBends"]);
            this.lengthStraightInMeter = data.ContainsKey("lengthStraightInMeter") ? Convert.ToSingle(data["lengthStraightInMeter"]) : 0;
            this.lengthCurvesInMeter = data.ContainsKey("lengthCurvesInMeter") ? Convert.ToSingle(data["lengthCurvesInMeter"]) : 0;
            this.numLaps = data.ContainsKey("numLaps") ? Convert.ToInt32(data["numLaps"]) : 0;
            this.circuitJsonFile = data["circuitRef"].ToString();

            // Without this key, circuitEnvObjFile keeps whatever value it had before the call.
            if (data.ContainsKey("circuitEnvObjFile"))
                this.circuitEnvObjFile = data["circuitEnvObjFile"].ToString();
        }
    }

}
