/*
 * Shows Unity Ads video placements and reports the outcome through callbacks. Both show methods
 * store their callbacks in shared fields and start _WaitReadyAndShow, which waits for the
 * placement with the loading screen up. _HandleShowResult then routes the ShowResult to the stored
 * callback, so a second show request replaces the callbacks of one still waiting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class IPAdsManager : IxvoZo.InstantiatedSingleton<IPAdsManager>
{
	private System.Action _OnSuccess = null;
	private System.Action _OnError = null;
	private System.Action _OnSkipped = null;

	public void Init()
	{
	}

	/// <summary>
	/// A skipped rewarded video calls onError, so only a finished video counts as success.
	/// </summary>
	public void ShowRewardedVideo(System.Action onSuccess, System.Action onError)
	{
		_OnSuccess = onSuccess;
		_OnError = onError;
		_OnSkipped = onError;

		ShowOptions options = new ShowOptions();
		options.resultCallback = _HandleShowResult;
        StartCoroutine(_WaitReadyAndShow("rewardedVideo", options));
	}

	public void ShowVideo(System.Action onSuccess = null, System.Action onSkipped = null, System.Action onError = null)
	{
		_OnSuccess = onSuccess;
		_OnError = onError;
		_OnSkipped = onSkipped;

		ShowOptions options = new ShowOptions();
		options.resultCallback = _HandleShowResult;
        StartCoroutine(_WaitReadyAndShow("video", options));

	}

	private void _HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			if (_OnSuccess != null)
				_OnSuccess();
		}
		else if (result == ShowResult.Skipped)
		{
			if (_OnSkipped != null)
				_OnSkipped();
		}
		else if (result == ShowResult.Failed)
		{
			if (_OnError != null)
				_OnError();
		}
	}

    /// <summary>
    /// Polls once per frame until the placement is ready. If ads are unsupported, not initialised,
    /// or there is no network, it hides the loading screen and reports Failed instead of waiting.
    /// </summary>
    private IEnumerator _WaitReadyAndShow(string placementId, ShowOptions options)
    {
        LoadingScreen.Instance.Show(false);
        while ( !Advertisement.IsReady(placementId)) { 
            if (!Advertisement.isSupported || !Advertisement.isInitialized
                || Application.internetReachability == NetworkReachability.NotReachable)
            {
                LoadingScreen.Instance.Hide(false);
                _HandleShowResult(ShowResult.Failed);
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        LoadingScreen.Instance.Hide(false);
        Advertisement.Show(placementId, options);
    }

}
