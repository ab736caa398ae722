/*
 * Caches the Text on this object in Start and replaces its text through SetTipMessage.
 */
using MellaNo;
using UnityEngine;
using UnityEngine.UI;

public class ChangeTip : MonoBehaviour
{
  private Text tipTextField;
  
  void Start()
  {
    tipTextField = GetComponent<Text>();
  }
  
  public void SetTipMessage(string msg)
  {
    tipTextField.text = msg;
  }
	
	void Update () {
	}
}
