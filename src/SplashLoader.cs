/*
 * Shows the splash screens, creates the app controller and, once it reports loaded, loads scene
 * index 1 in the background and then activates it. A DOTween sequence holds for 5 s, fades the
 * first logo out over 1 s, fades the splash screen in, shows the loading object and after one more
 * second initialises Translate and spawns the AppController prefab if none is in the scene.
 * AppController.OnLoaded then starts LoadAsync, which keeps the new scene from activating until
 * loading is done.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashLoader : MonoBehaviour
{
    public Image logoMG;
    public Image logoMM;
    public Image splashScreen;
    public GameObject loading;

    private bool appLoadingComplete = false;
    private bool splashAnimComplete = false;
    private AsyncOperation operation;

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        _ShowSplashes();
    }

    private void AppController_OnLoaded()
    {
        StartCoroutine(LoadAsync(1));
    }

    // Update is called once per frame
    void Update()
    {

    }

    System.Collections.IEnumerator _WaitForComplete()
    {
        while (!appLoadingComplete && !splashAnimComplete)
        {
            yield return new WaitForSeconds(1);
        }

        yield return null;
    }

    void _ShowSplashes()
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(5f);
        seq.Append(logoMG.GetComponent<CanvasGroup>().DOFade(0f, 1));
        seq.Append(splashScreen.GetComponent<CanvasGroup>().DOFade(1f, 0.1f));
        seq.AppendCallback(() => { loading.SetActive(true); });
        seq.AppendInterval(1f);
        seq.AppendCallback
            (
            () =>
            {
                Translate.init();
                if (FindObjectOfType<AppController>() == null)
                {
                    // The loaded callback is subscribed only on this branch, when this loader
                    // creates the AppController itself.
                    AppController.OnLoaded += AppController_OnLoaded;
                    AppController loader = Resources.Load<AppController>("Prefabs/AppController");
                    if (loader != null)
                    {
                        AppController.Instantiate(loader, Vector3.zero, Quaternion.identity).name = "AppController";
                    }
                    else
                    {
                        Debug.LogError("AppController not loaded!");
                    }
                }
            }
        );
    }

    System.Collections.IEnumerator LoadAsync(int levelNum)
    {
        yield return null;
        StartOperation(levelNum);
        float lastProgress = 0f;
        while (!DoneLoading())
        {
            yield return null;

            if (!Mathf.Approximately(operation.progress, lastProgress))
            {
                lastProgress = operation.progress;
            }
        }
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.5f);
        AudioConfiguration.instance.loading.Stop(0f);
        // Activation happens only after unused assets are unloaded, a 0.5 s pause and the loading
        // audio stopping.
        operation.allowSceneActivation = true;
    }

    void StartOperation(int levelNum)
    {
        // Low background priority makes the async load yield to the running frames.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        operation = SceneManager.LoadSceneAsync(levelNum);
        operation.allowSceneActivation = false;
    }

    /// <summary>
    /// Unity holds progress at 0.9 while allowSceneActivation is false, so 0.9 means loaded and
    /// waiting for activation.
    /// </summary>
    bool DoneLoading()
    {
        return operation.progress >= 0.9f;
    }
}
