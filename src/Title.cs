/*
 * Exposes the required Text's string as titleName, fetching the Text on the first assignment.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class Title : MonoBehaviour {
    private Text text;

    public string titleName
    {
        get { return text.text; }
        set
        {
            if (text == null)
                text = GetComponent<Text>();

            text.text = value;
        }
    }
}
