// Stands in for the social SDKs' connectors (Facebook, Google Play Games), which the game's code names but
// does not hold: a connector over the sign-in stand-in (stubs/SocialConnectors).
using System.Collections.Generic;
using SocialConnectors;
using UnityEngine;

namespace IxvoZo.Share
{
    /// <summary>
    /// The connector of one social network, over that network's sign-in service. Every call
    /// answers its callback at once.
    /// </summary>
    public class SocialConnector : InterfaceShareConnector
    {
        private SocialType _type;
        private SocialSignIn _signIn = new SocialSignIn();
        private SocialUser _user;

        public SocialConnector(SocialType type)
        {
            _type = type;
        }

        public bool isLoggedIn
        {
            get { return _signIn.isLoggedIn; }
        }

        public SocialType GetSocialType()
        {
            return _type;
        }

        /// <summary>
        /// Cancelled when the player does not sign in.
        /// </summary>
        public void Login(SocialDelegate.CallbackLogin callback)
        {
            callback(Result(_signIn.Login() ? SocialResultID.success : SocialResultID.cancelled));
        }

        public void Logout()
        {
            _signIn.Logout();
            _user = null;
        }

        public void Share(LinkToShare link, SocialDelegate.CallbackShare callback)
        {
            callback(Result(isLoggedIn ? SocialResultID.success : SocialResultID.error));
        }

        public void PortraitImage(SocialDelegate.CallbackPortraitImage callback)
        {
            callback(Result(isLoggedIn ? SocialResultID.success : SocialResultID.error), _signIn.Portrait());
        }

        public void UserInfo(SocialDelegate.CallbackUserInfo callback)
        {
            if (isLoggedIn)
            {
                _user = new SocialUser();
                _user.FromDictionary(_signIn.User());
            }
            callback(Result(isLoggedIn ? SocialResultID.success : SocialResultID.error), _user);
        }

        public ISocialUser UserData
        {
            get { return _user; }
        }

        private SocialResult Result(SocialResultID id)
        {
            SocialResult result = new SocialResult();
            result.resultID = id;
            result.type = _type;
            if (id == SocialResultID.error)
            {
                result.errorDescription = "Not signed in to " + _type;
            }
            return result;
        }
    }

    /// <summary>
    /// A signed-in social user, from the sign-in service's fields (id, name, surname, email, nickname).
    /// </summary>
    public class SocialUser : ISocialUser
    {
        private Dictionary<string, object> _data = new Dictionary<string, object>();

        public string SocialId { get { return Field("id"); } }
        public string Name { get { return Field("name"); } }
        public string Surname { get { return Field("surname"); } }
        public string Email { get { return Field("email"); } }
        public string Nickname { get { return Field("nickname"); } }

        public Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>(_data);
        }

        public void FromDictionary(Dictionary<string, object> data)
        {
            _data = new Dictionary<string, object>(data);
        }

        public string SerializedData
        {
            get { return IPMiniJSON.Json.Serialize(_data); }
        }

        public void FromSerializedData(string data)
        {
            FromDictionary((Dictionary<string, object>) IPMiniJSON.Json.Deserialize(data));
        }

        private string Field(string key)
        {
            object value;
            _data.TryGetValue(key, out value);
            return (string) value;
        }
    }
}
