using UnityEngine;
using UnityEngine.UI;


using MellaNo;

public class BackButton : MonoBehaviour
{

	private IBackable _back;


	void Awake()
	{
		// Resolved once, at Awake; with no IBackable among the parents, OnBack throws.
		_back = GetComponentInParent<IBackable>();
		
		var audioBtn = this.GetComponent<AudioBtn>();
		// An existing AudioBtn keeps its own settings; only a newly added one gets the back-button
		// sound.
		if(audioBtn == null){
			audioBtn = this.gameObject.AddComponent<AudioBtn>();
			audioBtn.idAudioSettings = AudioBtn.IDAudioSettings.backButton;
			// AddComponent ran its Awake with the default id: run again for the back sound.
			audioBtn.Awake();
		}
	}
	
	void Start ()
	{
		
	}

	void Update ()
	{
	
	}

	public void OnBack()
	{
		_back.Back();
	}
}
