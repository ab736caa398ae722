using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace DRAVINOR.MyTeam
{
    /// <summary>
    /// Lets the player rename the team and pick its logo; TeamName and TeamLogoCode expose the
    /// current choices to whoever saves them.
    /// </summary>
    public class MyTeamMainSection : MonoBehaviour
    {
        [SerializeField]
        private InputField       nameInput;
        [SerializeField]
        private GameObject       logoRendererPrefab;
        [SerializeField]
        private GameObject       logoContainer;

        private List<MyTeamLogoRenderer> _logosList = new List<MyTeamLogoRenderer>();
        private string                   _teamLogoCode = string.Empty;

        void OnEnable()
        {
        }
        /// <summary>
        /// Rebuilds the whole logo list on every call. The name field is only overwritten when the
        /// current user has a team.
        /// </summary>
        public void Refresh()
        {
            if (Team != null)
            {
                nameInput.text = Team.Name;
            }
            CleanupList();
            PopulateList();
        }
        /// <summary>
        /// Destroy only takes effect at the end of the frame, so the old children are still in the
        /// container until then. Clearing the list now means lookups see only the new renderers.
        /// </summary>
        private void CleanupList()
        {
            Transform container = logoContainer.transform;
            foreach (Transform child in container)
            {
                Destroy(child.gameObject);
            }
            _logosList.Clear();
        }
        private void PopulateList()
        {
            PrineFen.Teams.TeamToolbox toolBox = IxvoZo.InstantiatedSingleton<PrineFen.Teams.TeamToolbox>.Instance;

            if (Team != null)
            {
                // A team without a logo gets the middle toolbox logo written onto it, e.g. 7 logos
                // gives index 3.
                Team.Logo = Team.Logo ?? toolBox.Logos[toolBox.Logos.Length / 2];
            }
            
            GameObject tmpGO;
            foreach (string logoCode in toolBox.Logos)
            {
                tmpGO = GameObject.Instantiate(logoRendererPrefab);
                tmpGO.name = "Logo " + logoCode;
                tmpGO.transform.SetParent(logoContainer.transform, false);

                MyTeamLogoRenderer tmpRenderer = tmpGO.GetComponent<MyTeamLogoRenderer>();
                tmpRenderer.Data = logoCode;

                if (Team != null)
                {
                    if (Team.Logo == logoCode)
                    {
                        // _teamLogoCode is not reset between refreshes, so an earlier pick stays
                        // set when no renderer matches the team logo.
                        _teamLogoCode = logoCode;
                        // Fires the same click handlers a tap on this renderer would.
                        tmpRenderer.GetComponent<Button>().onClick.Invoke();
                    }
                }

                _logosList.Add(tmpRenderer);
            }

            // Empty here means there is no team, or no renderer has been matched to a code yet.
            if (string.IsNullOrEmpty(_teamLogoCode))
            {
                // Deferred by one frame so it runs after the old renderers are destroyed and the
                // new ones have started.
                IxvoZo.Utils.CallWaitFrameCoroutine(delegate
                    {
                        // Middle renderer, e.g. 7 logos gives index 3 and 6 logos also gives index
                        // 3.
                        int middleID = _logosList.Count / 2;
                        _teamLogoCode = _logosList[middleID].Data;
                        _logosList[middleID].GetComponent<Button>().onClick.Invoke();
                    }, 1, this);

            }
            else
            {
                // Find returns null when the stored code is not among the current logos; the
                // deferred click is then skipped.
                MyTeamLogoRenderer tmpRenderer = _logosList.Find(x => x.Data == _teamLogoCode);
                IxvoZo.Utils.CallWaitFrameCoroutine(delegate
                    {
                        if (tmpRenderer != null)
                        {
                            tmpRenderer.GetComponent<Button>().onClick.Invoke();
                        }
                    }, 1, this);
            }
        }

        private PrineFen.Teams.ITeam Team
        {
            get
            {
                if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser != null
                    && IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team != null)
                {
                    return IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
                }
                return null;
            }
        }

        public void ZoomClick()
        {
            this.SendMessageUpwards("ShowZoom");
        }
        public void ColorPickerClick()
        {
            this.SendMessageUpwards("ShowColorPicker");
        }

        /// <summary>
        /// Makes the field editable and opens the on-screen keyboard prefilled with the current
        /// name.
        /// </summary>
        public void EditNameClick()
        {
            nameInput.interactable = true;
            nameInput.ActivateInputField();
            TouchScreenKeyboard.Open(nameInput.text);
        }

        /// <summary>
        /// Only records the code; nothing else is updated here.
        /// </summary>
        public void LogoSelect(string code)
        {
            _teamLogoCode = code;
        }

        public string TeamLogoCode
        {
            get { return _teamLogoCode; }
        }
        public string TeamName
        {
            get { return nameInput.text; }
        }

    }
}
