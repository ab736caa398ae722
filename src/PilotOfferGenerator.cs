/*
 * Builds one driver-sponsor offer: the season reward comes from a configuration randomly chosen
 * for the requested difficulty and the team's tier, and the name and id come from a randomly
 * chosen available sponsor item.
 */
using PrineFen.Sponsor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PilotOfferGenerator : IOfferGenerator<PrineFen.Sponsor.SecondarySponsorPilot>
{
    public PilotOfferGenerator(List<string> excluded = null) : base(excluded) { }

	public override PrineFen.Sponsor.SecondarySponsorPilot GenerateOffer(int numOffer, UserState user, SponsorDataConf.SponsorDataConfDifficulty diff)
    {
        SponsorDataConf sponsorData = IxvoZo.InstantiatedSingleton<SponsorController>.Instance.GetRandomSponsorByDiffAndTier(diff, user.CurrentUser.Team.Tier);

        SponsorRewardSeason seasonRank = new SponsorRewardSeason(sponsorData.scDriversChampionshipReward, 0, sponsorData.driversChampionshipPos);

        List<SponsorItemConf> data = _GetAvailableSponsors();
        
        int rnd = UnityEngine.Random.Range(0, data.Count);

        SponsorItemConf sponsorSel = data[rnd];
        // Recording the pick in _excluded carries it to this instance's next offer, since the
        // controller draws three offers from one instance.
        _excluded.Add(sponsorSel.id);

        PrineFen.Sponsor.SecondarySponsorPilot sponsor = new PrineFen.Sponsor.SecondarySponsorPilot(sponsorSel.id, sponsorSel.name, sponsorSel.id, sponsorSel.id.ToString(), seasonRank);

        return sponsor;
    }
}
