/*
 * Settings overlay. Awake sets the music and effects switches from the stored volumes, and sets
 * the social switches from login state or saved social data. A click on a social switch that is on
 * logs out at once. A click on a switch that is off shows the loading screen and starts a callback
 * chain: login, then user info, then a server lookup of the social id, which registers a new user
 * on a 404. currShareButton carries the clicked switch through that chain, and every path that
 * ends the chain hides the loading screen.
 */
using MellaNo;
using IxvoZo;
using IxvoZo.Share;
using TeldeVio;
using Persistance;
using UnityEngine;
using UnityEngine.UI;

public class Settings : OverlayScreen
{
    public PlaceHolderUI titlePlaceholder;

    public SwitchButton music;
    public SwitchButton fx;
    public SwitchButton facebook;
    public SwitchButton google;
    public Text labelGameCenter;

    [SerializeField]
    private Button _termsAndConditions;
    [SerializeField]
    private Button _privacy;
    [SerializeField]
    private Button _contact;

	/// <summary>
	/// Set on each social click and read by the login callbacks; a second click before they return
	/// points them at the newer switch.
	/// </summary>
	private SwitchButton currShareButton;

	void Awake()
	{
        titlePlaceholder.eventLoadPlaceHolder += delegate(RectTransform prefab) {
            Title title = prefab.GetComponent<Title>();
            title.titleName = Translate.l("Settings.Title");
        };

        // Any stored volume above 0 counts as on.
        music.On = (Singleton<DradeVio.Settings.SettingsController>.Instance.MusicVolume > 0) ? true : false;
        fx.On = (Singleton<DradeVio.Settings.SettingsController>.Instance.FxVolume > 0) ? true : false;

        // A switch shows on when the user is logged in with that network or has social data stored
        // locally.
        facebook.On = InstantiatedSingleton<ShareManager>.Instance.IsLoggedWithSocial(SocialType.facebook) || InstantiatedSingleton<ShareManager>.Instance.HasLocalSocialData(SocialType.facebook);
        google.On = InstantiatedSingleton<ShareManager>.Instance.IsLoggedWithSocial(SocialType.googleplus) || InstantiatedSingleton<ShareManager>.Instance.HasLocalSocialData(SocialType.googleplus);

        // Force label text for Google Play
        labelGameCenter.text = "Google Play";
	}

	public override void EnterScreen()
	{
        screenType = OverlayScreens.Settings;
	}

	public override void LeaveScreen()
	{
	}
	
    public void OnClickMusic(SwitchButton button) {
        // Volume is all or nothing, 1 when on and 0 when off; it is applied to the audio manager,
        // stored in the settings, then saved.
        PrefabSingleton<AudioManager>.Instance.SetVolume((button.On) ? 1 : 0);
        Singleton<DradeVio.Settings.SettingsController>.Instance.MusicVolume = (button.On) ? 1 : 0;
        Singleton<DradeVio.Settings.SettingsController>.Instance.Save();
	}

    public void OnClickFx(SwitchButton button) {
        PrefabSingleton<AudioManager>.Instance.SetSFXVolume((button.On) ? 1 : 0);
        Singleton<DradeVio.Settings.SettingsController>.Instance.FxVolume = (button.On) ? 1 : 0;
        Singleton<DradeVio.Settings.SettingsController>.Instance.Save();
	}

    /// <summary>
    /// Share button event on settings
    /// </summary>
    /// <param name="button"></param>
	public void OnClickShare(SwitchButton button)
	{
        InterfaceShareConnector socialClient = null;
        SocialType socialType = SocialType.none;
        // Buttons other than the two social switches leave socialClient null, so the click only
        // records currShareButton.
        if (button == facebook) {
            socialClient = InstantiatedSingleton<ShareManager>.Instance.GetSocial(SocialType.facebook);
            socialType = SocialType.facebook;
        } else if (button == google) {
            socialClient = InstantiatedSingleton<ShareManager>.Instance.GetSocial(SocialType.googleplus);
            socialType = SocialType.googleplus;
        }
        else { // Anyone else than select a Social
            socialClient = null;
        }

        currShareButton = button;
        if (socialClient != null) {
            // A switch that is off starts a login, and one that is on logs out and removes the
            // saved social user.
            if (!button.On) { // Login
                LoadingScreen.Instance.Show(false);    

                socialClient.Login(HandleCallbackLogin);
            }
            else {  // Logout
                socialClient.Logout();
                InstantiatedSingleton<ShareManager>.Instance.RemoveSocialUser(socialType);
                button.On = false;
            }
        }
	}

	public void OnClickCredits()
	{
        Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Credits);
	}

    public void OnClickTerms() {        
        Application.OpenURL("https://termsfeed.com/terms-conditions/TERMS_DOCUMENT_ID");
    }

    public void OnClickPrivacy() {
        Application.OpenURL("https://www.iubenda.com/privacy-policy/PRIVACY_POLICY_ID");
    }

    public void OnClickContact() {
        Application.OpenURL("mailto:info@studio.example");
    }

    #region [Social Login Handling]
    private void HandleCallbackLogin(SocialResult result) {
        // An error or a cancel turns the switch off and hides the loading screen; any other result
        // keeps loading shown and asks for user info, which UserInfoResult handles.
        if (result.resultID == SocialResultID.error) {
			currShareButton.On = false;
            Debug.LogWarning(result.errorDescription);
			LoadingScreen.Instance.Hide(false);
        }
        else if (result.resultID != SocialResultID.cancelled) { 
                InstantiatedSingleton<ShareManager>.Instance.GetSocial(result.type).UserInfo(UserInfoResult); ;
        }
        else {
            currShareButton.On = false;
			LoadingScreen.Instance.Hide(false);
        }
    }

    public void UserInfoResult(SocialResult result, ISocialUser info) {
        InterfaceShareConnector socialClient = InstantiatedSingleton<ShareManager>.Instance.GetSocial(result.type);
        if (result.resultID == SocialResultID.error) {
            currShareButton.On = false;
			socialClient.Logout();
			Debug.LogWarning(result.errorDescription);
			LoadingScreen.Instance.Hide(false);
        }
        else if (result.resultID != SocialResultID.cancelled) { // Login Success
            // A null nickname is stored as "Unknown".
            string nick = "Unknown";
            if (info.Nickname != null) {
                nick = info.Nickname;
            }
            InstantiatedSingleton<UserState>.Instance.CurrentUser.Nickname = nick;
            currShareButton.On = true;

			// The switch is turned on and the social user saved before the server replies; a
			// server failure other than 404 only hides the loading screen and leaves both as they
			// are.
			InstantiatedSingleton<ShareManager>.Instance.SaveSocialUser(result.type);

			// Override device user from server registered user
			Server.CheckSocialLogin(result.type, info.SocialId, delegate (ServerUser suser) {
				// Saved user id in device!
				PlayerPrefs.SetString("userver_id", suser.Id);
				LoadingScreen.Instance.Hide(false);
			}, delegate(IPServerError error) {
				// A 404 means the server has no account for this social id, so a new user is
				// registered. A failure with no error body comes as null.
				if (error != null && error.IsStatus(404)) // Register user!
				{
                    // The 404 path registers the social user and stores the returned id under the
                    // same key as a found user.
                    Server.RegisterUser(info, result.type, delegate (ServerUser suser) {
						// Saved user id in device!
						PlayerPrefs.SetString("userver_id", suser.Id);
						LoadingScreen.Instance.Hide(false);
					}, delegate (IPServerError error1){
						// A failed registration only hides the loading screen.
						LoadingScreen.Instance.Hide(false);
					});
				}
				else
				{
					// Hide waiting overlay!
					LoadingScreen.Instance.Hide(false);
				}
			});
        }
        else // Login cancelled
        {
            currShareButton.On = false;
			LoadingScreen.Instance.Hide(false);
        }
    }
    #endregion
}
