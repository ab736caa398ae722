/*
 * A modal that puts a decision question, optionally with a portrait. SetObjectData stores the
 * title, question and a transparency flag, and EnterScreen shows the title and builds the view.
 * SetDecisionTime fades the panel and hides the flare when transparent, clones the hidden button
 * template once per option, and fills the portrait rows for a GenericQuestion. It then starts the
 * question. A click plays the chosen option before dismissing the modal. DecisionTimeData carries
 * the values in, with transparency off by default.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaNo;
using PrineFen.TeamMembers;

public class DecisionTimeWithPortrait : ModalScreen
{
    public Text dialogText;
    public Text titleText;
    public Image portrait;
    public Text row1;
    public Text row2;
    public ButtonOption buttonDecisionPrefab;

    private bool _isTransparent;
    private DecisionQuestion _q;

    [SerializeField] private Image _panelBg;
    [SerializeField] private Image _flare;

    private bool _isPlayingOption;
    private string _title = "Decision Time";
	private string _message = "Message";

    private void Awake()
    {
        buttonDecisionPrefab.gameObject.SetActive(false);
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public override void EnterScreen()
    {
        screenType = ModalScreens.DecisionTimeWithPortrait;

        titleText.text = _title;

        SetDecisionTime();
    }

    public override void LeaveScreen()
    {
    }

    public override void DismissModal()
    {
        base.DismissModal();
    }

    public void SetDecisionTime()
    {
        // Only the panel's alpha changes: 0.3 when transparent, 1 otherwise. The RGB channels keep
        // their current values.
        _flare.enabled = !_isTransparent;

        if (_isTransparent)
        {
            _panelBg.color = new Color(_panelBg.color.r, _panelBg.color.g, _panelBg.color.b, 0.3f);
        }
        else
        {
            _panelBg.color = new Color(_panelBg.color.r, _panelBg.color.g, _panelBg.color.b, 1f);
        }

        foreach (DecisionOption o in _q.options)
		{		
            ButtonOption decisionBtn = Instantiate(buttonDecisionPrefab);
			decisionBtn.transform.SetParent(buttonDecisionPrefab.transform.parent, false);
			decisionBtn.gameObject.SetActive(true);

			decisionBtn.title.text = o.GetDescription();
			decisionBtn.choice = o;
		}
			
		dialogText.text = _q.GetDescription();

		// The exact-type test excludes subclasses of GenericQuestion. For those and all other
		// question types, the portrait and rows keep whatever they already show.
		if (_q.GetType() == typeof(GenericQuestion))
		{
			Portrait p = ((GenericQuestion)_q).GetPortrait();
			portrait.sprite = p.portrait;
			row1.text = p.row1;
			row2.text = p.row2;
		}

		_q.Play();
    }

    public void OnClickOption(ButtonOption decisionBtn)
	{
		// Only the first click plays an option. Here the option is played before the modal is
		// dismissed.
		if(!_isPlayingOption)
		{
			_isPlayingOption = true;
            decisionBtn.choice.Play();
            
			DismissModal();
		}
	}

    public override void SetObjectData(object data)
    {
        DecisionTimeData info = (DecisionTimeData)data;

        _title = info.title;
        _q = info.question;
        _isTransparent = info.isTransparent;
    }
}


public class DecisionTimeData
{
    public string title;
    public DecisionQuestion question;
    public bool isTransparent;

    public DecisionTimeData(string title, DecisionQuestion question, bool transparent = false)
    {
        this.title = title;
        this.question = question;
        this.isTransparent = transparent;
    }
}
