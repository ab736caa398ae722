// The start's part of Unity: what each scene of the build (SceneIndexMap) holds. The scene files are
// missing, so each scene's root objects are made here, with the values their inspectors would give.
using System;
using MellaNo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const float Width = 1080, Height = 1920;

    /// <summary>Registers every scene with the engine and loads scene 0, as Unity does at start.</summary>
    public static void Boot()
    {
        Register(SceneIndexMap.Splash, () => Root<SplashLoader>(SceneIndexMap.Splash, s =>
        {
            if (s.logoMG.GetComponent<CanvasGroup>() == null) // the template is kept from an earlier boot
            {
                s.logoMG.gameObject.AddComponent<CanvasGroup>();
                s.splashScreen.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            }
            s.loading.SetActive(false);
        }));
        Register(SceneIndexMap.Login, () => Menu(SceneIndexMap.Login, GameScreens.StartAppMenu));
        Register(SceneIndexMap.Dashboard, () => Menu(SceneIndexMap.Dashboard, GameScreens.Dashboard));
        Register(SceneIndexMap.Qualify, () => Session(SceneIndexMap.Qualify, RaceType.qualify, GameScreens.QualifyingOverview));
        Register(SceneIndexMap.Race, () => Session(SceneIndexMap.Race, RaceType.race, GameScreens.RaceOverview));
        Register(SceneIndexMap.LoadingScene, () => Root<LoadingScreenManager>(SceneIndexMap.LoadingScene, null));
        SceneManager.LoadScene(0);
    }

    static void Register(SceneIndexMap scene, Action build)
    {
        SceneManager.Register((int)scene, scene.ToString(), build);
    }

    static void Menu(SceneIndexMap scene, GameScreens start)
    {
        Camera(scene);
        Root<Car3DUI>(scene, null);
        Root<KeyListener>(scene, null);
        Screens(scene, start);
    }

    static void Session(SceneIndexMap scene, RaceType type, GameScreens start)
    {
        Root<Circuit>(scene, null);
        Camera(scene, typeof(IPSmoothFollow), typeof(RaceCameraController));
        Root<RaceRadioOrdersController>(scene, null);
        Root<RaceManagerialManager>(scene, m => m.raceType = type);
        Screens(scene, start);
    }

    static void Screens(SceneIndexMap scene, GameScreens start)
    {
        Root<ScreenManager>(scene, s =>
        {
            s.startingScreen = start;
            foreach (var canvas in new[] { s.GameScreenCanvas, s.OverlayScreenCanvas, s.ModalCanvas, s.OverUICanvas })
            {
                if (canvas.GetComponent<Canvas>() == null) canvas.AddComponent<Canvas>();
                canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Width, Height);
            }
            var scaler = s.GameScreenCanvas.GetComponent<CanvasScaler>() ?? s.GameScreenCanvas.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(Width, Height);
        });
    }

    static void Camera(SceneIndexMap scene, params Type[] more)
    {
        var go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        foreach (var t in more)
            go.AddComponent(t);
    }

    // A scene object made as Unity makes one from the scene file: its inspector references filled
    // (the engine stand-in's placeholder prefab), the scene's values set, then woken in the scene.
    static T Root<T>(SceneIndexMap scene, Action<T> setup) where T : Component
    {
        var template = Resources.Load<T>("Scenes/" + scene + "/" + typeof(T).Name);
        setup?.Invoke(template);
        var obj = UnityEngine.Object.Instantiate(template);
        obj.name = typeof(T).Name;
        return obj;
    }
}
