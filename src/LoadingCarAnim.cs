/*
 * Moves a loading car rightwards at speed units per second and wraps it to x = 0 at the canvas
 * width.
 */
using UnityEngine;

public class LoadingCarAnim : MonoBehaviour {

    public GameObject canvasRoot;

    public float speed = 10;

    private float _screenSize;
    private RectTransform _t; 

    void Awake()
    {
        _screenSize = canvasRoot.GetComponent<RectTransform>().sizeDelta.x;
        _t = GetComponent<RectTransform>();
    }

    void Start()
    {
        _screenSize = canvasRoot.GetComponent<RectTransform>().sizeDelta.x;
    }

    void Update()
    {
        _screenSize = canvasRoot.GetComponent<RectTransform>().sizeDelta.x;
        _t.anchoredPosition += Vector2.right * Time.deltaTime * speed;
        // The width is read each frame, so resizes apply. For example, a width of 1080 at speed 10
        // takes 108 seconds per pass.
        if (_t.anchoredPosition.x >= _screenSize)
        {
            _t.anchoredPosition = new Vector2(0, _t.localPosition.y);
        }
    }

}
