/*
 * Makes a group of tab buttons behave like a radio set. Selecting one recolours its icon, shows
 * its background and fades its content panel in. Every other live button hears the shared static
 * OnSelect event, unselects and fades its own panel out. Each instance subscribes in Awake and
 * unsubscribes in OnDestroy, and Start applies the initial state from activeOnStart.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarSetupTabMenuButton : MonoBehaviour {
	[SerializeField]
	private Color _unselectedColor;
	[SerializeField]
	private Color _selectedColor;
	[SerializeField]
	private Image _icon;
	[SerializeField]
	private Image _bg;

	private bool _isSelected;

	public bool IsSelected {
		get{
			return _isSelected;
		}
	}

	public bool activeOnStart;
	public GameObject contentPanel;
	public static event System.Action<CarSetupTabMenuButton> OnSelect;
	public void Select(){
		_isSelected = true;
		_Refresh();
		if(OnSelect != null){
			OnSelect(this);
		}
	}

	public void Unselect(){
		_isSelected = false;
		_Refresh();
	}

	public void OnClick(){
		if(!_isSelected){
			Select();
		}
	}

	void Awake(){
		// Removing before adding keeps at most one subscription per instance on the static event.
		OnSelect -= CarSetupTabMenuButton_OnSelect;
		OnSelect += CarSetupTabMenuButton_OnSelect;
	}

	void CarSetupTabMenuButton_OnSelect (CarSetupTabMenuButton btn)
	{
		if(btn != this){
			Unselect();
		}
	}

	void Start () {
		if(activeOnStart){
			Select();
			if(contentPanel != null){
				contentPanel.SetActive(true);
			}
		}else{
			Unselect();
			if(contentPanel != null){
				contentPanel.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

		void OnDestroy(){
		OnSelect -= CarSetupTabMenuButton_OnSelect;
	}
	Tweener _anim;
	void _Refresh(){
		if(_anim != null){
			// Finishing the running fade first fires its OnComplete, which reads the already
			// updated _isSelected. A panel whose fade-out is cut short by reselection therefore
			// gets alpha 1 instead of being hidden.
			_anim.Complete();
		}
		if(_isSelected){
			_icon.color = _selectedColor;
			_bg.enabled = true;
			_bg.gameObject.SetActive(true);
			if(contentPanel != null){
				contentPanel.SetActive(true);
				contentPanel.GetComponent<CanvasGroup>().alpha = 0;
				_anim = contentPanel.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
			}
		}else{
			_icon.color = _unselectedColor;
			_bg.enabled = false;
			_bg.gameObject.SetActive(false);
			if(contentPanel != null){
				contentPanel.GetComponent<CanvasGroup>().alpha = 1;
				_anim = contentPanel.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() => {
					if(!_isSelected){
						contentPanel.SetActive(false);
					}else{
						contentPanel.GetComponent<CanvasGroup>().alpha = 1;
					}
				});
			}
		}
	}
}
