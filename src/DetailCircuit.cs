/*
 * An overlay that shows a circuit's details. Awake creates a track renderer from the prefab.
 * SetObjectData fills the round, month, name and lap texts from a CircuitInfo and hands the track
 * file to that renderer. LeaveScreen destroys the renderer.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen.Circuit;
using IxvoZo;
using UnityEngine.SceneManagement;

public class DetailCircuit : MellaNo.OverlayScreen
{
    public Image circuitImage;
    public Text circuitName;
    public Text round;
    public Text laps;
    public RenderTCircuitUI renderTPrefab;

    private CircuitInfo _info;
    private RenderTCircuitUI _renderTInstance;
    
    void Awake()
    {
        // The renderer must exist before SetObjectData assigns its track.
        _renderTInstance = Instantiate<RenderTCircuitUI>(renderTPrefab);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public override void EnterScreen()
    {
        screenType = MellaNo.OverlayScreens.DetailCircuit;
    }

    public override void LeaveScreen()
    {
        Destroy(_renderTInstance.gameObject);
    }

    public override void SetObjectData(object data)
    {
        _info = data as CircuitInfo;
		// This reads as the translated round label, then the round number, a dash and that round's
		// month string; for example, round 4 shows 4 and the month text for round 4.
		round.text = string.Format("{0} {1} - {2}", Translate.l("Generic.Round"), _info.round, ChampionshipController.Instance.GetMonthStringRace(_info.round));
		circuitName.text = _info.circuitName;
		laps.text = "" + _info.numLaps;
		_renderTInstance.Track = _info.circuitJsonFile;
	}
}
