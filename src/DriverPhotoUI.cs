using IxvoZo;
using PrineFen.TeamMembers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a team member's portrait: the photo string lists the layers ("face|eyes|...") that
/// TeamMemberToolbox composes into one sprite and caches under the whole string.
/// </summary>
public class DriverPhotoUI : MonoBehaviour, IPhotoViewerUI
{
    [SerializeField]
    private Image _photo;

    /// <summary>
    /// The string is trimmed, as GetSprite(IPhotoable) does, so both reach the same cache key.
    /// </summary>
    public void SetPhoto(string photoString)
    {
        _photo.sprite = InstantiatedSingleton<TeamMemberToolbox>.Instance.GetSprite(photoString.Trim());
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
