/*
 * Read-only error record built from the error object of a server JSON response, exposing its
 * numeric status and code for comparison with the constants in Server through IsStatus and IsCode;
 * ToDictionary throws.
 */
using UnityEngine;
using System.Collections.Generic;
using IxvoZo;

namespace TeldeVio {
	public class IPServerError : JsonSerializableModel {

		private int _status;
		private int _code;

		public IPServerError(Dictionary<string, object> data) {
			this.FromDictionary (data);
		}

		public int Status {
			get {
				return _status;
			}
		}

		public int Code {
			get {
				return _code;
			}
		}

		public bool IsCode (int code) {
			return (_code == code);
		}

		public bool IsStatus (int status) {
			return (_status == status);
		}

		#region implemented abstract members of JsonSerializableModel
		public override Dictionary<string, object> ToDictionary ()
		{
			throw new System.NotSupportedException ();
		}
		
		public override void FromDictionary (Dictionary<string, object> data)
		{
			// Both keys are required; a missing one throws KeyNotFoundException.
			_status = System.Convert.ToInt32 (data["status"]);
			_code = System.Convert.ToInt32 (data["code"]);
		}
		#endregion
	}
}
