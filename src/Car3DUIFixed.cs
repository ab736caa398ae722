using UnityEngine;

/// <summary>
/// A 3-D car preview of its own (ChampionshipSelection's next-tier car), apart from the Car3DUI
/// of the menus: one model per tier, of which one is shown.
/// </summary>
public class Car3DUIFixed : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _cars = new GameObject[0];

    /// <summary>
    /// Tier 1 shows the first model.
    /// </summary>
    public void SetCar(int tier)
    {
        for (int i = 0; i < _cars.Length; i++)
            _cars[i].SetActive(i == tier - 1);
    }
}
