/*
 * Shows a driver's portrait and full name whenever the driver property is set.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen.TeamMembers;

public class DecisionTimeDriverInfo : MonoBehaviour
{
    [HideInInspector]
    public IDriver driver
    {
        get
        {
            return _driver;
        }

        set
        {
            // Setting null is ignored, so the previous driver and its display stay as they were.
            if(value != null)
            {
                TeamMemberToolbox teamMemberToolbox = IxvoZo.InstantiatedSingleton<TeamMemberToolbox>.Instance;

                _driver = value;
                portrait.sprite = teamMemberToolbox.GetSprite(_driver);
                driverName.text = _driver.GetFullName();
            }
        }
    }

    private IDriver _driver;

    public Image portrait;
    public Text driverName;
}
