using UnityEngine;
using IxvoZo.Serialize;


namespace IxvoZo.Share
{
	/**
	*	Data Base Model to return the social data base data
	*/
	public interface ISocialUser : IDictionarySerialize, ISerializable, IUnserializable
	{
		/// <summary>
		/// All fields are read-only; values arrive through FromDictionary or FromSerializedData.
		/// </summary>
		string SocialId{get;}
		string Name{get;}
		string Surname{get;}
		string Email{get;}
		string Nickname{get;}// Useful for G+ and Facebook
	}
}
