/*
 * Drives a panel that slides up to show one button per configured livery color and remembers which
 * color code is chosen. Awake parks the panel below its resting spot and seeds the code from the
 * user's team, or the first configured color when there is no team. Open rebuilds the buttons,
 * marks the team's current color and tweens the panel in, while Close tweens it out and then
 * deactivates it. Clicks come back through LiveryColorClick, which stores the code and passes the
 * LiveryColorData on as a "LiveryColorSelect" message. TeamColorCode exposes the chosen code.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

// Application flow (MyTeam) component
// Controlled by MyTeam

namespace DRAVINOR.MyTeam
{
    public class MyTeamColorPickerSection : MonoBehaviour
    {
        [SerializeField]
        private GameObject colorRendererPrefab;
        [SerializeField]
        private GameObject colorContainer;

        private RectTransform _t;

        void Awake()
        {
            _t = GetComponent<RectTransform>();

            // Sets y to minus the panel's own height, so a 400-unit-tall panel rests at y = -400
            // until Open tweens it to 0 over 0.3 s.
            _t.anchoredPosition = new Vector2(_t.anchoredPosition.x, -_t.sizeDelta.y);

            if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser != null && IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.HasTeam())
            {
                _teamColorCode = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.LiveryColorCode;
            }
            else
            {
                _teamColorCode = AppConfiguration.instance.liveryColors[0].code;
            }
        }

        public void Open()
        {
            CleanupList();
            PopulateList();

            _t.DOAnchorPos(new Vector2(_t.anchoredPosition.x, 0), 0.3f);
        }

        public void Close()
        {
            _t.DOAnchorPos(new Vector2(_t.anchoredPosition.x, -_t.sizeDelta.y), 0.3f).OnComplete(() => gameObject.SetActive(false));
        }

        private void CleanupList()
        {
            Transform tContainer = colorContainer.transform;

            // Destroy takes effect at the end of the frame, so removing children here does not
            // disturb the loop, and the old buttons briefly coexist with the ones PopulateList
            // adds.
            foreach (Transform t in tContainer)
            {
                Destroy(t.gameObject);
            }
        }

        private void PopulateList()
        {
            List<LiveryColorData> colors = AppConfiguration.instance.liveryColors;

            GameObject go;

            foreach (LiveryColorData lcd in colors)
            {
                go = Instantiate(colorRendererPrefab) as GameObject;
                go.name = "Color " + lcd.code;

                // Passing false keeps the prefab's local position and scale under the container
                // instead of preserving its world placement.
                go.transform.SetParent(colorContainer.transform, false);

                MyTeamLiveryColorRenderer cr = go.GetComponent<MyTeamLiveryColorRenderer>();

                cr.Data = lcd;

                // Select makes this renderer the one shared selection across all color renderers
                // and shows its selection icon.
                if (Team != null && Team.LiveryColorCode == lcd.code)
                {
                    cr.Select();

                    _teamColorCode = lcd.code;
                }
            }

            // Runs only when no code was set by Awake, an earlier click or a matching team color;
            // it then defaults to the first configured color and reports it upward like a click
            // would.
            if (string.IsNullOrEmpty(_teamColorCode))
            {
                _teamColorCode = AppConfiguration.instance.liveryColors[0].code;

                SendMessageUpwards("LiveryColorSelect", AppConfiguration.instance.liveryColors[0]);
            }
        }

        #region IO
        /// <summary>
        /// Returns null when there is no current user or the user has no team, so PopulateList
        /// marks nothing in that case.
        /// </summary>
        private PrineFen.Teams.ITeam Team
        {
            get
            {
                if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser != null && IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team!=null)
                {
                    return IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reached through the "LiveryColorClick" message each color renderer sends upward. It
        /// records the code and forwards the data as "LiveryColorSelect", the name MyTeam's method
        /// listens for.
        /// </summary>
        public void LiveryColorClick(LiveryColorData data)
        {
            _teamColorCode = data.code;

            SendMessageUpwards("LiveryColorSelect", data);
        }

        private string _teamColorCode = string.Empty;

        /// <summary>
        /// Falls back to the first configured color when the stored code is empty, and caches that
        /// fallback in the field.
        /// </summary>
        public string TeamColorCode
        {
            get
            {
                if (string.IsNullOrEmpty(_teamColorCode))
                {
                    _teamColorCode = AppConfiguration.instance.liveryColors[0].code;
                }
                return _teamColorCode; 
            }
        }
        #endregion
    }
}
