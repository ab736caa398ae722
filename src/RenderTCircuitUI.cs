using UnityEngine;

/// <summary>
/// A circuit drawn for a UI preview, with a Circuit of its own. DetailCircuit instantiates it and
/// destroys it on leaving.
/// </summary>
public class RenderTCircuitUI : MonoBehaviour
{
    [SerializeField]
    private Circuit _circuit;

    /// <summary>
    /// The track file name under Resources/TrackFiles; setting it loads and draws that circuit.
    /// </summary>
    public string Track
    {
        set
        {
            _circuit.Load(value);
        }
    }
}
