/*
 * A clickable skill icon that keeps single selection across all instances through a static
 * OnSelect event. Init sets the skill and loads its logo. Raising the event marks the sender
 * selected and every other subscribed icon unselected, and each icon shows or hides its _target
 * marker to match.
 */
using System;
using PrineFen.TeamMembers;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SelectableSkill : MonoBehaviour
{
    public static event Action<SelectableSkill> OnSelect;

    [SerializeField] private GameObject _target;
    [SerializeField] private Image _logo;
    private bool _selected;
    private SkillType _skillType = SkillType.None;

    /// <summary>
    /// Skill type shown by this item.
    /// </summary>
    public SkillType SkillType
    {
        get { return _skillType; }
    }

    /// <summary>
    /// Init this SkillItem.
    /// </summary>
    public void Init(SkillType t, bool selected = false)
    {
        _skillType = t;
        // The path uses the lowercased type name, so SkillType.None loads
        // "Sprites/Academy/academy-none-logo".
        _logo.sprite =
            Resources.Load<Sprite>(string.Format("Sprites/Academy/academy-{0}-logo", _skillType.ToString().ToLower()));
        _selected = selected;
        _Refresh();
    }

    /// <summary>
    /// Start animating this skill icons.
    /// </summary>
    public void Animate()
    {
        Animator[] animators = GetComponentsInChildren<Animator>();
        foreach (Animator _animator in animators)
        {
            _animator.enabled = true;
        }
    }

    private void Awake()
    {
        // Removing before adding keeps exactly one subscription per instance.
        OnSelect -= SelectableSkill_OnSelect;
        OnSelect += SelectableSkill_OnSelect;
    }

    private void SelectableSkill_OnSelect(SelectableSkill ss)
    {
        if (ss == this)
        {
            _selected = true;
        }
        else
        {
            _selected = false;
        }

        _Refresh();
    }

    private void Start()
    {
        // An icon passed as selected in Init announces itself on Start, which clears any other
        // selected icon.
        if (_selected)
        {
            OnSelect?.Invoke(this);
        }
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        OnSelect -= SelectableSkill_OnSelect;
    }

    private void _Refresh()
    {
        _target.SetActive(_selected);
    }

    public void OnClick()
    {
        // Setting the flag first and then broadcasting leaves this icon selected after the shared
        // handler runs on every icon.
        _selected = true;
        OnSelect?.Invoke(this);
    }
}
