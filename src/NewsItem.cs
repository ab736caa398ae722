/*
 * Holds the title and subtitle Text references of a news row; its `Start` and `Update` do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsItem : MonoBehaviour {

    public Text titleText;
    public Text subtitleText;

    void Start () {
	
	}
	
	void Update () {
	
	}
}
