/*
 * Sends social-user check and registration requests to the game server as JSON POST bodies through
 * the shared Http singleton and turns the reply into callbacks. In the success callback, the body
 * must be a JSON object whose success flag chooses between building a ServerUser from data for
 * OnComplete and an IPServerError from error for OnError. The failure callback parses leniently
 * and may pass null to OnError when the body holds no error object. Both callbacks are optional.
 */
using UnityEngine;
using System.Collections.Generic;
using IxvoZo.Share;

namespace TeldeVio {
	public class Server {
		public const string BASE_URL = "https://gameserver.example/api";
		/// <summary>
		/// The base is read from the GAME_SERVER_URL environment variable on every access, falling
		/// back to BASE_URL only when the variable is unset; an empty value is used as is.
		/// </summary>
		private static string CHECK_SOCIAL_USER_PATH { get { return (System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? BASE_URL) + "/users/checkSocial"; } }
		private static string REGISTER_SOCIAL_USER_PATH { get { return (System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? BASE_URL) + "/users/registerSocial"; } }

		/// <summary>
		/// Numeric status and code values that callers can match against IPServerError through
		/// IsStatus and IsCode.
		/// </summary>
		public const int HTTP_SERVER_ERROR = 500;
		
		public const int ERROR_BAD_REQUEST = 400;
		public const int ERROR_UNAUTHORIZED = 401;
		public const int ERROR_NOT_FOUND = 404;
		public const int ERROR_REQUEST_FORMAT_INVALID = 406;

		public const int ERROR_CUSTOM_GENERIC = 1;
		public const int ERROR_CUSTOM_INVALID_EMAIL = 2;
		public const int ERROR_CUSTOM_DUPLICATED_EMAIL = 3;
		public const int ERROR_CUSTOM_NOT_VERIFIED_USER = 6;

		public const int SUCCESS_OK = 200;
		public const int SUCCESS_CREATED = 201;
		public const int SUCCESS_RESET_PW = 202;
		
		public static void CheckSocialLogin (SocialType sType, string socialId, System.Action<ServerUser> OnComplete, System.Action<IPServerError> OnError) {
			// The social type is sent as its integer value.
			Dictionary<string, object> postReq = new Dictionary<string, object>() {
				{"socialType", (int) sType},
				{"socialId", socialId}
			};

			IxvoZo.InstantiatedSingleton<IxvoZo.Http>.Instance.RESTCallWWWPOST(CHECK_SOCIAL_USER_PATH, 
                                                     new Dictionary<string, string>(),
                                                     IPMiniJSON.Json.Serialize(postReq),
                                                     delegate (WWW www) {
				// Direct cast: a body that is not a JSON object throws InvalidCastException, and a
				// missing success key throws KeyNotFoundException, inside this callback.
				Dictionary<string, object> serverResponse = (Dictionary<string, object>) IPMiniJSON.Json.Deserialize(www.text);
				
				if (System.Convert.ToBoolean (serverResponse["success"])) {
					ServerUser userData = new ServerUser ((Dictionary<string, object>) serverResponse["data"]);
					
					if (OnComplete != null) {
						OnComplete(userData);
					}
				} else {
					IPServerError serverError = new IPServerError((Dictionary<string, object>) serverResponse["error"]);
					
					if (OnError != null) {
						OnError (serverError);
					}
				}
			}, delegate (WWW www, IxvoZo.ResponsePackage rp) {	
				// The as cast means a non-object body, or one without an error object, yields a
				// null IPServerError instead of an exception.
				Dictionary<string, object> serverResponse = IPMiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
				Dictionary<string, object> errorData = (serverResponse != null && serverResponse.ContainsKey("error")) ? serverResponse["error"] as Dictionary<string, object> : null;
				IPServerError serverError = errorData != null ? new IPServerError(errorData) : null;
				
				if (OnError != null) {
					OnError (serverError);
				}
			});
		}

		public static void RegisterUser (IxvoZo.Share.ISocialUser user, SocialType sType, System.Action<ServerUser> OnComplete, System.Action<IPServerError> OnError) {
			// Unlike the check call, the social fields use underscore-prefixed keys; the social id
			// key matches the one ServerUser reads back.
			Dictionary<string, object> postReq = new Dictionary<string, object> () {
				{"_socialId", user.SocialId},
				{"_socialType", (int) sType},
				{"name", user.Name},
				{"surname", user.Surname},
				{"nickname", user.Nickname},
				{"email", user.Email}
			};
			
			IxvoZo.InstantiatedSingleton<IxvoZo.Http>.Instance.RESTCallWWWPOST(REGISTER_SOCIAL_USER_PATH, 
			                                         new Dictionary<string, string>(),
			                                         IPMiniJSON.Json.Serialize(postReq),
			                                         delegate (WWW www) {
				// Same response handling as CheckSocialLogin: the success flag chooses between
				// ServerUser and IPServerError.
				Dictionary<string, object> serverResponse = (Dictionary<string, object>) IPMiniJSON.Json.Deserialize(www.text);
				
				if (System.Convert.ToBoolean (serverResponse["success"])) {
					ServerUser userData = new ServerUser ((Dictionary<string, object>) serverResponse["data"]);
					
					if (OnComplete != null) {
						OnComplete(userData);
					}
				} else {
					IPServerError serverError = new IPServerError((Dictionary<string, object>) serverResponse["error"]);
					
					if (OnError != null) {
						OnError (serverError);
					}
				}
			}, delegate (WWW www, IxvoZo.ResponsePackage rp) {	
				Dictionary<string, object> serverResponse = IPMiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
				Dictionary<string, object> errorData = (serverResponse != null && serverResponse.ContainsKey("error")) ? serverResponse["error"] as Dictionary<string, object> : null;
				IPServerError serverError = errorData != null ? new IPServerError(errorData) : null;
				
				if (OnError != null) {
					OnError (serverError);
				}
			});
		}
	}
}
