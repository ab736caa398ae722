/*
 * Moves between scenes through a dedicated loading scene. A static LoadScene call stores the
 * target index and optional coroutines in static fields, then opens the loading scene. The
 * instance in that scene fades its overlay to transparent, loads the target asynchronously and
 * runs the stored coroutines once loading is done. It then fades the overlay back to opaque. Last,
 * it either activates the loaded scene in Single mode or unloads the loading scene in Additive
 * mode.
 */
using DG.Tweening;
using MellaNo;
using IxvoZo;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenManager : MonoBehaviour
{
    public static int sceneToLoad = -1;
    /// <summary>
    /// Build index of the loading scene itself, which both LoadScene overloads open synchronously.
    /// </summary>
    static int loadingSceneIndex = 5;

    /// <summary>
    /// The request is kept in statics so that the instance in the loading scene can read it after
    /// the switch. The priority set here is later replaced by loadThreadPriority in StartOperation.
    /// </summary>
    public static void LoadScene(int levelNum, params IEnumerator[] actsOnLoad)
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        sceneToLoad = levelNum;

        actionsOnLoad = actsOnLoad;
        SceneManager.LoadScene(loadingSceneIndex);
    }

    public static void LoadScene(SceneIndexMap scene, params IEnumerator[] actsOnLoad)
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        sceneToLoad = (int)scene;

        actionsOnLoad = actsOnLoad;
        SceneManager.LoadScene(loadingSceneIndex);
    }

    [Header("Loading Visuals")]
    public Text loadingText;
    public CanvasGroup fadeOverlay;
    public Image logo;

    public Sprite gameLogo;

    [Header("Timing Settings")]
    public float waitOnLoadEnd = 0.25f;
    public float fadeDuration = 0.25f;

    [Header("Loading Settings")]
    public LoadSceneMode loadSceneMode = LoadSceneMode.Single;
    public ThreadPriority loadThreadPriority;

    [Header("Other")]
    public AudioListener audioListener;

    private static IEnumerator[] actionsOnLoad = null;

    private AsyncOperation operation;
    private Scene currentScene;

    void Start()
    {
        // A negative index means no load was requested, so a loading scene opened on its own does
        // nothing.
        if (sceneToLoad < 0)
        {
            return;
        }

        fadeOverlay.gameObject.SetActive(true);
        currentScene = SceneManager.GetActiveScene();

        StartCoroutine(LoadAsync(sceneToLoad));
    }

    IEnumerator LoadAsync(int levelNum)
    {

        Utils.CallDelayCoroutine( () =>
        {
            AudioConfiguration.instance.loading.Play();
        },1);

        // Prepare your loading visuals here!

        ShowLoadingVisuals();
        // Waits one frame so the loading visuals are drawn before the load begins.
        yield return null;

        // Start fading out the fadeOverlay
        FadeIn();

        // Start the load operation
        StartOperation(levelNum);

        // Wait until we are done loading
        float lastProgress = 0f;
        while (!DoneLoading())
        {
            yield return null;

            if (!Mathf.Approximately(operation.progress, lastProgress))
            {
                // You can update a progress bar here based upon operation.progress
                lastProgress = operation.progress;
            }
        }

        if (actionsOnLoad != null)
        {
            for (int i = 0; i < actionsOnLoad.Length; i++)
            {
                // Stored coroutines run one after another, each finishing before the next starts.
                // They are cleared afterwards so a later load does not repeat them.
                yield return StartCoroutine(actionsOnLoad[i]);
            }
            actionsOnLoad = null;
        }

        if (loadSceneMode == LoadSceneMode.Additive)
        {
            // Disable the new audio listener since we have another one for our overlay
            audioListener.enabled = false;
        }

        ShowCompletionVisuals();
        yield return new WaitForSeconds(waitOnLoadEnd);

        // Start fading in our fadeOverlay
        FadeOut();
        yield return new WaitForSeconds(fadeDuration);

        AudioConfiguration.instance.loading.Stop(0f);
        System.GC.Collect();
        Utils.UnloadUnusedAssets();

        if (loadSceneMode == LoadSceneMode.Additive)
        {
            // Start unloading ourselves (the loading screen)
            SceneManager.UnloadScene(currentScene.name);
        }
        else
        {
            // Activation is released only after the overlay has faded back to opaque.
            operation.allowSceneActivation = true;
        }
    }

    void StartOperation(int levelNum)
    {
        Application.backgroundLoadingPriority = loadThreadPriority;

        operation = SceneManager.LoadSceneAsync(levelNum, loadSceneMode);

        if (loadSceneMode == LoadSceneMode.Single)
        {
            operation.allowSceneActivation = false;
        }
    }

    bool DoneLoading()
    {
        // Unity holds a Single load at 0.9 progress while activation is disallowed, so 0.9 counts
        // as done here; an Additive load must report isDone.
        return (loadSceneMode == LoadSceneMode.Additive && operation.isDone) || (loadSceneMode == LoadSceneMode.Single && operation.progress >= 0.9f);
    }

    void FadeIn()
    {
        // Fades the overlay's alpha to 0, revealing what lies behind it; FadeOut takes it back to
        // 1.
        fadeOverlay.DOFade(0, fadeDuration);
    }

    void FadeOut()
    {
        fadeOverlay.DOFade(1, fadeDuration);
    }

    void ShowLoadingVisuals()
    {
        logo.sprite = gameLogo;
    }

    void ShowCompletionVisuals()
    {
    }
}
