/*
 * Positions the race camera. Once the circuit is initialized, it measures the meshes under
 * Track/Drawer and Box/Drawer. On top-down tracks it tweens the camera to an overhead point sized
 * to fit them; on other tracks it takes a fixed front pose. IPSmoothFollow tracks the player car
 * and retargets on car switches. At any playback speed other than normal, following stops and the
 * camera goes overhead. _ElabCameraPosition stores the overhead position and rotation flag that
 * the tween methods read, so bounds and position are computed before those tweens are useful.
 */
using UnityEngine;

using IxvoZo;
using DG.Tweening;

public class RaceCameraController : SceneSingleton<RaceCameraController>
{

    private Bounds _cBounds;
    private Camera _camera;
    private IPSmoothFollow _follow;
    private Vector3 _nlocalPosition;
    private bool _isRotate;
    private Tweener _movePosition;
    private Tweener _moveRotation;

    /// <summary>
    /// frustrumMultiplier scales the shorter horizontal side of the circuit bounds, and
    /// distanceMultiplier scales the resulting camera height.
    /// </summary>
    public float frustrumMultiplier = 1f;
    public float distanceMultiplier = 1.35f;

    private static Vector3 FRONT_POSITION = new Vector3(-3f, 0, -20);
    private static Quaternion FRONT_ROTATION = Quaternion.Euler(0, 0, 0);

    private static Vector3 TOP_POSITION = new Vector3(-3f, 20, 0);
    private static Quaternion TOP_ROTATION = Quaternion.Euler(90, 0, 0);

    public void ChangePlaybackTimescale(float time)
    {
        // Any speed other than the configured normal one switches to the overhead view. Returning
        // to normal speed resumes following the current player car.
        if (time != AppConfiguration.instance.playbackTimeNormal)
        {
            _follow.enabled = false;
            _MoveCameraToTop(null);
        }
        else
        {
            _follow.enabled = true;
            _follow.SetTarget(RaceManagerialManager.Instance.CurrentPlayerCar.transform);
        }
    }

    void Start()
    {
        _camera = GetComponent<Camera>();
        _follow = GetComponent<IPSmoothFollow>();

        // If the circuit is already initialized, setup runs at once. The OnInitialized
        // subscription covers a circuit that initializes later.
        if (Circuit.Instance.isInitialized == true)
            Circuit_Instance_OnInitialized();
        
        if (RaceManagerialManager.IsInstanced())
        {
            // Removing each handler before adding it keeps at most one subscription from this
            // component.
            Circuit.Instance.OnInitialized -= Circuit_Instance_OnInitialized;
            Circuit.Instance.OnInitialized += Circuit_Instance_OnInitialized;
            RaceManagerialManager.Instance.OnSwitchCar -= RaceManagerialManager_Instance_OnSwitchCar;
            RaceManagerialManager.Instance.OnSwitchCar += RaceManagerialManager_Instance_OnSwitchCar;
        }
    }

    private void RaceManagerialManager_Instance_OnSwitchCar(ManagerialCar obj)
    {
        _follow.SetTarget(obj.transform);
    }

    private void Circuit_Instance_OnInitialized()
    {
        _CalculateCircuitBounds();
        _RemapCameraTransform();
        // A top-down track snaps to the top pose and then falls through to the overhead tween.
        // Other tracks take the front pose and return before any tween.
        if (Circuit.Instance.Track.TopDown == true)
        {
            transform.localPosition = TOP_POSITION;
            transform.localRotation = TOP_ROTATION;
        }
        else
        {
            transform.localPosition = FRONT_POSITION;
            transform.localRotation = FRONT_ROTATION;
            return;
        }
        _MoveCameraToTop(null);
    }

    void Update()
    {


    }

    private void _CalculateCircuitBounds()
    {
        MeshRenderer[] meshType1 = Circuit.Instance.transform.FindChild("Track/Drawer").GetComponentsInChildren<MeshRenderer>();

        MeshRenderer[] meshType2 = Circuit.Instance.transform.FindChild("Box/Drawer").GetComponentsInChildren<MeshRenderer>();

        MeshRenderer[] meshes = new MeshRenderer[meshType1.Length + meshType2.Length];

        System.Array.Copy(meshType1, meshes, meshType1.Length);
        System.Array.Copy(meshType2, 0, meshes, meshType1.Length, meshType2.Length);

        // Bounds are seeded at the first renderer with a unit size, which assumes at least one
        // renderer under the two drawers. The result always contains that unit box.
        Bounds bounds = new Bounds(meshes[0].transform.position, Vector3.one);
        
        foreach (MeshRenderer mesh in meshes)
        {
            bounds.Encapsulate(mesh.bounds);
        }
        _cBounds = bounds;
    }

    private void _RemapCameraTransform()
    {
        if (Circuit.Instance.Track.TopDown == true)
        {
            _ElabCameraPosition();
            transform.DOMove(_nlocalPosition, 1f).SetUpdate(UpdateType.Late, true);
            transform.DOLocalRotate(new Vector3(90f, _isRotate == true ? 90f : 0f, 0), 1f).SetUpdate(UpdateType.Late, true);
        }
    }

    private void _ElabCameraPosition()
    {
        if (Circuit.Instance.Track.TopDown == true)
        {
            // The components are fetched again so this also works when SetCameraPos runs before
            // Start.
            _camera = GetComponent<Camera>();
            _follow = GetComponent<IPSmoothFollow>();

            float maxSize = 0f;
                        
            // The fit uses the shorter horizontal side. When x is not shorter than z, _isRotate
            // makes the overhead view yaw 90 degrees.
            if (_cBounds.size.x < _cBounds.size.z)
            {
                maxSize = _cBounds.size.x * frustrumMultiplier;
                _isRotate = false;
            }
            else
            {
                maxSize = _cBounds.size.z * frustrumMultiplier;
                _isRotate = true;
            }
            
            // Example: maxSize 100 and aspect 2 give a height of 50. With fieldOfView 60, 25 /
            // tan(30°) is about 43.3, and times 1.35 that is about 58.5 units above the circuit
            // centre.
            float cameraHeight = maxSize / _camera.aspect;

            float distanceFromCenter = ((cameraHeight * 0.5f) / Mathf.Tan(_camera.fieldOfView * 0.5f * Mathf.Deg2Rad)) * distanceMultiplier;

            Vector3 bounds = _cBounds.center + (_cBounds.extents);

            if (_isRotate == true)
            {
                _nlocalPosition = new Vector3(_cBounds.center.x, distanceFromCenter, _cBounds.center.z);
            }
            else
            {
                _nlocalPosition = new Vector3(_cBounds.center.x, distanceFromCenter, _cBounds.center.z);
            }
        }
    }

    private void _MoveCameraToTop(TweenCallback onComplete)
    {
        // SetUpdate(Late, true) runs the tweens in LateUpdate and independent of Time.timeScale,
        // so they still finish at changed playback speeds.
        _movePosition = transform.DOMove(_nlocalPosition, 1f).SetUpdate(UpdateType.Late, true);
        _moveRotation = transform.DOLocalRotate(new Vector3(90f, _isRotate == true ? 90f : 0f, 0), 1f).SetUpdate(UpdateType.Late, true);
        // Only the position tween carries the completion callback.
        _movePosition.OnComplete(onComplete);
    }

    private void _StopCameraMoveToTop()
    {
        _movePosition.Kill();
        _moveRotation.Kill();
    }

    private void _RevertCameraMoveToTop(TweenCallback onComplete)
    {
        // Both stored tweens play in reverse, and the callback fires when the position tween
        // completes.
        _movePosition.OnComplete(onComplete).PlayBackwards();
        _moveRotation.PlayBackwards();
    }

    /// <summary>
    /// Places the camera overhead immediately, without tweening, after recomputing bounds and
    /// position.
    /// </summary>
    public void SetCameraPos()
    {
        _CalculateCircuitBounds();
        _ElabCameraPosition();
        transform.position = _nlocalPosition;
        transform.localRotation = Quaternion.Euler(new Vector3(90f, _isRotate == true ? 90f : 0f, 0));
    }

}
