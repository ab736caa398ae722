/*
 * Connectors are built on first need and kept in one map, while the linked flags live apart in
 * PlayerPrefs, so setting a flag neither signs in nor out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxvoZo.Share
{
    /// <summary>
    /// Hands out the connector of each social network, and remembers on the device which networks
    /// the player linked (PlayerPrefs "social_&lt;type&gt;").
    /// </summary>
    public class ShareManager : InstantiatedSingleton<ShareManager>
    {
        private Dictionary<SocialType, InterfaceShareConnector> _connectors;

        public void InitData()
        {
            // Replaces any earlier map, so connectors handed out before are no longer returned.
            _connectors = new Dictionary<SocialType, InterfaceShareConnector>() {
                {SocialType.facebook, new SocialConnector(SocialType.facebook)},
                {SocialType.googleplus, new SocialConnector(SocialType.googleplus)}
            };
        }

        /// <summary>
        /// Null for SocialType.none.
        /// </summary>
        public InterfaceShareConnector GetSocial(SocialType type)
        {
            // Built lazily, so GetSocial works without an earlier InitData call.
            if (_connectors == null)
            {
                InitData();
            }
            InterfaceShareConnector connector;
            _connectors.TryGetValue(type, out connector);
            return connector;
        }

        public bool IsLoggedWithSocial(SocialType type)
        {
            // Needs a network that has a connector, because GetSocial's result is read without a
            // null check.
            return GetSocial(type).isLoggedIn;
        }

        public bool HasLocalSocialData(SocialType type)
        {
            // The key is built from the enum name, such as "social_facebook", and a missing key
            // reads as 0, meaning not linked.
            return PlayerPrefs.GetInt("social_" + type, 0) != 0;
        }

        public void SaveSocialUser(SocialType type)
        {
            PlayerPrefs.SetInt("social_" + type, 1);
        }

        public void RemoveSocialUser(SocialType type)
        {
            PlayerPrefs.SetInt("social_" + type, 0);
        }
    }
}
