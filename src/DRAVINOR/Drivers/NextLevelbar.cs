/*
 * Draws a segmented progress bar for one team member skill, showing how many unspent points have
 * gone toward the next level. When a training slot for the same skill and the same driver is
 * selected, it also previews the points that slot would add. Assigning `skill` (done by
 * `StatsCell`), a `DriverItemInfo` selection or a `SelectableSkill` selection each call
 * `_Refresh`. `_Refresh` rebuilds every segment from the template Image and may restart the
 * DOTween level-up sequence. The driver it compares against is read from the enclosing
 * `PanelStats` once, in `Awake`.
 */
namespace DRAVINOR.Drivers
{
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using PrineFen.TeamMembers;
    using IxvoZo;
    using PrineFen.Academy;
    using System;
    using DG.Tweening;

    public class NextLevelbar : MonoBehaviour
    {
        /// <summary>
        /// Template cloned once per segment. It is hidden after the first refresh and is the only
        /// child Image that a rebuild spares.
        /// </summary>
        public Image prefabSegment;
        public Color deactive;
        /// <summary>
        /// Colour of lit segments. `StatsCell` overwrites it with the colour of the matching bar
        /// range before it assigns the skill, so the next refresh uses that colour.
        /// </summary>
        public Color active;
        public Color upgrade;
        /// <summary>
        /// Number of segments rebuilt on each refresh, and also the scale that turns the
        /// unspent-point ratio into a count of lit segments.
        /// </summary>
        public int numSegments = 5;        
        [SerializeField]
        private Image _value;
        [SerializeField]
        private GameObject _valueText;
        [SerializeField]
        private Image _improvedValue;
        [SerializeField]
        private Image _improvedSkillImage;
        [SerializeField]
        private RectTransform _improvedSkillImageStartPoint;
        private RectTransform _improvedSkillImageRectTransform;
        private int _skillPointGained;
        private Text _valueNumberText;
        private float _imageFillAmountValue;
        private SelectableSkill _skillSelected;
        private DriverItemInfo _driverSelected;
        /// <summary>
        /// Captured once in `Awake`, so later changes to `PanelStats.driver` are not seen here. A
        /// selection previews gains only when the selected item's driver is this same reference.
        /// </summary>
        private IDriver _refDriver;
        /// <summary>
        /// Killed and replaced on each level-up preview, so only one preview sequence runs at a
        /// time.
        /// </summary>
        private Sequence _skillAnimation;

        private TeamMemberSkill _skill;
        /// <summary>
        /// Setting the skill redraws the bar at once, so the caller needs no separate refresh call.
        /// </summary>
        public TeamMemberSkill skill
        {
            get
            {
                return this._skill;
            }
            set
            {
                this._skill = value;
                this._Refresh();
            }
        }
        
        private void Awake()
        {
            // Removing the handler before adding it keeps one subscription on each static event,
            // so one selection causes one refresh.
            DriverItemInfo.OnSelect -= this.DriverItemInfo_OnSelect;
            DriverItemInfo.OnSelect += this.DriverItemInfo_OnSelect;

            SelectableSkill.OnSelect -= this.SelectableSkill_OnSelect;
            SelectableSkill.OnSelect += this.SelectableSkill_OnSelect;

            // Needs a `PanelStats` above this object; `GetComponentInParent` returns null without
            // one and the `.driver` access would then fail.
            this._refDriver = this.GetComponentInParent<PanelStats>().driver;
      
            if (this._improvedSkillImage != null)
            {
                this._improvedSkillImageRectTransform = this._improvedSkillImage.GetComponent<RectTransform>();
            }

            if (this._valueText != null)
            {
                this._valueNumberText = this._valueText.GetComponent<Text>();
                this._valueNumberText.DOColor(Color.white, .01F);
            }

            if (this._improvedValue != null)
            {
                this._improvedValue.color = Color.green;
            }

            this._skillPointGained = 1;
            // Starts with an empty sequence so that the first `Kill` in `_Refresh` has an object
            // to act on.
            this._skillAnimation = DOTween.Sequence();
        }

        private void DriverItemInfo_OnSelect(DriverItemInfo obj)
        {
            this._driverSelected = obj;
            this._Refresh();
        }
        
        private void SelectableSkill_OnSelect(SelectableSkill obj)
        {
            this._skillSelected = obj;
            this._Refresh();
        }

        private void OnDestroy()
        {
            SelectableSkill.OnSelect -= this.SelectableSkill_OnSelect;
            DriverItemInfo.OnSelect -= this.DriverItemInfo_OnSelect;
        }

        /// <summary>
        /// Resets any earlier preview, works out the lit segments and any pending gains, then
        /// rebuilds every segment. Rebuilding from scratch means a new `numSegments` or a new
        /// colour takes effect on the next call.
        /// </summary>
        private void _Refresh()
        {
            // A null or maxed skill leaves the segments and texts from the last draw in place.
            if (this._skill == null || this._skill.IsMaxSkill)
            {
                return;
            }

            if (this._improvedValue != null)
            {
                // A zero-duration tween snaps the preview fill back to the current value, which
                // hides any earlier preview.
                this._improvedValue.DOFillAmount(_value.fillAmount, 0F);
            }

            if (this._improvedSkillImage != null)
            {
                this._improvedSkillImage.DOFade(0F, 0F);
            }
            
            if (this._valueNumberText != null && this._skill != null)
            {
                this._valueNumberText.DOColor(Color.white, .01F);
                this._valueNumberText.DOText(this.skill.SkillLevel.ToString(), 0.01F);
            }

            int gains = 0;
            // Worked example: 5 segments, 3 unspent points and 4 points per level give 5 × 0.75 =
            // 3.75, which rounds to 4 lit segments.
            int lit = Mathf.RoundToInt(this.numSegments * ((float)this._skill.UnspentPoints / this._skill.PointsPerLevel));
            // Removes the segments from the last refresh so they don't accumulate. `Destroy` is
            // deferred, so they disappear at the end of the frame.
            foreach(var img in this.GetComponentsInChildren<Image>())
            {
                if (img != this.prefabSegment)
                {
                    GameObject.Destroy(img.gameObject);
                }
            }
            prefabSegment.gameObject.SetActive(false);
            
            // Gains are shown only when the selected skill type is this bar's skill and the
            // selected driver has a slot and is this panel's driver.
            if (this._skillSelected != null &&
                this._skill.Type == this._skillSelected.SkillType &&
                this._driverSelected != null && this._driverSelected.Slot != null &&
                this._driverSelected.Driver == this._refDriver)
            {
                // With no training entry for this skill in the slot, `gains` stays 0 and no green
                // segments appear.
                SkillToTraining skillToTraining = this._driverSelected.Slot.skills.Find(s => s.skill == this._skill.Type);

                if (skillToTraining != null)
                {
                    gains = skillToTraining.points;
                }

                // The level-up animation plays only when exactly four segments are lit and its
                // image and texts are assigned.
                if (lit == 4 && this._improvedSkillImage != null && this._improvedValue != null && this._valueNumberText != null)
                {
                    // Moves the image back to its start point, so a repeated preview always slides
                    // from the same place.
                    if (this._improvedSkillImageRectTransform.position != this._improvedSkillImageStartPoint.position)
                    {
                        this._improvedSkillImageRectTransform.position = this._improvedSkillImageStartPoint.position;
                    }

                    // Fill fraction for the next level. For example, level 7 with a tier maximum
                    // of 20 gives 8 / 20 = 0.4.
                    float imgReferenceValue = ((float) this._skill.SkillLevel + 1F) /
                                              InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(
                                                  InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier,
                                                  this._skill.Type);

                    // Killing the running sequence keeps two previews from driving the same image
                    // and text at once.
                    this._skillAnimation.Kill();
                    this._skillAnimation = DOTween.Sequence();
                    this._skillAnimation
                        .Append(this._improvedSkillImage.DOFade(1F, .2F))
                        .Insert(0F, this._improvedValue.DOFillAmount(imgReferenceValue, .1F))
                        .Insert(0F, this._improvedSkillImageRectTransform.DOAnchorPos(new Vector2(this._improvedSkillImageStartPoint.anchoredPosition.x, 0.5F), 0.25F))
                        .Insert(0F, this._valueNumberText.DOColor(Color.green, .1F))
                        .Insert(0F, this._valueNumberText.DOText((this._skill.SkillLevel + 1).ToString(), .1F));
                }
            }
            
            
            // Lit segments come first, then up to `gains` green ones, then inactive ones. For
            // example, 5 segments, 2 lit and 2 gains give active, active, green, green, inactive.
            for(int s=0; s<numSegments; s++)
            {
                Image seg = GameObject.Instantiate<Image>(this.prefabSegment);
                // The clone goes under the template's parent, and the template's local scale is
                // copied so every segment matches it.
                seg.transform.SetParent(this.prefabSegment.transform.parent);
                seg.gameObject.SetActive(true);
                seg.transform.localScale = this.prefabSegment.transform.localScale;
                if(lit > s)
                {
                    seg.color = this.active;
                }
                else if (s >= lit && gains > 0)
                {
                    seg.color = Color.green;
                    gains--;
                }
                else
                {
                    seg.color = this.deactive;
                }
            }


        }
    }
}
