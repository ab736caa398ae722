/*
 * Tints a UI or mesh object, and optionally its whole hierarchy, with the current team's livery
 * colour once in `Awake`. Each Image, Text or MeshRenderer keeps its own alpha. Objects whose
 * `LiveryColor` has `exclude` set are skipped, together with everything below them.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen.Teams;

public class LiveryColor : MonoBehaviour
{
    public bool paintChildren;
    public bool exclude;

    private ChangeColorButton colorButton;

    private void Awake()
    {
        // With no team, nothing is tinted.
        if (UserState.Instance.CurrentUser.Team != null)
        {
            SetColor(TeamToolbox.Instance.GetTeamLiveryColor(UserState.Instance.CurrentUser.Team.LiveryColorCode));
        }
    }

    private void SetColor(Color color)
    {
        SetGameObjectColor(this.gameObject, color);
    }

    /// <summary>
    /// An Image or Text with zero alpha is left alone so hidden graphics stay hidden. Children
    /// receive the colour with the alpha taken from the last component matched on this object.
    /// </summary>
    private void SetGameObjectColor(GameObject gameobject, Color color)
    {
        LiveryColor lc = gameobject.GetComponent<LiveryColor>();

        if (lc != null && lc.exclude)
            return;


        Image image = gameobject.GetComponent<Image>();


        if (image != null && image.color.a > 0)
        {
            color.a = image.color.a;
            image.color = color;
        }

        Text text = gameobject.GetComponent<Text>();
        if (text != null && text.color.a > 0)
        {
            color.a = text.color.a;
            text.color = color;
        }

        MeshRenderer meshRenderer = gameobject.GetComponent<MeshRenderer>();
        if (meshRenderer != null)
        {
            color.a = meshRenderer.material.color.a;
            meshRenderer.material.color = color;
        }

        // Recursion follows this component's `paintChildren`, not that of any `LiveryColor` on a
        // child.
        if (paintChildren)
        {
            foreach (Transform child in gameobject.transform)
            {
                SetGameObjectColor(child.gameObject, color);
            }
        }
    }

    private void OnDestroy()
    {
    }
}
