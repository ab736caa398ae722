/*
 * Builds a column of `StatsCell` rows for a driver, one each for Stamina, Defense, Technique and
 * Attack. Cells are cloned from an inactive template and reused by skill type. The colour ranges
 * set in the inspector are handed to the template in `Awake`, so the cells carry them.
 */
namespace DRAVINOR.Drivers
{
    using UnityEngine;
    using PrineFen.TeamMembers;
    using System.Collections.Generic;

    [System.Serializable]
    public class ColorRange
    {
        /// <summary>
        /// Upper bound, as a fraction of the tier maximum, for which this range's colour and sprite
        /// apply. `StatsCell` scans the ranges in list order.
        /// </summary>
        public float maxValue;
        public Color color;
        public Sprite image;
    }

    public class PanelStats : MonoBehaviour
    {
        public StatsCell cellPrefab;
        public List<ColorRange> barColors = new List<ColorRange>();

        private IDriver _driver;
        public IDriver driver
        {
            get
            {
                return this._driver;
            }
            set
            {
                this._driver = value;
                // Assigning null keeps the cells from the previous driver on screen.
                if (value != null)
                {
                    this.CreateCell(this._driver, this._driver.GetSkill(SkillType.Stamina));
                    this.CreateCell(this._driver, this._driver.GetSkill(SkillType.Defense));
                    this.CreateCell(this._driver, this._driver.GetSkill(SkillType.Technique));
                    this.CreateCell(this._driver, this._driver.GetSkill(SkillType.Attack));
                }
            }
        }

        private List<StatsCell> _cells = new List<StatsCell>();

        /// <summary>
        /// Reuses the cell already showing this skill type, otherwise clones the template. The
        /// template is inactive, so a clone's components don't run `Awake` until `SetActive`. That
        /// comes after `SetParent`, so a `NextLevelbar` inside the cell finds this panel and its
        /// already-assigned driver.
        /// </summary>
        private void CreateCell(IDriver driver, TeamMemberSkill skill)
        {
            StatsCell cell = this._cells.Find(c => c.skill.Type == skill.Type);
            if (cell == null)
            {
                cell = GameObject.Instantiate<StatsCell>(this.cellPrefab);
                cell.transform.SetParent(this.transform, false);
                cell.gameObject.SetActive(true);
                this._cells.Add(cell);
            }
            cell.skill = skill;
        }

        private void Awake()
        {
            this.cellPrefab.gameObject.SetActive(false);
            // Must happen before any cell is cloned, so every clone carries the colour ranges.
            this.cellPrefab.barColors = this.barColors;
        }
    }
}
