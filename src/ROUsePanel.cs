/*
 * Runs the panel that lifts a chosen radio order out of the list. It animates the order's graphic
 * from its origin to a fixed slot with DOTween, and later moves the graphic to a target and fades
 * out. The graphic reaches the panel through the placeholder load event, which also hides the
 * panel. Because of that, RadioOrder and Activate need the load to have happened first.
 */
using DG.Tweening;
using IxvoZo;
using UnityEngine;
using UnityEngine.EventSystems;

public class ROUsePanel : MonoBehaviour
{
    [SerializeField] PlaceHolderUI _roPlaceHolder;
    [SerializeField] RectTransform _finalPos;
    RadioOrderG _roG;
    ARadioOrder _ro;
    CanvasGroup _cGroup;

    public ARadioOrder RadioOrder
    {
        get { return _ro; }
        set
        {
            _ro = value;
            // Setting the order also redraws the graphic, so _roG is dereferenced here.
            _roG.SetRO(_ro);
        }
    }

    public void Activate(SelectedROWidgetData data)
    {
        RadioOrder = data.ro;
        // The graphic starts at the list item's world position, then tweens its anchored position
        // to _finalPos over 0.3 seconds, while the panel fades in over 0.5 seconds.
        _roG.GetComponent<RectTransform>().position = data.origin.position;
        gameObject.SetActive(true);
        _cGroup.blocksRaycasts = true;
        _cGroup.DOFade(1, 0.5f);
        _roG.GetComponent<RectTransform>().DOAnchorPos(_finalPos.anchoredPosition, 0.3f);
    }

    public void Deactivate()
    {
        // Raycasts stay blocked and the object stays active until the fade finishes, so clicks
        // cannot reach what lies beneath mid-fade.
        _cGroup.DOFade(0, 0.5f).OnComplete(() =>
        {
            _cGroup.blocksRaycasts = false;
            gameObject.SetActive(false);
        });
    }

    public void SwapPosition(RectTransform target, System.Action OnComplete = null)
    {
        _roG.GetComponent<RectTransform>().DOMove(target.position, 0.3f)
        .OnComplete(() =>
        {
            Deactivate();
            if (OnComplete != null)
                OnComplete();
        });
    }

    void Awake()
    {
        _cGroup = GetComponent<CanvasGroup>();
        _cGroup.blocksRaycasts = false;

        // Removing before adding keeps a single subscription to the placeholder event.
        _roPlaceHolder.eventLoadPlaceHolder -= _roPlaceHolder_eventLoadPlaceHolder;
        _roPlaceHolder.eventLoadPlaceHolder += _roPlaceHolder_eventLoadPlaceHolder;
    }

    void _roPlaceHolder_eventLoadPlaceHolder(RectTransform prefab)
    {
        _roG = prefab.GetComponent<RadioOrderG>();
        // The panel hides itself as soon as its graphic exists and shows again only through
        // Activate.
        gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
