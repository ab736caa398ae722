/*
 * Animates a component icon from a given screen position to a fixed target while it fades out. It
 * then plays the upgrade sound, hides itself and runs a completion callback. SetComponent places
 * and shows the icon, so it is meant to be called before StartAnimation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GarageComponentAnimationUI : MonoBehaviour
{
    [SerializeField] private Image _component;
    [SerializeField] private RectTransform _target;
    private Sequence _s;

    public void SetComponent(Sprite cSprite, RectTransform orig)
    {
        _component.sprite = cSprite;
        _component.DOFade(1f, 0.1f);
        _component.GetComponent<RectTransform>().position = orig.position;
    }

    public void StartAnimation(System.Action onComplete)
    {
        var spaceIcon = _component.GetComponent<RectTransform>();
        gameObject.SetActive(true);
        _s = DOTween.Sequence();
        // The move takes 0.7s. The fade starts at 0.2s and lasts 0.5s, so both end together before
        // the callback runs.
        _s.Append(spaceIcon.DOAnchorPos(_target.anchoredPosition, 0.7f))
            .Insert(0.2f, _component.DOFade(0f, 0.5f))
            .AppendCallback(() => {
                AudioConfiguration.instance.upgradeGarageComponent.Play();
                gameObject.SetActive(false);
                if (onComplete != null)
                {
                    onComplete();
                }
            });
    }

    public void SkipAnimation()
    {
        // _s is assigned only by StartAnimation.
        _s.Complete();
    }

}
