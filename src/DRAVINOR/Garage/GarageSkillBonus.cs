/*
 * Shows one skill bonus. Assigning BonusVO sets the translated title, shows the bonus as "+N%" (5
 * becomes +5%) and toggles the upgrade icon.
 */
using PrineFen.Garage.VO;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.Garage {
	public class GarageSkillBonus : MonoBehaviour {

		[SerializeField]
		private Text skillName;
		[SerializeField]
		private Text bonus;
		[SerializeField]
		private GameObject upgradeIcon;

		private SkillBonusVO _vo;

		public SkillBonusVO BonusVO {
			get {
				return _vo;
			}
			set {
				_vo = value;
				skillName.text = Translate.l("garage."+_vo.Title);
				bonus.text = "+"+_vo.Bonus+"%";
				upgradeIcon.SetActive(_vo.ShowUpgrade);
			}
		}
	}
}
