/*
 * Copies the Button's interactable flag onto every other Selectable below this object, inactive
 * ones included. It polls for changes each frame. After a change it pushes the flag again, and
 * ReloadInteractable rescans the children when they change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MultiInteractableButton : MonoBehaviour
{
	//Array of all components below ME the game object
	private Selectable[] _sels;
	//Button
	private Button _button;
	//Current
	private bool _currentInteractable;

	void Awake()
	{
		_button = GetComponent<Button>();
		
		// Passing true includes inactive children. The Button itself is in this list too and is
		// skipped in _ChangeInteract.
		_sels = GetComponentsInChildren<Selectable>(true);

		_currentInteractable = _button.interactable;
		
		_ChangeInteract(_currentInteractable);
	}

	/// <summary>
	/// Reads the flag again in Start in case other scripts changed it after this Awake.
	/// </summary>
	void Start()
	{
		_currentInteractable = _button.interactable;
		
		_ChangeInteract(_currentInteractable);
	}

	void Update()
	{
		if (_button.interactable != _currentInteractable)
		{
			_currentInteractable = _button.interactable;

			_ChangeInteract(_currentInteractable);
		}
	}

	private void _ChangeInteract(bool i)
	{
		foreach (Selectable s in _sels)
		{
			// Each other Selectable gets the flag as interactable and is enabled only when the
			// flag is false.
			if (s.gameObject.GetInstanceID() != gameObject.GetInstanceID())
			{
				s.interactable = i;
				s.enabled = !i;
			} 
		}
	}

	/// <summary>
	/// Call after adding or removing child Selectables so they receive the current state.
	/// </summary>
	public void ReloadInteractable()
	{
		_sels = GetComponentsInChildren<Selectable>(true);
		
		_ChangeInteract(_currentInteractable);	
	}
}
