/*
 * Shows a driver's morale on an image by swapping the sprite and the tint when Morale is set; the
 * value is not stored and cannot be read back.
 */
namespace DRAVINOR.Common
{
    using UnityEngine;
    using UnityEngine.UI;

    using PrineFen.TeamMembers;

    /// <summary>
    /// A driver's morale as an icon, drawn like ContractInfo's: green for high and normal, red for
    /// low.
    /// </summary>
    public class MoraleIcon : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Sprite _moraleHigh;
        [SerializeField] private Sprite _moraleNormal;
        [SerializeField] private Sprite _moraleLow;

        /// <summary>
        /// Write-only. A value other than the three cases handled below leaves the sprite and
        /// colour as they were.
        /// </summary>
        public MoraleType Morale
        {
            set
            {
                switch (value)
                {
                    case MoraleType.High:
                        _icon.sprite = _moraleHigh;
                        _icon.color = Color.green;
                        break;
                    // Normal gets its own sprite but the same green as High, so only the sprite
                    // tells the two apart.
                    case MoraleType.Normal:
                        _icon.sprite = _moraleNormal;
                        _icon.color = Color.green;
                        break;
                    case MoraleType.Low:
                        _icon.sprite = _moraleLow;
                        _icon.color = Color.red;
                        break;
                }
            }
        }
    }
}
