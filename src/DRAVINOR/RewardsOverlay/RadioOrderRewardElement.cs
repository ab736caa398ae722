/*
 * Shows a radio order reward inside a prefab that a PlaceHolderUI loads on its own schedule. The
 * order can arrive through the RadioOrder setter before or after the prefab's load event.
 * Whichever of the two comes second calls RadioOrderG.SetRO, and the handler subscribed in Awake
 * caches the loaded RadioOrderG for later use.
 */
using UnityEngine;
using DRAVINOR.RewardsOverlay;
using UnityEngine.UI;
using IxvoZo;

namespace DRAVINOR.RewardsOverlay
{
    public class RadioOrderRewardElement : MonoBehaviour {

        [SerializeField]
        private PlaceHolderUI _placeHolder;

        RadioOrderG _roG;
        
        ARadioOrder _ro;
        #region Properties

        #endregion Properties

        #region Unity

        void Awake() {
            _placeHolder.eventLoadPlaceHolder += _placeHolder_eventLoadPlaceHolder;
        }

        void _placeHolder_eventLoadPlaceHolder(RectTransform prefab) {
            _roG = prefab.GetComponent<RadioOrderG>();
                if (_ro != null) {
                _roG.SetRO(_ro, false);
            }
        }
        #endregion Unity
        #region Public

        public ARadioOrder RadioOrder {
            get {
                return _ro;
            }
            set {
                _ro = value;
                if (_roG != null) {
                    _roG.SetRO(_ro, false);
                }
            }
        }
        #endregion Public
    }
}
