/// <summary>
/// Scene names with the values 0 through 5 in declaration order, starting at Splash.
/// </summary>
public enum SceneIndexMap
{
    Splash,
    Login,
    Dashboard,
    Qualify,
    Race,
    LoadingScene
}
