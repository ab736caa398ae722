using IxvoZo;
using MellaNo;
using PrineFen.TeamMembers;
using DRAVINOR.Drivers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the Drivers screen. Drivers fills free slots with a blank new Driver(), whose Id is
/// null: such a cell shows as empty and cannot be selected. Tapping a driver selects its cell and
/// toggles its info panel, whose buttons lead to InfoClick and, through the inspector, to
/// Drivers.SwitchDriverPosition.
/// </summary>
public class DriverCell : MonoBehaviour
{
    private static DriverCell _selected;

    [SerializeField]
    private DriverPhotoUI _photo;
    [SerializeField]
    private Text _driverName;
    [SerializeField]
    private RankingDriver _ranking;
    [SerializeField]
    private GameObject _driverGroup;
    [SerializeField]
    private GameObject _emptySlot;
    [SerializeField]
    private GameObject _panelInfo;

    private IDriver _driver;

    public IDriver driver
    {
        get
        {
            return _driver;
        }
        set
        {
            _driver = value;
            bool empty = _driver.Id == null;
            _driverGroup.SetActive(!empty);
            _emptySlot.SetActive(empty);
            SwitchPanelInfo(false);
            if (!empty)
            {
                _photo.SetPhoto(_driver.Photo);
                _driverName.text = _driver.GetFullName(true);
                _ranking.rank = _driver.Talent;
            }
        }
    }

    /// <summary>
    /// The last cell tapped; it may belong to a screen that is gone.
    /// </summary>
    public static DriverCell GetDriverCellSelected()
    {
        return _selected;
    }

    public static IDriver GetDriverSelected()
    {
        return _selected.driver;
    }

    public void OnClick()
    {
        if (_driver.Id == null)
            return;
        if (_selected != null && _selected != this)
            _selected.SwitchPanelInfo(false);
        _selected = this;
        SwitchPanelInfo(!_panelInfo.activeSelf);
    }

    /// <summary>
    /// InfoDriver reads this cell's driver through GetDriverSelected.
    /// </summary>
    public void InfoClick()
    {
        Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.InfoDriver, true, null, true);
    }

    public void SwitchPanelInfo(bool show)
    {
        _panelInfo.SetActive(show);
    }
}
