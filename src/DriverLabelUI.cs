/*
 * Keeps a label on screen next to the currently selected player car, showing the car's colour,
 * driver name and race position. Start binds it to the manager's current player car. LateUpdate
 * rebinds whenever the manager's selection changes and refreshes the position every frame.
 * FollowObjectUI does the tracking, with (100, 100) passed as its second argument.
 */
using IxvoZo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(FollowObjectUI))]
public class DriverLabelUI : MonoBehaviour {
    [SerializeField]
    Image _hex;
    [SerializeField]
    Image _line;
    [SerializeField]
    Text _position;
    [SerializeField]
    Text _dName;

    FollowObjectUI _follow;
    ManagerialCar _c;

    void Awake() {
        _follow = GetComponent<FollowObjectUI>();
    }

    // Use this for initialization
    void Start() {
        _c = RaceManagerialManager.Instance.CurrentPlayerCar;
        _follow.SetTarget(_c.gameObject, Vector2.one * 100f);
        _hex.color = _c.carColor;
        _dName.text = _c.Driver.GetFullName(true);

    }

    // Update is called once per frame
    void LateUpdate() {
        // Skips the frame once the manager is gone, e.g. while the scene unloads.
        if (RaceManagerialManager.IsInstanced() == false) {
            return;
        }

        // Comparing references catches a car switch without listening to the switch event.
        if (_c != RaceManagerialManager.Instance.CurrentPlayerCar) {
            _c = RaceManagerialManager.Instance.CurrentPlayerCar;
            _follow.SetTarget(_c.gameObject, Vector2.one * 100f);
            _hex.color = _c.carColor;
            _dName.text = _c.Driver.GetFullName(true);
        }
        _position.text = _c.Position + "";
    }

    /// <summary>
    /// Stretches the line image from the hex to the car: pivot (0, 0.5) anchors one end at the hex,
    /// the width equals the distance, and Atan2 gives the angle, e.g. a difference of (100, 100)
    /// gives width about 141 and 45 degrees; the target point is taken from the car's world
    /// position.
    /// </summary>
    void DrawLine() {
        Vector2 hexScreenPoint = _hex.rectTransform.anchoredPosition;
        Vector2 carScreenPoint = _follow.TargetScreenPoint;

        float thickness = 5f;
        carScreenPoint = _c.transform.position;
        Vector3 difference = carScreenPoint - hexScreenPoint;
        RectTransform rt = _line.rectTransform;
        rt.sizeDelta = new Vector2(difference.magnitude, thickness);
        rt.pivot = new Vector2(0, 0.5f);
        rt.anchoredPosition = hexScreenPoint;
        float rot_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        rt.localRotation = Quaternion.Euler(0, 0, rot_z);

        Debug.DrawLine(hexScreenPoint, carScreenPoint, Color.red);
    }
}
