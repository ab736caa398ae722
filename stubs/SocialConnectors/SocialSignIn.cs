// Stand-in for the Facebook SDK and Google Play Games sign-in behind the game's social connectors (IxvoZo.Share): the signed-in user comes from the environment.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialConnectors
{
    /// <summary>
    /// Signs the player in to a social network as the user that the environment names:
    /// GAME_SOCIAL_USER_ID (unset: the player cancels the sign-in), GAME_SOCIAL_NICKNAME,
    /// GAME_SOCIAL_NAME, GAME_SOCIAL_SURNAME, GAME_SOCIAL_EMAIL.
    /// </summary>
    public class SocialSignIn
    {
        public bool isLoggedIn { get; private set; }

        public bool Login()
        {
            isLoggedIn = Setting("USER_ID") != null;
            return isLoggedIn;
        }

        public void Logout()
        {
            isLoggedIn = false;
        }

        /// <summary>
        /// The signed-in user: "id", "nickname", "name", "surname", "email"; null when signed out.
        /// </summary>
        public Dictionary<string, object> User()
        {
            if (!isLoggedIn)
            {
                return null;
            }
            return new Dictionary<string, object> {
                {"id", Setting("USER_ID")},
                {"nickname", Setting("NICKNAME")},
                {"name", Setting("NAME")},
                {"surname", Setting("SURNAME")},
                {"email", Setting("EMAIL")}
            };
        }

        /// <summary>
        /// The profile picture: a blank texture; null when signed out.
        /// </summary>
        public Texture2D Portrait()
        {
            return isLoggedIn ? new Texture2D(128, 128) : null;
        }

        private static string Setting(string name)
        {
            string value = Environment.GetEnvironmentVariable("GAME_SOCIAL_" + name);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
