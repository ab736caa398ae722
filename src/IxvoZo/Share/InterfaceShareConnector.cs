/*
 * Declares the social networks, the result codes and the connector contract. The contract covers
 * login, logout, link sharing, portrait and user info, each answered through a SocialDelegate
 * callback. isLoggedIn and UserData expose the session state.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace IxvoZo.Share
{
	public enum SocialType{
		none,
		facebook,
		googleplus
	}
	
	public enum SocialResultID
	{
		success, cancelled, error
	}
	
	public interface InterfaceShareConnector
	{
		bool isLoggedIn{get;}
		SocialType GetSocialType();
		
		void Login(SocialDelegate.CallbackLogin callback);

		void Logout();
		
		void Share(LinkToShare link, SocialDelegate.CallbackShare callback);
		
		void PortraitImage(SocialDelegate.CallbackPortraitImage callback);
		
		void UserInfo(SocialDelegate.CallbackUserInfo callback);
		// Return the last UserData from login or userinfo
		ISocialUser UserData{get;}
	}
}
