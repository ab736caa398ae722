/*
 * Scrolls a credits text upward every frame and, once its local height reaches 1500, moves it back
 * to the start locator so the credits loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MellaNo.OverlayScreen
{
    [SerializeField] private float _scrollSpeed;
    [SerializeField] private GameObject _textToScroll;

    [SerializeField] private Transform _startLocator;

    private float _limitTextPosition;

    void Awake()
    {
        _limitTextPosition = 1500.0f;
    }

    void Update()
    {
        if(_textToScroll.transform.localPosition.y >= _limitTextPosition)
        {
            _textToScroll.gameObject.SetActive(false);
            _textToScroll.transform.position = _startLocator.position;
            _textToScroll.gameObject.SetActive(true);
        }
        else
        {
            // Scaling by Time.deltaTime makes the speed per second rather than per frame. For
            // example, a speed of 120 at 60 fps moves 2 units per frame.
            _textToScroll.transform.Translate(Vector3.up * Time.deltaTime * _scrollSpeed);
        }
    }

    public override void EnterScreen()
    {
        screenType = MellaNo.OverlayScreens.Credits;
    }

    public override void LeaveScreen()
    {
    }
}
