/*
 * Manages a Unity UI made of four canvas layers: one full-screen game screen at a time, a stack of
 * overlays, a stack of modals and a single over-UI screen. Each screen is loaded from a Resources
 * prefab whose path is the layer folder plus the enum or type name, parented under its canvas,
 * then started with EnterScreen. Switching game screens is two-phase: ChangeScreen stores the swap
 * in the leaving screen's OnTransition delegate and calls LeaveScreen, so the new screen is built
 * only when that delegate runs. Game screens kept alive for reuse sit in a dictionary keyed by
 * screen type, which ChangeScreen checks first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoZo;
using UnityEngine;
using DG.Tweening;
using Random = System.Random;

namespace MellaNo
{
    //Controls screens
    public class ScreenManager : Singleton<ScreenManager>
    {
        // Forces the Tutorial to show or hide, otherwise it depends of the App data (new installs for first time show the tutorial)
        // For debugging purposes only
        public Choices forceTutorial = Choices.AsDefault;

        public bool testing;

        /// <summary>
        /// One parent per layer: game screens go under _canvasRoot, overlays, modals and over-UI
        /// screens under their own canvases, so each layer stacks independently of the others.
        /// </summary>
        [SerializeField] GameObject _canvasRoot;
        [SerializeField] GameObject _overlayCanvas;
        [SerializeField] GameObject _modalCanvas;
        [SerializeField] GameObject _overUICanvas;

        /// <summary>
        /// Opened from Awake as the first screen.
        /// </summary>
        public GameScreens startingScreen;
        /// <summary>
        /// Set to the leaving screen's type just before a switch to a different screen type; it is
        /// left unchanged when the same screen is refreshed.
        /// </summary>
        [HideInInspector] public GameScreens _previousScreen;
        [HideInInspector] private GameScreen _currentScreen;
        /// <summary>
        /// Reading gives the top of _overlayQueue, or null when it is empty; assigning pushes
        /// instead of replacing, so each open stacks a new overlay and only CloseOverlay removes
        /// one.
        /// </summary>
        [HideInInspector]
        private OverlayScreen _currentOverlay
        {
            get { if (_overlayQueue.Count > 0) return _overlayQueue.Peek(); else return null; }
            set { _overlayQueue.Push(value); }
        }

        /// <summary>
        /// Same stack behaviour as _currentOverlay: assigning pushes onto _modalsQueue, reading
        /// peeks, and DismissModal pops.
        /// </summary>
        [HideInInspector]
        private ModalScreen _currentModal
        {
            get { if (_modalsQueue.Count > 0) return _modalsQueue.Peek(); else return null; }
            set { _modalsQueue.Push(value); }
        }

        /// <summary>
        /// Unlike overlays and modals this is a single slot, so opening a different over-UI screen
        /// simply overwrites the reference.
        /// </summary>
        [HideInInspector] private OverUIScreen _currentOverUI;

        /// <summary>
        /// Despite the names these are LIFO stacks: the most recently opened overlay or modal is
        /// the current one.
        /// </summary>
        private Stack<ModalScreen> _modalsQueue = new Stack<ModalScreen>();
        private Stack<OverlayScreen> _overlayQueue = new Stack<OverlayScreen>();

        /// <summary>
        /// Only Dispose touches this field in this class, resetting it to NONE.
        /// </summary>
        public static GameScreens GoToScreen = GameScreens.NONE;

        // contains all game screens to pre-load and keep in queue:
        Dictionary<GameScreens, GameScreen> _gameScreensQueue = new Dictionary<GameScreens, GameScreen>();

        DateTime _pausedTime = DateTime.UtcNow;

        // screen sizes
        private float _screenWidth = -1;
        /// <summary>
        /// Lazily reads the root canvas RectTransform width once, using -1 as the "not read yet"
        /// marker; replacing GameScreenCanvas later does not refresh the cached value.
        /// </summary>
        public float ScreenWidth
        {
            get
            {
                if (_screenWidth == -1)
                {
                    _screenWidth = _canvasRoot.GetComponent<RectTransform>().sizeDelta.x;
                }
                return _screenWidth;
            }
        }

        private float _screenHeight = -1;
        /// <summary>
        /// Cached the same way as ScreenWidth, from the root canvas sizeDelta.y.
        /// </summary>
        public float ScreenHeight
        {
            get
            {
                if (_screenHeight == -1)
                {
                    _screenHeight = _canvasRoot.GetComponent<RectTransform>().sizeDelta.y;
                }
                return _screenHeight;
            }
        }

        // aspect ratio
        private float _aspectRatio = 0;
        /// <summary>
        /// Computed once from the cached size, with 0 meaning "not computed"; for example a 1080 by
        /// 1920 canvas gives 0.5625.
        /// </summary>
        public float AspectRatio
        {
            get
            {
                if (_aspectRatio == 0)
                {
                    _aspectRatio = ScreenWidth / ScreenHeight;
                }
                return _aspectRatio;
            }
        }


        /// <summary>
        /// Not cached: recomputed on each read from the CanvasScaler reference width, so a
        /// 1080-wide canvas with a 720 reference width gives 1.5.
        /// </summary>
        public float AspectRatioFactor
        {
            get { return ScreenWidth / _canvasRoot.GetComponent<UnityEngine.UI.CanvasScaler>().referenceResolution.x; }
        }

        #region Properties

        /// <summary>
        /// The setters only swap the parent used for screens opened afterwards; screens already
        /// open stay under the old canvas.
        /// </summary>
        public GameObject GameScreenCanvas
        {
            get { return _canvasRoot; }
            set { _canvasRoot = value; }
        }

        public GameObject OverlayScreenCanvas
        {
            get { return _overlayCanvas; }
            set { _overlayCanvas = value; }
        }

        public GameObject ModalCanvas { get { return _modalCanvas; } set { _modalCanvas = value; } }
        public GameObject OverUICanvas { get { return _overUICanvas; } set { _overUICanvas = value; } }

        public GameScreen CurrentScreen { get { return _currentScreen; } }
        /// <summary>
        /// Dereferences _currentScreen directly, so it throws a NullReferenceException until the
        /// first screen has been entered.
        /// </summary>
        public GameScreens CurrentScreenType { get { return _currentScreen.screenType; } }

        /// <summary>
        /// Null when no overlay is open, since the property peeks an empty stack as null.
        /// </summary>
        public OverlayScreen CurrentOverlay { get { return _currentOverlay; } }
        public ModalScreen CurrentModal { get { return _currentModal; } }
        public OverUIScreen CurrentOverUI { get { return _currentOverUI; } }

        #endregion

        #region Scene State Changes (from master scene)

        /// <summary>
        /// Raised with (previous, new) before the leaving screen's LeaveScreen call, and only when
        /// switching between two different screen types; the very first screen does not raise it.
        /// </summary>
        public static event Action<GameScreens, GameScreens> OnChangingGameScreens;

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// The first ChangeScreen is not called directly here but passed to
        /// Utils.CallWaitFrameCoroutine with a frame count of 2.
        /// </summary>
        void Awake()
        {
            Utils.CallWaitFrameCoroutine(delegate() { ChangeScreen(startingScreen); }, 2);
        }

        void Update()
        {
        }

        #endregion

        #region API

        /// <summary>
        /// Check if screen is loaded in screen queue
        /// </summary>
        public bool IsScreenLoaded(GameScreens s)
        {
            return _gameScreensQueue.ContainsKey(s);
        }

        /// <summary>
        /// Only forgets the cached entry; the screen's GameObject is not destroyed here.
        /// </summary>
        public void RemoveScreenLoaded(GameScreens s)
        {
            _gameScreensQueue.Remove(s);
        }

        /// <summary>
        /// Load all screens and destroy them in a thread, as a preload step
        /// </summary>
        public void PreloadGameScreensAsync(Action OnComplete, params GameScreens[] screens)
        {
            // Runs as a coroutine on this component. With an empty screens list, OnComplete runs
            // during this call, because the coroutine reaches it before its first yield.
            StartCoroutine(_PreloadGameScreens(screens, OnComplete));
        }

        /// <summary>
        /// Each screen is instantiated, kept for one frame and then destroyed, so nothing is added
        /// to _gameScreensQueue; the ContainsKey check only skips screen types that are already
        /// cached.
        /// </summary>
        IEnumerator _PreloadGameScreens(GameScreens[] screens, Action OnComplete)
        {
            foreach (var s in screens)
            {
                if (!_gameScreensQueue.ContainsKey(s))
                {
                    var newScreenPrefab = Resources.Load<GameObject>("GameScreens/" + s.ToString());
                    var newScreenGO = Instantiate(newScreenPrefab);
                    newScreenGO.transform.SetParent(_canvasRoot.transform, false);
                    // First sibling draws it behind every other game screen under the root canvas
                    // while it exists for that frame.
                    newScreenGO.GetComponent<RectTransform>().SetAsFirstSibling();
                    newScreenGO.name = s.ToString();
                    // Lets the instance live until the end of a frame before it is destroyed.
                    yield return new WaitForEndOfFrame();
                    // if we don't destroy it will have problems with the tweening
                    // when second time it's opened
                    Destroy(newScreenGO);
                    yield return new WaitForEndOfFrame();
                }
                // Moves on to the next screen type on a later frame, so a list of N uncached
                // screens spreads over several frames.
                yield return null;
            }
            // Invoked only after every listed screen has been processed; a null callback is
            // skipped.
            if (OnComplete != null) OnComplete();
        }

        /// <summary>
        /// In-game screen change
        /// </summary>
        /// <param name="newOne">New screen type</param>
        /// <param name="noInstantiateIfExists">No instantiate if found in the scene</param>
        /// <param name="data">An object that could have extra information</param>
        /// <param name="destroyIfLoaded">Destroy this screen when going to another screen, otherwise will keep it</param>
        public void ChangeScreen(GameScreens newOne, bool noInstantiateIfExists = false, System.Object data = null, bool destroyIfLoaded = true)
        {
            // NONE is a no-op request; nothing changes and no event fires.
            if (newOne == GameScreens.NONE) return;

            // Don't instantiate but get from queue
            if (_currentScreen != null && IsScreenLoaded(newOne))
            {
                // Cached path. If the requested type is already showing it is reactivated and
                // refreshed; otherwise the cached instance replaces the current one once the
                // leaving screen runs OnTransition.
                if (_currentScreen.screenType == newOne)
                {
                    _currentScreen.gameObject.SetActive(true);
                    _currentScreen.Refresh();
                }
                else
                {
                    _previousScreen = _currentScreen.screenType;

                    // The event fires before LeaveScreen, so listeners still see the old screen as
                    // current.
                    if (OnChangingGameScreens != null) OnChangingGameScreens(_previousScreen, newOne);

                    // The delegate writes the _currentScreen field itself, so it replaces the
                    // leaving screen only at the moment it runs. SetAsLastSibling draws the cached
                    // screen on top of the others.
                    _currentScreen.OnTransition = delegate ()
                     {
                         _currentScreen = _gameScreensQueue[newOne];
                         _currentScreen.gameObject.SetActive(true);
                         _currentScreen.GetComponent<RectTransform>().SetAsLastSibling();
                         _currentScreen.SetObjectData(data);
                         _currentScreen.EnterScreen();
                     };

                    // LeaveScreen is called after OnTransition has been assigned, so the pending
                    // swap is already in place on the leaving screen.
                    _currentScreen.LeaveScreen(newOne);
                }
                return;
            }
            // New Instance...
            else if (_currentScreen == null || _currentScreen.screenType != newOne)
            {
                // Uncached switch away from an existing screen. The new screen is found or built
                // inside OnTransition, not immediately.
                if (_currentScreen != null)
                {
                    _previousScreen = _currentScreen.screenType;

                    if (OnChangingGameScreens != null) OnChangingGameScreens(_previousScreen, newOne);

                    _currentScreen.OnTransition = delegate ()
                    {
                        GameObject screenToOpen = null;

                        // Search in the room, maybe it already exists
                        if (noInstantiateIfExists)
                        {
                            // When reuse is requested, every GameScreen in the scene is scanned
                            // and the first one whose GameObject name equals the enum name is
                            // taken. This works because instances are renamed to that string when
                            // opened.
                            GameScreen[] allScreens = GameObject.FindObjectsOfType<GameScreen>();
                            foreach (var s in allScreens)
                            {
                                if (s.name == newOne.ToString())
                                {
                                    screenToOpen = s.gameObject;
                                    break;
                                }
                            }
                        }
                        
                        // No instant, take it from prefab
                        if(screenToOpen == null)
                        {
                            // Fallback when reuse is off or no match was found: a fresh instance
                            // of the prefab at GameScreens/<enum name>.
                            var newScreenPrefab = Resources.Load<GameObject>("GameScreens/" + newOne.ToString());
                            screenToOpen = Instantiate(newScreenPrefab);
                        }

                        // worldPositionStays is false so the screen keeps its prefab layout under
                        // the canvas. Last sibling draws it above the other game screens.
                        screenToOpen.transform.SetParent(_canvasRoot.transform, false);
                        screenToOpen.transform.SetAsLastSibling();
                        screenToOpen.name = newOne.ToString();
                        _currentScreen = screenToOpen.GetComponent<GameScreen>();
                        _currentScreen.gameObject.SetActive(true);
                        _currentScreen.SetObjectData(data);
                        // The flag is stored on the screen before EnterScreen runs, and it also
                        // decides caching just below.
                        _currentScreen.destroyIfLoaded = destroyIfLoaded;
                        _currentScreen.EnterScreen();

                        // Only screens opened with destroyIfLoaded false are cached. For example,
                        // ChangeScreen(X, false, null, false) stores X, and a later
                        // ChangeScreen(X) then takes the cached path.
                        if (!_gameScreensQueue.ContainsKey(newOne) && _currentScreen.destroyIfLoaded == false)
                        {
                            _gameScreensQueue.Add(newOne, screenToOpen.GetComponent<GameScreen>());
                        }
                    };

                    _currentScreen.LeaveScreen(newOne);
                }
                else
                {
                    // Very first screen, with no current screen: it is built immediately with no
                    // transition and no event. Unlike the branch above, it is cached whatever
                    // destroyIfLoaded says.
                    var newScreenPrefab = Resources.Load<GameObject>("GameScreens/" + newOne.ToString());
                    var newScreenGO = Instantiate(newScreenPrefab);
                    newScreenGO.transform.SetParent(_canvasRoot.transform, false);
                    newScreenGO.name = newOne.ToString();
                    _currentScreen = newScreenGO.GetComponent<GameScreen>();
                    _currentScreen.gameObject.SetActive(true);
                    _currentScreen.SetObjectData(data);
                    _currentScreen.EnterScreen();

                    if (!_gameScreensQueue.ContainsKey(newOne))
                    {
                        _gameScreensQueue.Add(newOne, newScreenGO.GetComponent<GameScreen>());
                    }
                }
            }
            else if (_currentScreen.screenType == newOne)
            {
                // Reached when a current screen exists, the type is not cached and it matches the
                // current type, so the showing screen is only refreshed.
                _currentScreen.Refresh();
            }
        }

        /// <summary>
        /// Open an overlay screen
        /// </summary>
        /// <param name="overlay">Overlay type</param>
        public void OpenOverlay(OverlayScreens overlay)
        {
            // The guard checks only the top of the stack. If Settings is on top, opening Settings
            // again does nothing, while opening Shop stacks Shop above Settings.
            if (_currentOverlay == null || _currentOverlay.screenType != overlay)
            {
                var prefab = Resources.Load<GameObject>("OverlayScreens/" + overlay.ToString());
                var go = Instantiate(prefab);
                go.name = overlay.ToString();
                var rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetParent(_overlayCanvas.transform, false);
                // Assigning pushes the new overlay, so from here _currentOverlay refers to it.
                _currentOverlay = go.GetComponent<OverlayScreen>();
                _currentOverlay.EnterScreen();
                if(_currentOverlay.animate)
                {
                    // Animated overlays start one overlay-canvas height below their place and
                    // slide to local Y 0 over 0.5 seconds with snapping on. The non-animated path
                    // reports enter completion at once.
                    rectTransform.anchoredPosition = new Vector2(0.0f, -_overlayCanvas.GetComponent<RectTransform>().rect.height);
                    var opened = _currentOverlay;
                    rectTransform.DOLocalMoveY(0.0f, 0.5f, true).OnComplete(delegate ()
                    {
                        // This uses the overlay captured when the tween started, not the top of
                        // the stack when it ends.
                        opened.EnterAnimationComplete();
                    });
                }
                else
                {
                    _currentOverlay.EnterAnimationComplete();
                }
            }
        }


        public void OpenOverlay(OverlayScreens overlay, System.Object data)
        {
            // Same flow as the single-argument overload, but data is passed in before EnterScreen
            // so the overlay can use it while entering. Its tween callback reads _currentOverlay
            // when the tween ends, not a reference captured at the start.
            if (_currentOverlay == null || _currentOverlay.screenType != overlay)
            {
                var prefab = Resources.Load<GameObject>("OverlayScreens/" + overlay.ToString());
                var go = Instantiate(prefab);
                go.name = overlay.ToString();
                var rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetParent(_overlayCanvas.transform, false);
                _currentOverlay = go.GetComponent<OverlayScreen>();
                _currentOverlay.SetObjectData(data);
                _currentOverlay.EnterScreen();
                if (_currentOverlay.animate)
                {
                    rectTransform.anchoredPosition = new Vector2(0.0f, -_overlayCanvas.GetComponent<RectTransform>().rect.height);
                    rectTransform.DOLocalMoveY(0.0f, 0.5f, true).OnComplete(delegate ()
                    {
                        _currentOverlay.EnterAnimationComplete();
                    });
                }
                else
                {
                    _currentOverlay.EnterAnimationComplete();
                }
            }
        }


        public void OpenOverlay(OverlayScreens overlay, System.Action onOk, System.Action onCancel, System.Action onOverlayClose, System.Object data = null, System.Action onExitAnim = null)
        {
            if (_currentOverlay == null || _currentOverlay.screenType != overlay)
            {
                var prefab = Resources.Load<GameObject>("OverlayScreens/" + overlay.ToString());
                var go = Instantiate(prefab);
                go.name = overlay.ToString();
                var rectTransform = go.GetComponent<RectTransform>();
                rectTransform.SetParent(_overlayCanvas.transform, false);
                _currentOverlay = go.GetComponent<OverlayScreen>();
                // All callbacks are set before SetObjectData and EnterScreen, so the overlay
                // already holds them while entering. The tween callback reads _currentOverlay when
                // the tween ends, as in the data overload.
                _currentOverlay.OnOk = onOk;
                _currentOverlay.OnCancel = onCancel;
                _currentOverlay.OnOverlayClose = onOverlayClose;
                _currentOverlay.OnAnimExitComplete = onExitAnim;
                _currentOverlay.SetObjectData(data);
                _currentOverlay.EnterScreen();
                if (_currentOverlay.animate)
                {
                    rectTransform.anchoredPosition = new Vector2(0.0f, -_overlayCanvas.GetComponent<RectTransform>().rect.height);
                    rectTransform.DOLocalMoveY(0.0f, 0.5f, true).OnComplete(delegate ()
                    {
                        _currentOverlay.EnterAnimationComplete();
                    });
                }
                else
                {
                    _currentOverlay.EnterAnimationComplete();
                }
            }
        }

        /// <summary>
        /// Opens a modal screen
        /// </summary>
        /// <param name="modal">Modal type</param>
        /// <param name="data">Data</param>
        /// <returns></returns>
        public ModalScreen OpenModal(ModalScreens modal, System.Object data)
        {
            // No same-type guard here: each call instantiates ModalScreens/<enum name> and pushes
            // it, so repeated calls stack duplicate modals.
            var prefab = Resources.Load<GameObject>("ModalScreens/" + modal.ToString());
            var go = Instantiate(prefab);
            go.name = modal.ToString();
            var rectTransform = go.GetComponent<RectTransform>();
            rectTransform.SetParent(_modalCanvas.transform, false);
            _currentModal = go.GetComponent<ModalScreen>();
            _currentModal.SetObjectData(data);
            _currentModal.EnterScreen();

            return _currentModal;
        }

        /// <summary>
        /// Opens a modal screen
        /// </summary>
        /// <param name="modal">Modal type</param>
        /// <param name="data">Data</param>
        /// <returns></returns>
        public ModalScreen OpenModal(ModalScreens modal, System.Object data, System.Action onDismiss)
        {
            var prefab = Resources.Load<GameObject>("ModalScreens/" + modal.ToString());
            var go = Instantiate(prefab);
            go.name = modal.ToString();
            var rectTransform = go.GetComponent<RectTransform>();
            rectTransform.SetParent(_modalCanvas.transform, false);
            
			// In this overload the modal currently on top is destroyed before the new one is
			// pushed, but that destroyed entry is still left in _modalsQueue.
			if(_currentModal != null) Destroy (_currentModal.gameObject);
			
            _currentModal = go.GetComponent<ModalScreen>();
            _currentModal.SetObjectData(data);
            _currentModal.OnModalDismiss = onDismiss;
            _currentModal.EnterScreen();

            return _currentModal;
        }

        /// <summary>
        /// Opens a modal screen
        /// </summary>
        /// <param name="modal">Modal type</param>
        /// <param name="data">Data</param>
        /// <returns></returns>
        public ModalScreen OpenModal(ModalScreens modal, System.Object data, System.Action onOk, System.Action onCancel)
        {
            var prefab = Resources.Load<GameObject>("ModalScreens/" + modal.ToString());
            var go = Instantiate(prefab);
            go.name = modal.ToString();
            var rectTransform = go.GetComponent<RectTransform>();
            rectTransform.SetParent(_modalCanvas.transform, false);
            _currentModal = go.GetComponent<ModalScreen>();
            _currentModal.SetObjectData(data);
            _currentModal.OnOk = onOk;
            _currentModal.OnCancel = onCancel;
            _currentModal.EnterScreen();

            return _currentModal;
        }

        /// <summary>
        /// Opens a raw modal screen
        /// </summary>
        /// <returns></returns>
        public TModal OpenModal<TModal>() where TModal : ModalScreen
        {
            // Type.ToString gives the full type name, including the namespace when the type has
            // one, so the prefab and the object name must match that full name under ModalScreens.
            var prefab = Resources.Load<GameObject>("ModalScreens/" + typeof(TModal).ToString());
            var go = Instantiate(prefab);
            go.name = typeof(TModal).ToString();
            var rectTransform = go.GetComponent<RectTransform>();
            rectTransform.SetParent(_modalCanvas.transform, false);
            _currentModal = go.GetComponent<TModal>();
            _currentModal.EnterScreen();

            return (TModal)_currentModal;
        }

        /// <summary>
        /// Opens over UI screen
        /// </summary>
        /// <returns></returns>
        public TOver OpenOverUIScreen<TOver>() where TOver : OverUIScreen
        {
            // Returns the existing instance only when its runtime type is exactly TOver; a
            // different type, or a subclass of TOver, builds a new instance and replaces the slot.
            if (_currentOverUI != null && _currentOverUI.GetType() == typeof(TOver))
            {
                // Already on!
                return (TOver)_currentOverUI;
            }

            // Loaded by the full type name under OverUIScreens, like the generic OpenModal.
            var prefab = Resources.Load<GameObject>("OverUIScreens/" + typeof(TOver).ToString());
            var go = Instantiate(prefab);
            go.name = typeof(TOver).ToString();
            var rectTransform = go.GetComponent<RectTransform>();
            rectTransform.SetParent(_overUICanvas.transform, false);
            _currentOverUI = go.GetComponent<OverUIScreen>();
            _currentOverUI.EnterScreen();

            return (TOver)_currentOverUI;
        }

        /// <summary>
        /// Closes an overlay screen
        /// </summary>
        /// <param name="animation"></param>
        public void CloseOverlay(bool animation = true)
        {
            // Requires at least one open overlay, because Stack.Pop throws
            // InvalidOperationException on an empty stack. The pop happens first, so
            // CurrentOverlay already shows the overlay beneath while the closing one animates.
            var overPop = _overlayQueue.Pop();

            if (animation)
            {
                // The slide-out distance uses the root game-screen canvas height, not the overlay
                // canvas height used when opening. The object is destroyed only after the 0.5
                // second tween finishes.
                var height = _canvasRoot.GetComponent<RectTransform>().rect.height;
                overPop.GetComponent<RectTransform>().DOLocalMoveY(-height, 0.5f, true).OnComplete(delegate ()
                {
                    overPop.ExitAnimationComplete();
                    DestroyOverlay(overPop);
                });
                // In the animated path LeaveScreen runs right after the tween starts, before
                // ExitAnimationComplete and destruction in the completion callback.
                overPop.LeaveScreen();
            } else
            {
                overPop.LeaveScreen();
                DestroyOverlay(overPop);
            }
        }

        public void CloseOverUI()
        {
            // Requires an open over-UI screen. The slot is not cleared afterwards, so
            // _currentOverUI keeps the destroyed reference until another over-UI screen is opened.
            _currentOverUI.LeaveScreen();
            Destroy(_currentOverUI.gameObject);
        }

        void DestroyOverlay(OverlayScreen screen)
        {
            // Null-check guard so the helper does nothing when handed no overlay.
            if (screen != null)
            {
                Destroy(screen.gameObject);
            }
        }

        /// <summary>
        /// Dismisses the current Modal instance
        /// </summary>
        public void DismissModal(bool alsoDestroy = true)
        {
            // Acts only on the top of the modal stack; with an empty stack the peek returns null
            // and nothing happens.
            if (_currentModal != null)
            {
                _currentModal.LeaveScreen();
                if (alsoDestroy)
                {
                    Destroy(_currentModal.gameObject);
                    // With alsoDestroy false the modal has left the screen but stays on top of the
                    // stack, so CurrentModal still returns it and the next dismissal targets it
                    // again.
                    _modalsQueue.Pop();
                }
            }
        }

        #endregion

        #region api
        /// <summary>
        /// Resets the pending screen request
        /// </summary>
        public void Dispose()
        {
            // Clears the static pending-screen request shared by every ScreenManager reference.
            ScreenManager.GoToScreen = GameScreens.NONE;
        }

        public static bool IsPointOnRectTranform(Vector2 point, RectTransform t, Canvas refCanvas)
        {
            // Screen Space - Camera canvases need their camera to map the screen point onto the
            // rect. Every other render mode uses the overload without a camera, which suits Screen
            // Space - Overlay canvases.
            RenderMode refCanvasType = refCanvas.renderMode;
            switch (refCanvasType)
            {
                case RenderMode.ScreenSpaceCamera:
                    return RectTransformUtility.RectangleContainsScreenPoint(
                        t,
                        point,
                        refCanvas.worldCamera
                    );
                default:
                    return RectTransformUtility.RectangleContainsScreenPoint(t, point);
            }
        }


        #endregion

        #region Editor Callbacks

        void OnApplicationPause(bool paused)
        {
        }

        void OnApplicationQuit()
        {
        }

        #endregion
    }
}
