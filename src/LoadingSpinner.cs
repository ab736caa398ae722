using UnityEngine;

/// <summary>
/// Turns while a shop item's image loads. UIShopItem finds it with GetComponentInChildren and
/// destroys its object once the image is shown.
/// </summary>
public class LoadingSpinner : MonoBehaviour
{
    [SerializeField]
    private float _degreesPerSecond = 180f;

    void Update()
    {
        transform.Rotate(new Vector3(0f, 0f, -_degreesPerSecond * Time.deltaTime));
    }
}
