/*
 * Builds the championship standings once, in Awake: one constructor row per team and one driver
 * row per driver, in the order ChampionshipController returns them. EnterScreen does not rebuild
 * the rows; it sets screenType to RanksChampionship and then runs the base entry.
 */
using System.Collections.Generic;
using DRAVINOR.ConstructorsChampionshipResult;
using DRAVINOR.DriversChampionshipResult;
using MellaNo;
using UnityEngine;

/// <summary>
/// The championship's standings so far: constructors and drivers, in the season-end tables' rows.
/// </summary>
public class RanksChampionship : NavigationScreen
{
    [SerializeField] private GameObject _constructorPrefab;
    [SerializeField] private Transform _constructorsList;
    [SerializeField] private GameObject _driverPrefab;
    [SerializeField] private Transform _driversList;

    protected override void Awake()
    {
        base.Awake();

        List<TeamRank> teams = ChampionshipController.Instance.GetRankConstructors();
        for (int i = 0; i < teams.Count; i++)
        {
            var row = Instantiate(_constructorPrefab).GetComponent<ConstructorsChampionshipResultRenderer>();
            // Passing false for worldPositionStays keeps the row's prefab layout under the list,
            // rather than its world position.
            row.transform.SetParent(_constructorsList, false);
            // The shown rank comes only from list order: index 0 shows as 1, index 1 as 2.
            row.SetPos(i + 1);
            row.SetData(teams[i]);
            row.ShowSponsor(false);
        }

        List<DriverRank> drivers = ChampionshipController.Instance.GetRankDrivers();
        for (int i = 0; i < drivers.Count; i++)
        {
            var row = Instantiate(_driverPrefab).GetComponent<DriversChampionshipResultRenderer>();
            row.transform.SetParent(_driversList, false);
            row.SetPos(i + 1);
            row.SetData(drivers[i]);
            row.ShowSponsor(false);
        }
    }

    public override void EnterScreen()
    {
        screenType = GameScreens.RanksChampionship;
        base.EnterScreen();
    }
}
