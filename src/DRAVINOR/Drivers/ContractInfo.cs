/*
 * Fills a driver's contract panel each time driver is set. The setter chooses a morale icon and
 * tint, formats the financial value and salary, writes the expiry text and toggles a
 * short-contract alert.
 */
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen.TeamMembers;

namespace DRAVINOR.Drivers
{
	public class ContractInfo : MonoBehaviour {
		
		public Image moraleIcon;
		public Sprite moraleHigh;
		public Sprite moraleNormal;
		public Sprite moraleLow;

		[Header("Contract")]
		public Text expires;
		public Text financialValue;
		public Text salary;
		public GameObject alert;

		public IDriver _driver;

	    
	    public IDriver driver
	    {
	        get
	        {
	            return _driver;
	        }
	        set
	        {
	            _driver = value;

				// High and Normal both tint green and Low tints red. Any other MoraleType leaves
				// the icon's sprite and colour as they were.
				switch (_driver.MoraleLevel)
				{
					case MoraleType.High :
						moraleIcon.sprite = moraleHigh;
						moraleIcon.color = Color.green;
					break;
					case MoraleType.Normal:
						moraleIcon.sprite = moraleNormal;
						moraleIcon.color = Color.green;
					break;
					case MoraleType.Low:
						moraleIcon.sprite =  moraleLow;
						moraleIcon.color = Color.red;
					break;
				}

				financialValue.text = Formatters.KiloFormat(_driver.FinancialValue);
				salary.text = Formatters.KiloFormat(_driver.CurrentSalary);
				string expiresTime = string.Empty + _driver.ContractLength;
				expires.text = string.Format(Translate.l("Drivers.ContractExpires"), expiresTime);
				// The alert shows only when ContractLength is below 5: a length of 4 shows it and
				// 5 hides it.
				alert.SetActive(_driver.ContractLength < 5);
	        }
	    }
	}
}
