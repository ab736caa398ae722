/*
 * Draws one row of the constructors' standings. The owning screen sets the position, background
 * colour and sponsor marker directly. SetData stores the team ranking and fills the name, points
 * and livery colour from it.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen.Teams;

namespace DRAVINOR.ConstructorsChampionshipResult
{
    public class ConstructorsChampionshipResultRenderer : MonoBehaviour
    {
        [SerializeField]
        protected Text _pos;

        [SerializeField]
        protected Text _team;

        [SerializeField]
        protected Text _points;

        [SerializeField]
        protected Image _teamColor;

        [SerializeField]
        protected Image _bg;

        [SerializeField]
        protected GameObject _sponsor;

        private TeamRank _data;

        public void SetBgColor(Color color)
        {
            _bg.color = color;
        }
        public void ShowSponsor(bool visible)
        {
            _sponsor.SetActive(visible);
        }

        public void SetPos(int pos)
        {
            _pos.text = pos.ToString();
        }

        public void SetData(TeamRank data)
        {
            _data = data;
            Refresh();
        }

        /// <summary>
        /// SetData must have stored a ranking first. The swatch colour is looked up from the team's
        /// livery colour code through the team toolbox.
        /// </summary>
        protected void Refresh()
        {
            _team.text = _data.team.Name;
            _points.text = _data.points.ToString();
            _teamColor.color = TeamToolbox.Instance.GetTeamLiveryColor(_data.team.LiveryColorCode);
        }
    }
}
