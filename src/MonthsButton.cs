using UnityEngine;

/// <summary>
/// A contract-length choice (months). Its click calls Price.OnChangeMonth(this) through the
/// inspector; Price then selects it and deselects the previous one.
/// </summary>
public class MonthsButton : MonoBehaviour
{
    public int months;

    [SerializeField]
    private GameObject selectedUI;

    public void Select()
    {
        selectedUI.SetActive(true);
    }

    public void DeSelect()
    {
        selectedUI.SetActive(false);
    }
}
