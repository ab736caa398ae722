using System.Collections.Generic;
using IxvoZo;
using DradeVio.Teams;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using UnityEngine;

/// <summary>
/// The two race seats of the Drivers screen (first and second driver), one DriverCell each, cloned
/// from the hidden template cellPrefab next to it as the reserve list does.
/// </summary>
public class MainDriversList : ReserveDriversList
{
    /// <summary>
    /// Seats the cell's driver at index (0 first, 1 second) and gives the seat's driver the place
    /// the moved one had: two race drivers swap seats, and a reserve swaps with the race driver
    /// (or leaves the reserves when the seat was empty). The team is saved and both cells redrawn.
    /// A cell whose driver is not first, second or reserve is left alone.
    /// </summary>
    public void PutDriverInPosition(DriverCell cell, int index)
    {
        DriverCell seat = _cells[index];
        ITeam team = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
        TeamsController teams = InstantiatedSingleton<TeamsController>.Instance;
        IDriver moving = cell.driver;
        IDriver seated = seat.driver;
        DriverRole from = teams.GetDriverRole(team, moving);
        if (seat == cell || (from != DriverRole.First && from != DriverRole.Second && from != DriverRole.Reserve))
            return;

        // An empty seat holds a blank placeholder, which is not in the team.
        IDriver back = teams.GetDriverRole(team, seated) == DriverRole.NotInTeam ? null : seated;
        if (from == DriverRole.Reserve)
        {
            int i = team.ReserveDrivers.IndexOf(moving);
            if (back != null)
                team.ReserveDrivers[i] = back;
            else
                team.ReserveDrivers.RemoveAt(i);
        }
        else
        {
            _SetSeat(team, from == DriverRole.First ? 0 : 1, back);
        }
        _SetSeat(team, index, moving);
        teams.SaveUserTeam();

        cell.driver = seated;
        seat.driver = moving;
    }

    private void _SetSeat(ITeam team, int index, IDriver d)
    {
        if (index == 0)
            team.FirstDriver = d;
        else
            team.SecondDriver = d;
    }
}
