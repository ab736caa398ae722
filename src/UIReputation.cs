/*
 * Puts a slider and a label at the team's reputation, read once in `Awake`. The slider value is 8
 * plus 0.92 for each reputation point, so 50 points give 8 + 46 = 54. The label shows the raw
 * points.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class UIReputation : MonoBehaviour {

    [SerializeField]
    private Slider _reputationSlider;
    [SerializeField]
    private Text _perc;

    private int _reputation;
    private int _sliderMin;
    private float _fixedReputation;

    private void Awake()
    {        
        _reputation = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.ReputationPoints;
        _sliderMin = 8;        
    }

	void Start () {

        // Adds 0.92 once per point, so zero or negative reputation leaves only the offset of 8.
        for (int i = 0; i < _reputation; i++)
        {
            _fixedReputation += 0.92f;
        }

        _fixedReputation = _fixedReputation + _sliderMin;
        _reputationSlider.value = _fixedReputation;
        _perc.text = _reputation.ToString();
	}
	
	void Update () {	
	}
   
}
