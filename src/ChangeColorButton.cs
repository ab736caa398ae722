/*
 * Each click moves to the next entry in colors and raises eventChangeColor with it, but only when
 * a listener is attached.
 */
using UnityEngine;

public class ChangeColorButton : MonoBehaviour {

    public delegate void ChangeColor(Color color);

    public event ChangeColor eventChangeColor;
    public Color[] colors;
    private int currIndex = -1;

    public void OnClick()
    {
        // currIndex starts at -1, so the first click gives colors[0]. After the last entry it
        // resets to -1 before the increment, so 3 colours give 0, 1, 2, 0.
        if (colors.Length-1 == currIndex)
        {
            currIndex = -1;
        }
        currIndex++;
        Debug.Log("CHANGE COLOR");
        if(eventChangeColor != null)
        {
            eventChangeColor(colors[currIndex]);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
