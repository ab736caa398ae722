/*
 * Fills a public list with four circuits described by fixed values when Awake runs and IsInstanced
 * returns false. Each circuit is written as a dictionary of named fields and parsed by
 * CircuitInfo.FromDictionary. The circuits differ only in name and lap count.
 */
using System.Collections.Generic;
using UnityEngine;
using IxvoZo;
using PrineFen.Circuit;

namespace DradeVio.Circuit {
	public class CircuitsDataController : Singleton<CircuitsDataController> {

		/// <summary>
		/// Filled only by Awake; starts empty.
		/// </summary>
		public List<CircuitInfo> circuitsInfo = new List<CircuitInfo> ();

		void Awake () {
			//hardcoded data
			if (!Singleton<CircuitsDataController>.IsInstanced ()) {
				// Both variables are reused, but each circuit gets a fresh CircuitInfo and
				// dictionary, so the list entries stay distinct objects.
				CircuitInfo ck;
				Dictionary<string, object> circuitInfoDic;
				//create the circuits
				ck = new CircuitInfo ();
				circuitInfoDic = new Dictionary<string, object> ();
				circuitInfoDic ["circuitName"] = "Circuit 1";
				circuitInfoDic ["lengthCircuitInMeter"] = 1;
				circuitInfoDic ["lengthBoxInMeter"] = 1;
				circuitInfoDic ["numCurves"] = 1;
				circuitInfoDic ["lengthStraightInMeter"] = 1;
				circuitInfoDic ["lengthCurvesInMeter"] = 1;
				circuitInfoDic ["numLaps"] = 21;
				circuitInfoDic ["circuitJson"] = "jsonFile";
				ck.FromDictionary (circuitInfoDic);
				circuitsInfo.Add (ck);

				ck = new CircuitInfo ();
				circuitInfoDic = new Dictionary<string, object> ();
				circuitInfoDic ["circuitName"] = "Circuit 2";
				circuitInfoDic ["lengthCircuitInMeter"] = 1;
				circuitInfoDic ["lengthBoxInMeter"] = 1;
				circuitInfoDic ["numCurves"] = 1;
				circuitInfoDic ["lengthStraightInMeter"] = 1;
				circuitInfoDic ["lengthCurvesInMeter"] = 1;
				circuitInfoDic ["numLaps"] = 22;
				circuitInfoDic ["circuitJson"] = "jsonFile";
				ck.FromDictionary (circuitInfoDic);
				circuitsInfo.Add (ck);

				ck = new CircuitInfo ();
				circuitInfoDic = new Dictionary<string, object> ();
				circuitInfoDic ["circuitName"] = "Circuit 3";
				circuitInfoDic ["lengthCircuitInMeter"] = 1;
				circuitInfoDic ["lengthBoxInMeter"] = 1;
				circuitInfoDic ["numCurves"] = 1;
				circuitInfoDic ["lengthStraightInMeter"] = 1;
				circuitInfoDic ["lengthCurvesInMeter"] = 1;
				circuitInfoDic ["numLaps"] = 23;
				circuitInfoDic ["circuitJson"] = "jsonFile";
				ck.FromDictionary (circuitInfoDic);
				circuitsInfo.Add (ck);

				ck = new CircuitInfo ();
				circuitInfoDic = new Dictionary<string, object> ();
				circuitInfoDic ["circuitName"] = "Circuit 4";
				circuitInfoDic ["lengthCircuitInMeter"] = 1;
				circuitInfoDic ["lengthBoxInMeter"] = 1;
				circuitInfoDic ["numCurves"] = 1;
				circuitInfoDic ["lengthStraightInMeter"] = 1;
				circuitInfoDic ["lengthCurvesInMeter"] = 1;
				circuitInfoDic ["numLaps"] = 24;
				circuitInfoDic ["circuitJson"] = "jsonFile";
				ck.FromDictionary (circuitInfoDic);
				circuitsInfo.Add (ck);
			}
		}
	}
}
