/*
 * Callback signatures for the social connector calls: each receives the SocialResult, and the
 * portrait and user-info callbacks also get their payload.
 */
using UnityEngine;

namespace IxvoZo.Share
{
    /// <summary>
    /// The callbacks of InterfaceShareConnector.
    /// </summary>
    public class SocialDelegate
    {
        public delegate void CallbackLogin(SocialResult result);
        public delegate void CallbackShare(SocialResult result);
        public delegate void CallbackPortraitImage(SocialResult result, Texture2D texture);
        public delegate void CallbackUserInfo(SocialResult result, ISocialUser user);
    }
}
