/*
 * A modal that puts a question about a driver. SetObjectData stores the title, question and
 * driver. EnterScreen shows the title and calls SetDecisionTime, which fills the driver info,
 * clones the hidden button template once per option and starts the question. Clicking an option
 * dismisses the modal first and then plays that option. DecisionTimeDriverData carries the three
 * values in.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaNo;
using DRAVINOR.PitWallQual;

public class DecisionTimeDriver : ModalScreen
{
    [SerializeField] private PitWallQualDriverInfo _dInfo;
    public Text dialogText;
    public Text titleText;
    public ButtonOption buttonDecisionPrefab;

    private DecisionQuestion _q;
    private PrineFen.TeamMembers.IDriver _driver;
    private bool _isPlayingOption;
    private string _title = "Decision Time";
	private string _message = "Message";

    private void Awake()
    {
        // The template stays hidden, and only its clones are shown as buttons.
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
        screenType = ModalScreens.DecisionTimeDriver;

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
        _dInfo.Driver = _driver;

		// Clones share the template's parent, so they appear in the same layout. A question with
		// no options shows no buttons.
		foreach (DecisionOption o in _q.options)
		{		
            ButtonOption decisionBtn = Instantiate(buttonDecisionPrefab);
			decisionBtn.transform.SetParent(buttonDecisionPrefab.transform.parent, false);
			decisionBtn.gameObject.SetActive(true);
            
			decisionBtn.title.text = o.GetDescription();
			decisionBtn.choice = o;
		}
			
		dialogText.text = _q.GetDescription();
		_q.Play();
	}

	public void OnClickOption(ButtonOption decisionBtn)
	{
		// The flag is never cleared, so only the first click on this modal plays an option.
		if(!_isPlayingOption)
		{
			_isPlayingOption = true;

            DismissModal();

            decisionBtn.choice.Play();		
		}
	}

    public override void SetObjectData(object data)
    {
        DecisionTimeDriverData info = (DecisionTimeDriverData)data;

        _title = info.title;
        _q = info.question;
        _driver = info.driver;
    }
}


public class DecisionTimeDriverData
{
    public string title;
    public DecisionQuestion question;
    public PrineFen.TeamMembers.IDriver driver;

    public DecisionTimeDriverData(string title, DecisionQuestion question, PrineFen.TeamMembers.IDriver driver)
    {
        this.title = title;
        this.question = question;
        this.driver = driver;
    }
}
