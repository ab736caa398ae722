/*
 * Binds a livery colour to a button: setting livery tints the sibling Image, and Select focuses
 * the sibling Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLivery : MonoBehaviour
{
	private LiveryColorData _livery;
	private Image image;
	private Button button;




	public LiveryColorData livery
	{
		get
		{
			return this._livery;
		}
		set
		{
			this._livery = value;
			// Awake must have cached image before this runs.
			this.image.color = value.color;
		}
	}

	public void Select()
	{
		this.button.Select();
	}


	// Use this for initialization
	void Awake ()
	{
		this.image = this.GetComponent<Image>();
		this.button = this.GetComponent<Button>();
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
