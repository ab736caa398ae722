using System.Collections.Generic;
using PrineFen.TeamMembers;
using UnityEngine;

/// <summary>
/// The reserve slots of the Drivers screen: one DriverCell per entry, cloned from the hidden
/// template cellPrefab next to it.
/// </summary>
public class ReserveDriversList : MonoBehaviour
{
    public DriverCell cellPrefab;

    protected List<DriverCell> _cells = new List<DriverCell>();

    void Awake()
    {
        cellPrefab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces the cells of an earlier call.
    /// </summary>
    public void InitData(List<IDriver> drivers)
    {
        foreach (DriverCell c in _cells)
            Destroy(c.gameObject);
        _cells.Clear();
        foreach (IDriver d in drivers)
        {
            DriverCell cell = Instantiate(cellPrefab);
            cell.transform.SetParent(cellPrefab.transform.parent, false);
            cell.gameObject.SetActive(true);
            cell.driver = d;
            _cells.Add(cell);
        }
    }
}
