/*
 * Title menu with new-career and continue buttons. It fades in on entry, and on the escape key it
 * saves and quits when nothing sits above it. On start, a loaded user still on the first turn goes
 * straight to championship selection. New career either resets a saved career after confirmation
 * or goes straight to team setup. Continue loads the dashboard scene or plays the current turn.
 */
using DG.Tweening;
using MellaNo;
using DRAVINOR.GenericModalMessage;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class StartAppMenu : NavigationScreen
{
    [SerializeField]
    private Button _newCareer;
    [SerializeField]
    private Button _continue;

    private bool _isUserLoaded;
    private CanvasGroup _cg;

    protected override void Awake()
    {
        base.Awake();

        _cg = GetComponent<CanvasGroup>();
        // Starts invisible; EnterScreen fades it in.
        _cg.alpha = 0;

        if (SceneSingleton<KeyListener>.IsInstanced())
        {
            // Removing first means the handler is attached at most once.
            SceneSingleton<KeyListener>.Instance.onEscapePress -= KeyListener_Instance_onEscapePress;
            SceneSingleton<KeyListener>.Instance.onEscapePress += KeyListener_Instance_onEscapePress;
        }
    }

    void KeyListener_Instance_onEscapePress()
    {
        // Saves and quits only when this menu is the current screen and no modal, overlay or
        // over-UI screen is open; otherwise escape is ignored here.
        if (ScreenManager.Instance.CurrentScreenType == GameScreens.StartAppMenu && ScreenManager.Instance.CurrentModal == null && ScreenManager.Instance.CurrentOverlay == null && ScreenManager.Instance.CurrentOverUI == null)
        {
            AppController.Instance.SaveStates();
            Application.Quit();
        }
    }

    void OnDestroy()
    {
        if (SceneSingleton<KeyListener>.IsInstanced())
        {
            // Detaches so the singleton does not call into a destroyed menu.
            SceneSingleton<KeyListener>.Instance.onEscapePress -= KeyListener_Instance_onEscapePress;
        }
    }

    protected override void Start()
    {
        base.Start();

        // A user counts as loaded only when UserState is loaded and the user has a team. This flag
        // drives both buttons and the new-career flow.
        _isUserLoaded = UserState.Instance.IsLoaded && UserState.Instance.CurrentUser.HasTeam();

        // Skips Refresh, since championship selection replaces this menu.
        if (_isUserLoaded && InstantiatedSingleton<TurnController>.Instance.TotalTurns == 1)
        {
            ScreenManager.Instance.ChangeScreen(GameScreens.ChampionshipSelection, false, null, true);
            return;
        }

        Refresh();
    }

    public override void EnterScreen()
    {
        screenType = GameScreens.StartAppMenu;
        stackScreens.Clear();

        base.EnterScreen();

        _cg.alpha = 0;

        // The fade starts one frame later, after alpha was set to 0, and lasts 0.5 seconds.
        Utils.CallWaitFrameCoroutine(() =>
        {
            _cg.DOFade(1, 0.5f);
        });

        Utils.CallDelayCoroutine(() =>
        {
            AudioConfiguration.instance.dashboard.Play();
        },
        1, this);
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        base.LeaveScreen(newOne);
    }

    public void NewCarrerBtn()
    {
        if (_isUserLoaded)
        {
            if (UserState.Instance.CurrentUser.TutorialActive)
            {
                ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal,
                    new GenericModalMessageVO(Translate.l("Generic.Attention"),
                        Translate.l("Generic.MustCompleteTutorial"),
                        Translate.l("Generic.OK"),
                        null,
                        AppConfiguration.instance.defaultDecisionTimeSprite));
            }
            else
            {
                // Confirming resets all states behind a loading screen. It then flushes the sprite
                // cache, puts the Ford car in the 3D view, turns the tutorial off, saves and opens
                // MyTeam. Cancelling does nothing.
                ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal,
                    new GenericModalMessageVO(Translate.l("Generic.Attention"),
                        Translate.l("Generic.ResetCareer"),
                        Translate.l("Generic.OK"),
                        null,
                        AppConfiguration.instance.defaultDecisionTimeSprite, Translate.l("Generic.Cancel")),
                        () =>
                {
                    LoadingScreen.Instance.Show(false);
                    AppController.Instance.ResetStates(() =>
                    {

                        SpritesCache.Instance.Flush();
                        Car3DUI.Instance.SetCar(DriverCarIndex.Ford);
                        UserState.Instance.CurrentUser.TutorialActive = false;

                        UserState.Instance.SaveAll();
                        destroyWhenLeaves = true;

                        ScreenManager.Instance.ChangeScreen(GameScreens.MyTeam, false, null, true);
                        LoadingScreen.Instance.Hide(false);
                    });
                },
                () => 
                {
                
                });
            }
        }
        else
        {
            destroyWhenLeaves = true;

            ScreenManager.Instance.ChangeScreen(GameScreens.MyTeam, false, null, true);
        }
    }

    public void ContinueBtn()
    {
        // Past preseason on a FourthTurn, the dashboard is loaded only when the current track has
        // a reward to collect, flagged through returningFromRace; otherwise the turn is played in
        // place. Every other case loads the dashboard. In both loading paths the sprite caching
        // coroutine is run by LoadingScreenManager before the scene is shown.
        if (InstantiatedSingleton<TurnController>.Instance.currTurn.GetType() == typeof(FourthTurn) && InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn > InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason)
        {
            if (InstantiatedSingleton<ChampionshipController>.Instance.HasRewardForCurrentTrack())
            {
                Dashboard.returningFromRace = true;
                
                LoadingScreenManager.LoadScene(SceneIndexMap.Dashboard, AppController.Instance.LoadNeededSpritesToCache());
            }
            else
            {
                InstantiatedSingleton<TurnController>.Instance.currTurn.Play();
            }
        }
        else
            LoadingScreenManager.LoadScene(SceneIndexMap.Dashboard, AppController.Instance.LoadNeededSpritesToCache());

    }

    public void OnClickSettingsBtn()
    {
        ScreenManager.Instance.OpenOverlay(OverlayScreens.Settings);
    }

    public void OnClickSpeakerBtn()
    {
        Debug.Log("Click on Speaker");
    }

    public override void Refresh()
    {
        // New career is always available; continue needs a loaded user with a team.
        if (!_isUserLoaded)
        {
            _newCareer.interactable = true;
            _continue.interactable = false;
        }
        else
        {
            _newCareer.interactable = true;
            _continue.interactable = true;
        }
    }
}
