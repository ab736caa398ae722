/*
 * Race event that keeps its IssueConf typed so subclasses can read issue settings.
 */
using DradeVio.EventSystem;

public class IssueEvent: RaceEvent{
    #region Custom Fields
    protected IssueConf conf;
    #endregion

    public IssueEvent (RaceEventSystem raceEventSystem, float criticity, IssueConf conf) : base (raceEventSystem,conf,criticity){
		this.conf = conf;
	}
}
