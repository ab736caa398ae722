using UnityEngine;

/// <summary>
/// An on/off switch of the Settings overlay. Its click events are wired in the inspector: the audio
/// switches call Switch and then Settings.OnClickMusic/OnClickFx, which read the new state; the
/// social switches call only Settings.OnClickShare, which reads the state before the click and
/// sets On itself once the login or logout is done.
/// </summary>
public class SwitchButton : MonoBehaviour
{
    [SerializeField]
    private GameObject _onState;
    [SerializeField]
    private GameObject _offState;

    private bool _on;

    public bool On
    {
        get
        {
            return _on;
        }
        set
        {
            _on = value;
            _onState.SetActive(_on);
            _offState.SetActive(!_on);
        }
    }

    public void Switch()
    {
        On = !On;
    }
}
