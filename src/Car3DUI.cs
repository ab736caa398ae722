using IxvoZo;
using PrineFen.Teams;
using UnityEngine;

/// <summary>
/// The 3-D car shown behind the menus: one model per tier, of which one is shown, and a livery
/// material that all the models' bodies share.
/// </summary>
public class Car3DUI : Singleton<Car3DUI>
{
    [SerializeField]
    private GameObject[] _cars = new GameObject[0];
    [SerializeField]
    private Material _livery;

    /// <summary>
    /// Tier 1 shows the first model.
    /// </summary>
    public void SetCar(int tier)
    {
        _Show(tier - 1);
    }

    public void SetCar(DriverCarIndex car)
    {
        _Show((int)car);
    }

    /// <summary>
    /// code is a livery colour code of the configuration (TeamToolbox.GetTeamLiveryColor).
    /// </summary>
    public void Colorize(string code)
    {
        _livery.color = InstantiatedSingleton<TeamToolbox>.Instance.GetTeamLiveryColor(code);
    }

    private void _Show(int index)
    {
        for (int i = 0; i < _cars.Length; i++)
            _cars[i].SetActive(i == index);
    }
}
