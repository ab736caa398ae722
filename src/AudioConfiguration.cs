/*
 * Pairs each named sound with its playback settings and routes play and stop requests to the audio
 * manager. AudioClipSettings holds a clip, a loop flag, a target source type, a fade-out time and
 * a volume multiplier, and its Play or Stop picks the manager method for that source type.
 * AudioConfiguration is an asset loaded lazily from resources on first access to its instance,
 * with one settings field per sound. Callers fetch a field by name through reflection, as the
 * click sound component does with its enum names.
 */
#region Framework

using System;
using System.Reflection;

using UnityEngine;

using IxvoZo;

#endregion

[Serializable()]
public class AudioClipSettings
{
    public AudioClip clip;
    public bool loop;
    public AudioSourceType audioSourceType;
    /// <summary>
    /// Seconds the manager spends fading the source to silence before stopping it; zero fades at
    /// once.
    /// </summary>
    public float fadeOut = 0;

	/// <summary>
	/// Scales the manager's global music or effects volume, so 0.5 with a global volume of 0.8
	/// gives 0.4.
	/// </summary>
	public float volumeMultiplier = 1;

    public void Play()
    {
        switch (audioSourceType)
        {
            case AudioSourceType.backgroundSFX:
                AudioManager.Instance.PlayBackgroundSFX(this);
                break;

            case AudioSourceType.music:
                AudioManager.Instance.PlayTrack(this);
                break;

            case AudioSourceType.overlaySFX:
                AudioManager.Instance.PlayOverlaySFX(this);
                break;

            case AudioSourceType.SFX:
                AudioManager.Instance.PlaySFX(this);
                break;
        }
    }

    public void Stop(float withFade = 0)
    {
        switch (audioSourceType)
        {
            case AudioSourceType.backgroundSFX:
                AudioManager.Instance.StopBackgroundSFX(this);
                break;

            case AudioSourceType.music:
                AudioManager.Instance.StopTrack(this);
                break;

            case AudioSourceType.overlaySFX:
                AudioManager.Instance.StopOverlaySFX(this);
                break;

            case AudioSourceType.SFX:
                AudioManager.Instance.StopSFX(this);
                break;
        }
    }
}

public class AudioConfiguration : ScriptableObject
{
    private static AudioConfiguration singleton = null;
    public static AudioConfiguration instance
    {
        get
        {
            if (singleton == null)
            {
                // The asset loads once from a resource path. If it is missing, an error is logged
                // and null is returned, and each later access tries the load again.
                singleton = Resources.Load<AudioConfiguration>("Configuration/AudioConfiguration");

                if (singleton == null)
                {
                    Debug.LogError("AudioConfiguration not exists!");
                }
                else { singleton.Init(); }
            }
			return singleton;
        }
    }

    public AudioClipSettings dashboard;
    public AudioClipSettings loading;
    public AudioClipSettings prerace;
    public AudioClipSettings race;
    public AudioClipSettings postrace;
    public AudioClipSettings pitwall;

    public AudioClipSettings podiumNoApplause;
    public AudioClipSettings podiumApplause;
    public AudioClipSettings rewardStandardEndRace;
    public AudioClipSettings rewardSpecialEndRace;

    public AudioClipSettings generalButton;
    public AudioClipSettings backButton;
    public AudioClipSettings cancelButton;
    public AudioClipSettings selectButton;
    public AudioClipSettings error;

    public AudioClipSettings objectiveAchieved;
    public AudioClipSettings objectiveFailed;
    public AudioClipSettings prize;

    public AudioClipSettings radioBronze;

    public AudioClipSettings radioSilver;
    public AudioClipSettings radioGold;

    public AudioClipSettings toolboxOpen;

    public AudioClipSettings startLightRed;
    public AudioClipSettings startLightGreen;

    public AudioClipSettings increaseMoney;

    public AudioClipSettings increaseSubSkill;
    public AudioClipSettings upgradeGarageComponent;

    /// <summary>
    /// Called once, right after the first successful load; it currently does nothing.
    /// </summary>
    public void Init()
    {
        //Nothing here for now.
    }

    /// <summary>
    /// Finds a public instance field whose name matches, ignoring case, so "SelectButton" resolves
    /// to selectButton. A missing field, or one that is not AudioClipSettings or is unset, logs an
    /// error and yields null.
    /// </summary>
    public AudioClipSettings GetAudioSettingsWithPropertyName(string propertyName)
    {
        FieldInfo field = this.GetType().GetField(propertyName, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);

        if (field != null)
        {
            AudioClipSettings audioSettings = field.GetValue(this) as AudioClipSettings;
            if (audioSettings != null)
            {
                return audioSettings;
            }
            else
            {
                Debug.LogError("Property: " + propertyName + " isn't type: " + typeof(AudioClipSettings).ToString());
            }
        }
        else
        {
            Debug.LogError("Property: " + propertyName + " not exists in class:" + this.GetType() + " !");
        }

        return null;
    }
}
