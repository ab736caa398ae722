/*
 * A UI button for one decision option: assigning choice stores it and writes its description into
 * the first Text found among its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonOption : MonoBehaviour
{
    [HideInInspector]
    public Text title;

    private DecisionOption _choice;
    public DecisionOption choice
    {
        get { return _choice; }
        set
        {
            _choice = value;

            var t = GetComponentInChildren<Text>();
            t.text = value.GetDescription();
        }
    }

    private void Awake()
    {
        title = GetComponentInChildren<Text>();
    }
}
