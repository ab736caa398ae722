/*
 * Shows one driver's card with name, age, talent rank, stats, photo and country, and keeps single
 * selection across all cards. All instances share the static OnSelect event. Any card that raises
 * it becomes selected and every other subscribed card deselects. Init must supply the driver
 * before Refresh, because every field read comes from _driver.
 */
using System;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using PrineFen.Academy;
using IxvoZo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Component that renders a driver form.
/// </summary>
public class DriverItemInfo : MonoBehaviour
{
    /// <summary>
    /// Static, so one invocation reaches every live card. This is how selecting one card clears all
    /// the others.
    /// </summary>
    public static event Action<DriverItemInfo> OnSelect;

    [SerializeField] private GameObject _selectedP;
    [SerializeField] private GameObject _lockedP;

    // UI Components
    [SerializeField] private DriverPhotoUI _driverSprite;
    [SerializeField] private Text _driverName;
    [SerializeField] private Text _driverAge;
    [SerializeField] private Text _driverTrait;
    [SerializeField] private DRAVINOR.Drivers.RankingDriver _rankingStar;
    [SerializeField] private DRAVINOR.Drivers.PanelStats _statsPanel;

    [SerializeField] private Image _countryIcon;
    [SerializeField] private Text _countryName;

    private Driver _driver;

    private bool _selected;
    
    private GenericDriverTrainingSlot _slot;

    public Driver Driver
    {
        get { return _driver; }
    }
    
    public GenericDriverTrainingSlot Slot
    {
        get { return _slot; }
    }

    public bool IsSelected
    {
        get { return _selected; }
    }

    public void Init(Driver driver, bool selected = false, GenericDriverTrainingSlot slot = null)
    {
        _driver = driver;
        _slot = slot;
        _selected = selected;
        // A driver locked in training shows the locked panel instead of the selected marker, even
        // when passed as selected.
        _selectedP.SetActive(_selected && !_driver.isLockedInTraining);
        _lockedP.SetActive(_driver.isLockedInTraining);
        Refresh();
    }

    private void Awake()
    {
        // The first CanvasGroup found in this object or its children starts fully transparent.
        GetComponentInChildren<CanvasGroup>().alpha = 0f;
        // Removing before adding keeps the handler subscribed only once if Awake runs again on the
        // same instance.
        OnSelect -= _OnSelect;
        OnSelect += _OnSelect;
    }

    private void Start()
    {
        // A card passed as selected in Init broadcasts in Start, which deselects the rest. This
        // only works if Init runs before Start.
        if (_selected)
        {
            OnSelect?.Invoke(this);
        }
    }

    private void OnDestroy()
    {
        OnSelect -= _OnSelect;
    }

    private void _OnSelect(DriverItemInfo ss)
    {
        if (ss == this)
        {
            _selected = true;
        }
        else
        {
            _selected = false;
        }

        _selectedP.SetActive(_selected);
    }

    /// <summary>
    /// Refresh this driver renderer.
    /// </summary>
    public void Refresh()
    {
        var teamMemberToolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;

        _driverName.text = _driver.GetFullName();
        _driverAge.text = _driver.Age.ToString();
        _driverTrait.text = "Trait";

        _rankingStar.rank = _driver.Talent;
        _statsPanel.driver = _driver;
        _driverSprite.SetPhoto(_driver.Photo);
        _countryName.text = teamMemberToolbox.GetLocalizedCountry(_driver);
        _countryIcon.sprite = teamMemberToolbox.GetFlag(_driver);
    }

    /// <summary>
    /// Start animating this driver row.
    /// </summary>
    public void Animate()
    {
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator _animator in animators)
        {
            _animator.enabled = true;
        }
    }

    /// <summary>
    /// Sets its own flag and then notifies everyone. The shared handler leaves this card selected
    /// and clears all the others.
    /// </summary>
    public void OnClick()
    {
        _selected = true;
        OnSelect?.Invoke(this);
    }
}
