/*
 * Shows the reward for one driver skill. Assigning VO stores the reward and then drives the Driver
 * setter, which resets every animated element, fills in the driver photo and team livery color,
 * and picks the academy display or the normal display by reward type. Both displays fill the skill
 * name, level, slider, icon and five progress pips, then schedule ShowImprovedSkill one second
 * later to add the reward's points and fade in the new level. A skill already at its maximum in
 * the normal display plays the max bar animation instead. Awake caches the starting text color, so
 * it must run before VO is set.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen.TeamMembers;
using IxvoZo;
using DG.Tweening;

namespace DRAVINOR.RewardsOverlay
{
	public class SkillRewardElement : MonoBehaviour
	{
		// Skill icons
		[SerializeField, Header("Skill Icons")] private Sprite StaminaIcon;
		[SerializeField] private Sprite DefenseIcon;
		[SerializeField] private Sprite TechniqueIcon;
		[SerializeField] private Sprite AttackIcon;

		// Show driver part
		[SerializeField, Header("Driver elements")] private DriverPhotoUI photo = null;
		[SerializeField] private Image liveryBg = null;

		// Show skill and subskill part
		[SerializeField, Header("Skill elements")] private GameObject _subSkillContainer = null;
		[SerializeField] private Image skillIcon = null;
		[SerializeField] private Text skillName = null;
		[SerializeField] private Text skillValue = null;
		[SerializeField] private Slider skillSlider = null;
		/// <summary>
		/// Pips for progress toward the next level, indexed 0 to 4 by both display methods, so the
		/// array needs at least five entries.
		/// </summary>
		[SerializeField] private GameObject[] subSkillValues = null;

		[SerializeField] private Slider improvedSkillSlider = null;
		/// <summary>
		/// Pips for the improved state; how many light depends on this array's length, not on a
		/// fixed count.
		/// </summary>
		[SerializeField] private GameObject[] improvedSubSkillValues = null;
		[SerializeField] private Image _improvedSkillImage = null;
		[SerializeField] private Text _newLevelTxt = null;
		private RectTransform _improvedSkillImageTransform;
		private RectTransform _improvedSkillImageTransformOriginal;

		// Max Skill Bar
		[SerializeField, Header("Max Bar")] private GameObject _maxSkillBar = null;
		[SerializeField] private Image _leftMaxBar = null;
		[SerializeField] private Text _centerMaxTest = null;
		[SerializeField] private Image _rightMaxBar = null;
		private RectTransform _maxSkillBarTransform;
		private RectTransform _maxSkillBarTransformOriginal;
		private RectTransform _leftMaxBarTransform;
		private RectTransform _leftMaxBarTransformOriginal;
		private RectTransform _centerMaxBarTransform;
		private RectTransform _centerMaxBarTransformOriginal;
		private RectTransform _rightMaxBarTransform;
		private RectTransform _rightMaxBarTransformOriginal;
		/// <summary>
		/// Text color of skillValue captured in Awake and written back on every driver change.
		/// </summary>
		private Color _skillValueColor;

		private IDriver _driver;

		private SkillType _selectedSkillType;

		private RewardElementVO _vo;

		/// <summary>
		/// _vo is stored before Driver is set because the Driver setter and the display methods
		/// read _vo.rewardType, _vo.sType and _vo.sPoints; the VO's driver must not be null, since
		/// the setter reads its Photo.
		/// </summary>
		public RewardElementVO VO
		{
			get { return _vo; }
			set
			{
				_vo = value;
				Driver = _vo.driver;
			}
		}

		private IDriver Driver
		{
			get { return _driver; }
			set
			{
				// Apply here initial data
				_improvedSkillImageTransform = _improvedSkillImageTransformOriginal;
				// Fades of 0.01 s make these elements transparent almost at once, so
				// ShowImprovedSkill and the max bar sequence can fade them back in from zero.
				_improvedSkillImage.DOFade(0, 0.01f);
				skillValue.color = _skillValueColor;

				_centerMaxTest.DOFade(0, 0.01f);
				_leftMaxBar.DOFade(0, 0.01f);
				_rightMaxBar.DOFade(0, 0.01f);

				improvedSkillSlider.value = 0;
				// The improved slider stays at 0 and disabled until ShowImprovedSkill enables it
				// and tweens it.
				improvedSkillSlider.enabled = false;

				// Scaled to zero here so ShowImprovedSkill can grow it back to one over 0.3 s.
				_newLevelTxt.GetComponent<RectTransform>().localScale = Vector3.zero;
				_newLevelTxt.DOFade(0, 0.01f);

				foreach (GameObject item in subSkillValues)
				{
					item.SetActive(false);
				}
				foreach (GameObject item in improvedSubSkillValues)
				{
					item.SetActive(false);
				}

				var team = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;

				// _driver is assigned only after the reset, and the display methods below read it,
				// so this order must hold.
				_driver = value;

				photo.SetPhoto(_driver.Photo);
				liveryBg.color = InstantiatedSingleton<PrineFen.Teams.TeamToolbox>.Instance.GetTeamLiveryColor(team.LiveryColorCode);

				// Academy rewards go to ShowSkillAcademy; every other reward type goes to
				// ShowSkill.
				if (_vo.rewardType == PrineFen.RewardAndObjectiveType.Academy)
				{
					ShowSkillAcademy();
				}
				else
				{
					ShowSkill();
				}
			}
		}

		void Awake()
		{
			_improvedSkillImageTransform = _improvedSkillImage.GetComponent<RectTransform>();
			_improvedSkillImageTransformOriginal = _improvedSkillImageTransform;

			_leftMaxBarTransform = _leftMaxBar.gameObject.GetComponent<RectTransform>();
			_leftMaxBarTransformOriginal = _leftMaxBarTransform;

			_centerMaxBarTransform = _centerMaxTest.gameObject.GetComponent<RectTransform>();
			_centerMaxBarTransformOriginal = _centerMaxBarTransform;

			_rightMaxBarTransform = _rightMaxBar.gameObject.GetComponent<RectTransform>();
			_rightMaxBarTransformOriginal = _rightMaxBarTransform;

			_maxSkillBarTransform = _maxSkillBar.GetComponent<RectTransform>();
			_maxSkillBarTransformOriginal = _maxSkillBarTransform;
			_skillValueColor = skillValue.color;
		}

		private void ShowSkill()
		{	
			// Set skill values and get amount of skill progress.
			_selectedSkillType = _vo.sType;
			TeamMemberSkill skill = _driver.GetSkill(_selectedSkillType);
			skillName.text = Translate.l("SkillType." + _selectedSkillType.ToString());
			skillValue.text = skill.SkillLevel.ToString();
			// Slider fill is level over the tier's maximum for this skill; for example, level 12
			// with a maximum of 40 gives 0.3. The float casts keep integer division from giving 0.
			skillSlider.value = (float)skill.SkillLevel / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, skill.Type);

			// Set subskill values
			int subSkillCount = 5;
			// Pips show unspent points as fifths of a level, rounded by Mathf.RoundToInt, which
			// sends halves to the even integer: with PointsPerLevel 10, 3 points give 1.5 and 2
			// pips, and 9 points give 4.5 and 4 pips.
			int subSkillResult = Mathf.RoundToInt(subSkillCount * ((float)skill.UnspentPoints / (float)skill.PointsPerLevel));
			// A full level of unspent points, such as 10 of 10 giving 5, lights no pips, while 19
			// of 20 gives 4.75, which rounds to 5 and lights all five.
			if (subSkillResult == subSkillCount && skill.UnspentPoints >= skill.PointsPerLevel) {
				subSkillResult = 0;
			}
			for (int i = 0; i < subSkillCount; i++)
			{
				subSkillValues[i].SetActive(i < subSkillResult ? true : false);
			}

			// Skill types other than these four leave the sprite from the previous reward.
			switch (_selectedSkillType)
			{
				case SkillType.Attack:
					skillIcon.sprite = AttackIcon;
					break;
				case SkillType.Defense:
					skillIcon.sprite = DefenseIcon;
					break;
				case SkillType.Stamina:
					skillIcon.sprite = StaminaIcon;
					break;
				case SkillType.Technique:
					skillIcon.sprite = TechniqueIcon;
					break;
			}

			// If the driver don't have the skill at max we call animation, if not, animate here bar skill
			if (!skill.IsMaxSkill)
			{
				_maxSkillBar.SetActive(false);
				_subSkillContainer.SetActive(true);
				// Invoke finds the method by its name as a string, so renaming ShowImprovedSkill
				// would not be caught at compile time.
				Invoke("ShowImprovedSkill", 1f);
			}
			else
			{
				_maxSkillBar.SetActive(true);
				_subSkillContainer.SetActive(false);
				// PrependInterval makes the appended center fade run from 1 s to 1.3 s, while
				// Insert at 0 fades both side bars in over the first second.
				Sequence mySequence = DOTween.Sequence();
				mySequence.PrependInterval(1f);
				mySequence.Append(_centerMaxTest.DOFade(1f, 0.3f));
				mySequence.Insert(0, _leftMaxBar.DOFade(1f, 1f));
				mySequence.Insert(0, _rightMaxBar.DOFade(1f, 1f));
			}
		}

		private void ShowSkillAcademy()
		{
			_selectedSkillType = _vo.sType;

			// Si el skill del driver no es maximo mostramos animaciones normales, si no hacemos el reveal del skill y dejamos que 
			// salga el indicador maximo de skill con el icono y el resplandor
			TeamMemberSkill skill = _driver.GetSkill(_selectedSkillType);
			// Unlike ShowSkill, this switches to the sub-skill view only when the container is
			// inactive and the skill is below max; in every other case the container and max bar
			// keep their current state, and no max bar animation is played here.
			if (!_subSkillContainer.activeInHierarchy && !skill.IsMaxSkill)
			{
				_subSkillContainer.SetActive(true);
				_maxSkillBar.SetActive(false);
			}
			// Set skill values and get amouht of skill progress
			skillName.text = Translate.l("SkillType." + _selectedSkillType.ToString());
			skillValue.text = skill.SkillLevel.ToString();
			skillSlider.value = (float)skill.SkillLevel / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, skill.Type);

			// Set subskill values
			int subSkillCount = 5;
			int subSkillResult = Mathf.RoundToInt(subSkillCount * ((float)skill.UnspentPoints / (float)skill.PointsPerLevel));
			if (subSkillResult == subSkillCount && skill.UnspentPoints >= skill.PointsPerLevel)
			{
				subSkillResult = 0;
			}
			for (int i = 0; i < subSkillCount; i++)
			{
				subSkillValues[i].SetActive(i < subSkillResult ? true : false);
			}
			switch (_selectedSkillType)
			{
				case SkillType.Attack:
					skillIcon.sprite = AttackIcon;
					break;
				case SkillType.Defense:
					skillIcon.sprite = DefenseIcon;
					break;
				case SkillType.Stamina:
					skillIcon.sprite = StaminaIcon;
					break;
				case SkillType.Technique:
					skillIcon.sprite = TechniqueIcon;
					break;
			}
			// The improvement step is scheduled for every academy reward, max skill included.
			Invoke("ShowImprovedSkill", 1f);
		}

		/// <summary>
		/// The improved-skill step: the reward's points go on the driver copy the element shows (the
		/// team's driver already has them), then the new level, its slider and pips fade in.
		/// </summary>
		private void ShowImprovedSkill()
		{
			TeamMemberSkill skill = _driver.GetSkill(_selectedSkillType);
			skill.AddPoints(_vo.sPoints);
			skillValue.text = skill.SkillLevel.ToString();
			_newLevelTxt.text = skill.SkillLevel.ToString();
			improvedSkillSlider.enabled = true;
			// The slider tweens over 0.5 s to the level after AddPoints, divided by the same tier
			// maximum used for the first slider.
			improvedSkillSlider.DOValue((float)skill.SkillLevel / (float)InstantiatedSingleton<DriversDataConfigurator>.Instance.GetMaxSkillValue(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, skill.Type), 0.5f);
			// These pips scale to the array length and have no full-level reset: with 5 pips, 5 of
			// 10 points give 2.5, which rounds to 2.
			int pips = Mathf.RoundToInt(improvedSubSkillValues.Length * ((float)skill.UnspentPoints / (float)skill.PointsPerLevel));
			for (int i = 0; i < improvedSubSkillValues.Length; i++)
			{
				improvedSubSkillValues[i].SetActive(i < pips);
			}
			_improvedSkillImage.DOFade(1f, 0.3f);
			_newLevelTxt.DOFade(1f, 0.3f);
			_newLevelTxt.GetComponent<RectTransform>().DOScale(Vector3.one, 0.3f);
		}
	}
}
