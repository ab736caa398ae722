// Stand-in for ModelShark.TooltipStyle (the ProTips tooltip asset's style prefab), written from the game's calls.
using UnityEngine;

namespace ModelShark
{
    /// <summary>The look of a tooltip; loaded as a prefab component from Resources.</summary>
    public class TooltipStyle : MonoBehaviour
    {
    }
}
