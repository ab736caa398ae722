/*
 * Runs a Facebook sign-in as a chain of callbacks: login, then user info, then the portrait
 * picture. It stores the nickname and picture in UserState. At the end it opens team creation
 * through the UserRegistration screen found in the scene.
 */
using IxvoZo;
using IxvoZo.Share;
using UnityEngine;
using UnityEngine.UI;
public class ShareStartMenu : MonoBehaviour
{
    public Button loginButton;

    UserRegistration userRegistration;

    void Awake()
    {
        loginButton.gameObject.SetActive(true);
        
        userRegistration = FindObjectOfType<UserRegistration>();
    }

    public void Login()
    {
        ShareManager.Instance.GetSocial(SocialType.facebook).Login(LoginResult);
    }

    public void Logout()
    {
        ShareManager.Instance.GetSocial(SocialType.facebook).Logout();
    }

    /// <summary>
    /// An error logs a warning and a cancel is ignored; in both cases the chain stops here, before
    /// team creation.
    /// </summary>
    public void LoginResult(SocialResult result)
    {
        if (result.resultID == SocialResultID.error)
        {
            Debug.LogWarning(result.errorDescription);
        }
        else if (result.resultID != SocialResultID.cancelled)
        {
            ShareManager.Instance.GetSocial(SocialType.facebook).UserInfo(UserInfoResult);
        }
    }

    public void UserInfoResult(SocialResult result, ISocialUser info)
    {
        if (result.resultID == SocialResultID.error)
        {
            Debug.LogWarning(result.errorDescription);
        }
        else if (result.resultID != SocialResultID.cancelled)
        {
            // Falls back to "Unknown" when the profile has no nickname.
            string name = "Unknown";

            if (info.Nickname != null)
            {
                name = info.Nickname;
            }
            UserState.Instance.CurrentUser.Nickname = name;

            ShareManager.Instance.GetSocial(SocialType.facebook).PortraitImage(PictureResult);
        }
    }

    /// <summary>
    /// Team creation runs at the end whatever the result. A sprite pivoted at its centre is made
    /// whenever a texture is present and the request was not cancelled.
    /// </summary>
    public void PictureResult(SocialResult result, Texture2D texture)
    {
        if (result.resultID == SocialResultID.error)
        {
            Debug.LogWarning(result.errorDescription);
        }

        if (result.resultID != SocialResultID.cancelled && texture != null)
        {
            UserState.Instance.picture = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        userRegistration.CreateTeamBtn();
    }
}
