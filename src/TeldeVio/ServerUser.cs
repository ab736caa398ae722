/*
 * Read-only user record built from the data object of a server response; ToDictionary throws, so
 * instances only come from FromDictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using IxvoZo;
using IxvoZo.Share;

namespace TeldeVio {
	public class ServerUser : JsonSerializableModel {

		string _id;
		string _name;
		string _surname;
		string _nickname;
		string _socialId;

		public ServerUser(Dictionary<string, object> data) {
			this.FromDictionary (data);
		}

		public string Id {
			get { return _id; }
		}

		public string Name {
			get { return _name; }
		}

		public string Surname {
			get { return _surname; }
		}

		public string Nickname {
			get { return _nickname; }
		}

		public string SocialId {
			get { return _socialId; }
		}
		
		#region implemented abstract members of JsonSerializableModel
		public override Dictionary<string, object> ToDictionary ()
		{
			throw new System.NotSupportedException ();
		}
		
		public override void FromDictionary (Dictionary<string, object> data)
		{
			// All five keys are required and a missing one throws KeyNotFoundException;
			// Convert.ToString turns a JSON null into an empty string.
			_id = System.Convert.ToString (data["_id"]);
			_name = System.Convert.ToString (data["name"]);
			_surname = System.Convert.ToString (data["surname"]);
			_nickname = System.Convert.ToString (data["nickname"]);
			_socialId = System.Convert.ToString (data["_socialId"]);
		}
		#endregion
	}
}
