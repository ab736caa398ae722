/*
 * An overlay that lists each active driver of the user's team as a compare card against the driver
 * passed in through SetObjectData. SetObjectData has to run before EnterScreen, because
 * EnterScreen rebuilds the list at once: it destroys the container's children, then creates one
 * DriverMarketCompareRenderer per driver, or a single placeholder when the team has none.
 */
using PrineFen.Teams;
using PrineFen.TeamMembers;
using MellaNo;

using DRAVINOR.Market;

using IxvoZo;

using UnityEngine;

public class MarketCompareOverlay : OverlayScreen
{
    [SerializeField] private GameObject renderersContainer;
    [SerializeField] private GameObject rendererPrefab;
    [SerializeField] private GameObject noResultPrefab;
    private IDriver _driver;

    public override void EnterScreen()
    {
        screenType = OverlayScreens.MarketCompareOverlay;

        Refresh();
    }

    public override void LeaveScreen()
    {
    }

    void Refresh()
    {
        CleanupList();
        PopulateList();
    }

    private void CleanupList()
    {
        Transform trans = renderersContainer.transform;
        foreach (Transform child in trans)
        {
            // Destroy takes effect at the end of the frame, so the old children still sit in the
            // container while PopulateList adds the new ones in the same call.
            Destroy(child.gameObject);
        }
    }

    void PopulateList()
    {
        ITeam currentTeam = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;

        GameObject go;
        int population = 0;

        foreach (IDriver driver in currentTeam.ActiveDrivers)
        {
            go = Instantiate(rendererPrefab);
            go.GetComponent<DriverMarketCompareRenderer>().Init(driver, _driver);
            go.name = "Driver " + driver.GetFullName(false);
            // Assigning transform.parent keeps the world transform, so the local scale is reset to
            // one afterwards.
            go.transform.parent = renderersContainer.transform;
            go.transform.localScale = Vector3.one;

            population++;
        }

        if (population == 0)
        {
            go = Instantiate(noResultPrefab);
            go.name = "No Result";
            go.transform.parent = renderersContainer.transform;
            go.transform.localScale = Vector3.one;
        }
    }

    public override void SetObjectData(object data)
    {
        // An argument that is not an IDriver leaves _driver null, and the cards then receive no
        // driver to compare against.
        _driver = data as IDriver;
    }
}
