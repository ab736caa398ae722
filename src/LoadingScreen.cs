/*
 * Keeps one loading overlay under the over-UI canvas and shows or hides it, with an optional fade
 * of its CanvasGroup through DOTween. Awake and OnDestroy keep the static reference pointing at
 * the live object. Entering the screen starts the loading sound, and leaving stops it.
 */
using MellaNo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScreen : OverUIScreen
{

    static LoadingScreen _instance = null;
    public static LoadingScreen Instance
    {
        get
        {
            if (_instance == null)
            {
                // Passing true includes inactive children, so a hidden loading screen is found
                // instead of being created again.
                _instance = IxvoZo.Singleton<ScreenManager>.Instance.OverUICanvas.GetComponentInChildren<LoadingScreen>(true);

                if (_instance == null)
                {
                    // The prefab is loaded from Resources only when no instance exists under the
                    // canvas.
                    LoadingScreen destroyScreen = Resources.Load<LoadingScreen>("OverUIScreens/LoadingScreen");
                    destroyScreen = Instantiate(destroyScreen);
                    destroyScreen.name = typeof(LoadingScreen).ToString();
                    destroyScreen.transform.SetParent(IxvoZo.Singleton<ScreenManager>.Instance.OverUICanvas.transform, false);
                    _instance = destroyScreen.GetComponent<LoadingScreen>();
                    // _cg is also set here, so Show and Hide have the CanvasGroup even if Awake
                    // has not run yet.
                    _instance._cg = destroyScreen.GetComponent<CanvasGroup>();
                }
            }

            return _instance;
        }
    }

    private CanvasGroup _cg;

    void Awake()
    {
        _instance = this;
        _cg = GetComponent<CanvasGroup>();

    }

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public override void EnterScreen()
    {
        screenType = OverUIScreens.LoadingScreen;
        AudioConfiguration.instance.loading.Play();
    }

    public override void LeaveScreen()
    {
        AudioConfiguration.instance.loading.Stop();
    }

    public void Show(bool animating = false)
    {
        // An animated show starts fully transparent, moves the overlay in front of its siblings,
        // then fades in over 0.5 s. A non-animated show activates the overlay and sets alpha to 1.
        if (animating)
        {
            _cg.alpha = 0;
            gameObject.SetActive(true);
            GetComponent<RectTransform>().SetAsLastSibling();
            _cg.DOFade(1f, 0.5f);
        }
        else
        {
            _cg.alpha = 1f;
            gameObject.SetActive(true);
        }
    }

    public void Hide(bool animating = false)
    {
        if (animating)
        {
            // The object is deactivated only when the fade ends. A non-animated hide deactivates
            // it at once and leaves alpha unchanged.
            _cg.DOFade(0f, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
