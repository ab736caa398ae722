/*
 * Shows one skill of a driver as a row: a localised title, an icon by skill type, the level number
 * and a fill bar. Assigning `skill` fills all of these, chooses the bar's colour and sprite from
 * the `barColors` ranges, and then passes the colour and skill on to the `NextLevelbar`. `Compare`
 * separately shows an up or down marker against another skill's level.
 */
namespace DRAVINOR.Drivers
{
    using UnityEngine;
    using UnityEngine.UI;
    using PrineFen.TeamMembers;
    using DG.Tweening;
    using IxvoZo;
    using System.Collections.Generic;

    public class StatsCell : MonoBehaviour
    {

        [Header("Main")]
        public Image icon;
        public Text title;
        public Text points;
        public Image barValue;
        public Sprite StaminaIcon;
        public Sprite DefenseIcon;
        public Sprite TechniqueIcon;
        public Sprite AttackIcon;
        public NextLevelbar nextLevelbar;
        public GameObject NotMaxedBar;
        public GameObject MaxLevelBar;
        public GameObject MaxLevelReached;

        [HideInInspector]
        public List<ColorRange> barColors = new List<ColorRange>();

        [Header("Market Compare")]
        [SerializeField]
        [Space]
        private Image compareIcon;
        [SerializeField]
        private Sprite upIcon;
        [SerializeField]
        private Sprite downIcon;
        [SerializeField]
        private Color upColor;
        [SerializeField]
        private Color downColor;

        private TeamMemberSkill _skill;
        public TeamMemberSkill skill
        {
            get
            {
                return this._skill;
            }
            set
            {
                // Hides any earlier comparison marker, so `Compare` has to run again after each
                // new skill.
                if (this.compareIcon != null)
                {
                    this.compareIcon.gameObject.SetActive(false);
                }


                this._skill = value;
                if (value != null)
                {
                    // The localisation key is built from the enum name, for example
                    // "SkillType.Attack".
                    this.title.text = Translate.l("SkillType." + this._skill.Type.ToString());

                    if (this._skill.SkillLevel == this._skill.MaxSkillLevel)
                    {
                        this.MaxLevelBar.SetActive(true);
                        this.NotMaxedBar.SetActive(false);
                        this.MaxLevelReached.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        this.MaxLevelBar.SetActive(false);
                        this.NotMaxedBar.SetActive(true);                        
                    }

                    this.points.text = string.Empty + this._skill.SkillLevel;
                    
                    // Level as a fraction of the maximum for the current team tier. For example,
                    // level 6 with a maximum of 20 gives 0.3.
                    float perc = (float)this._skill.SkillLevel / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, this._skill.Type);
                    Color c = this.barColors[0].color;
                    Sprite s = this.barColors[0].image;
                    // Takes the first range whose bound is at or above `perc`, so ranges need
                    // ascending bounds. With bounds 0.33, 0.66 and 1, a `perc` of 0.3 picks the
                    // first. If no range matches, the first entry is kept.
                    foreach(var colorRange in this.barColors)
                    {
                        if(colorRange.maxValue >= perc)
                        {
                            c = colorRange.color;
                            s = colorRange.image;
                            break;
                        }
                    }
                    // Fills toward `perc` over one second, not at once.
                    this.barValue.DOFillAmount(perc, 1F);
                    this.barValue.sprite = s;
                    
                    switch (this._skill.Type)
                    {
                        case SkillType.Attack:
                            this.icon.sprite = this.AttackIcon;
                            break;
                        case SkillType.Defense:
                            this.icon.sprite = this.DefenseIcon;
                            break;
                        case SkillType.Stamina:
                            this.icon.sprite = this.StaminaIcon;
                            break;
                        case SkillType.Technique:
                            this.icon.sprite = this.TechniqueIcon;
                            break;
                    }

                    // Set before the skill, because assigning the skill triggers the bar's redraw,
                    // which uses this colour.
                    this.nextLevelbar.active = c;
                    this.nextLevelbar.skill = this._skill;
                }
            }
        }

        /// <summary>
        /// Needs a skill assigned first. A higher own level shows the up icon and colour, a lower
        /// one the down icon, and an equal level hides the marker.
        /// </summary>
        public void Compare(TeamMemberSkill comparedSkill)
        {
            if (this.compareIcon == null || this.upIcon == null || this.downIcon == null)
            {
                return;
            }

            if (this._skill.SkillLevel > comparedSkill.SkillLevel)
            {
                this.compareIcon.gameObject.SetActive(true);
                this.compareIcon.color = this.upColor;
                this.compareIcon.sprite = this.upIcon;
            }
            else if (this._skill.SkillLevel < comparedSkill.SkillLevel)
            {
                this.compareIcon.gameObject.SetActive(true);
                this.compareIcon.sprite = this.downIcon;
                this.compareIcon.color = this.downColor;
            }
            else
            {
                this.compareIcon.gameObject.SetActive(false);
            }
        }
    }
}
