/*
 * Plays a configured click sound when this object is clicked. It looks up the sound's settings
 * once on wake by the enum value's name and skips the sound while an attached button is not
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AudioBtn : MonoBehaviour, IPointerClickHandler
{
    public enum IDAudioSettings
    {
        selectButton,
        backButton,
        cancelButton,
        generalButton
    }

    public IDAudioSettings idAudioSettings;
    private AudioClipSettings clipSetting;
    private Button _button;

    public void Awake()
    {
        // The enum names match configuration field names, and the lookup ignores case.
        clipSetting = AudioConfiguration.instance.GetAudioSettingsWithPropertyName(idAudioSettings.ToString());
        _button = GetComponent<Button>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_button != null)
        {
            if (_button.interactable)
            {
                clipSetting.Play();
            }
        }
        else
        {
            clipSetting.Play();
        }
    }
}
